/*
 * Chooses a CanvasScaler match value once, at start, by comparing the board camera's aspect with
 * the aspect of the scaler's reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasScaler))]
public class CanvasScalerAutoAdjust : MonoBehaviour
{
    private CanvasScaler    canvasScaler;
    private float           aspectCurrent;
    private float           aspectReference;

    [Header("canvas match width or height value for narrow screens (shrinking width)")]
    public float MatchWidthOrHeightNarrow = 0.25f;
    [Header("canvas match width or height value for wide screens (growing width)")]
    public float MatchWidthOrHeightWide   = 1.0f;
    
    // Use this for initialization
    private void Start ()
    {
        canvasScaler    = GetComponent<CanvasScaler>();
        // For example, a 1920x1080 reference gives about 1.78.
        aspectReference = canvasScaler.referenceResolution.x / canvasScaler.referenceResolution.y;

        Adjust();
    }

    // Update is called once per frame
    private void Update ()
    {
    }

    private void Adjust()
    {
        aspectCurrent = CamerasManager.instance.cameraBoard.aspect;
        // A 4:3 screen, at 1.33, is narrower than 1.78 and gets the narrow value. Equal or wider
        // screens get the wide value. CamerasManager.instance must be set before this Start runs.
        canvasScaler.matchWidthOrHeight = (aspectCurrent < aspectReference) ?
                                          MatchWidthOrHeightNarrow :
                                          MatchWidthOrHeightWide;
    }
}
