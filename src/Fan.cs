using UnityEngine;

/// <summary>
/// Lays the hand out along an arc. This object marks the top of the arc, whose centre lies Radius
/// below it. Cards are AngleStep degrees apart, and the whole fan spans at most AngleMax degrees;
/// index 0 is the leftmost card.
/// </summary>
public class Fan : MonoBehaviour
{
    public float Radius = 1500f;
    public float AngleStep = 5f;
    public float AngleMax = 25f;

    public Vector3 GetPosition(int index, int count)
    {
        Vector3 centre = transform.position - Vector3.up * Radius;
        return centre + GetFanDirectionNormalized(index, count) * Radius;
    }

    /// <summary>
    /// Rotation about z in degrees; cards left of the middle lean left.
    /// </summary>
    public float GetAngle(int index, int count)
    {
        if (count < 2)
            return 0;

        float step = Mathf.Min(AngleStep, AngleMax / (count - 1));
        return ((count - 1) * 0.5f - index) * step;
    }

    public Vector3 GetFanDirectionNormalized(int index, int count)
    {
        float angle = GetAngle(index, count) * Mathf.Deg2Rad;
        return new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0);
    }
}
