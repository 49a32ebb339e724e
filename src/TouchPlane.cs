using Lean.Touch;
using UnityEngine;

/// <summary>
/// A plane through this object, facing the camera, that cards are dragged on. BorderY is the
/// height above which a dragged card counts as moving toward the table.
/// </summary>
public class TouchPlane : MonoBehaviour
{
    public float BorderY;

    public Plane Plane
    {
        get
        {
            return new Plane(-transform.forward, transform.position);
        }
    }

    /// <summary>
    /// Where the finger's ray meets the plane.
    /// </summary>
    public Vector3 getTouchPoint(LeanFinger finger)
    {
        Ray ray = finger.GetRay();
        float distance;
        Plane.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }
}
