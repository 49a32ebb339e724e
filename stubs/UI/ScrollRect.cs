// Stand-in for UnityEngine.UI ScrollRect and CanvasScaler (Unity UI package): plain holders of state.
// A plain stand-in written from the game's calls, not the package's source.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform viewport;
        public RectTransform content;
        public Vector2 normalizedPosition = new Vector2(0f, 1f);
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800f, 600f);
        public float matchWidthOrHeight;
    }
}
