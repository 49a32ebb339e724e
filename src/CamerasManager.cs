/*
 * Holds the two scene cameras behind a lazily found singleton and converts a point under the board
 * camera into the card camera's space by going through screen coordinates. It also plays a short
 * delayed shake on the board camera.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CamerasManager : MonoBehaviour
{
    private static CamerasManager _instance;

    public Camera cameraCards;
    public Camera cameraBoard;

    public static CamerasManager instance {
        get {
            if (_instance != null) {
                return _instance;
            }

            // Only searched when the cached reference is null; if no such component is in the
            // scene, null is returned and the search repeats on the next access.
            _instance = FindObjectOfType<CamerasManager>();
            return _instance;
        }
    }

    public Vector3 Board2CardsPos(Vector3 boardPos, Plane dropPlane)
    {
        Vector3 cardsPos;
        
        // The point is projected to the screen by the board camera, then a ray from the card
        // camera at that pixel is intersected with dropPlane, so the result lands under the same
        // screen spot.
        Vector3 screenPos = cameraBoard.WorldToScreenPoint(boardPos);
        Ray ray = cameraCards.ScreenPointToRay(screenPos);
        float distance = 0f;
        if (dropPlane.Raycast(ray, out distance))
        {
            cardsPos = ray.GetPoint(distance);
        }
        else
        {
            // When the ray misses the plane (parallel, or the plane is behind the camera), the
            // zero vector is returned rather than a failure.
            cardsPos = new Vector3();
        }

        return cardsPos;
    }

    public void ShakeBoard()
    {
        // DOTween shake: 0.5 s long, strength 6, vibrato 10, randomness 90, snapping on, starting
        // after 0.2 s.
        cameraBoard.DOShakePosition(0.5f, 6f, 10, 90, true).SetDelay(0.2f);
    }
}
