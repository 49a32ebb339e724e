// Stand-in for UnityEngine.UI Graphic and Image (Unity UI package): plain holders of state, nothing is drawn.
// A plain stand-in written from the game's calls, not the package's source.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }
}
