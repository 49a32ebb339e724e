/*
 * Scrolls the map horizontally between two country views, at x positions 0 and -ContentWidth.
 * Finger events from GameplayController drag the map when a press starts on nothing in
 * BlockLayerMask. On release, the map snaps to a country chosen from the total horizontal drag.
 * LookAtCountry and SnapAtCountry tween x with DOTween and keep the tweener so IsScrollingNow can
 * report progress. Building lookup and flashing are delegated to the countries, while dust and
 * cloud effects are spawned or played here.
 */
using System;
using System.Linq;
using DG.Tweening;
using Lean.Touch;
using UnityEngine;

public class MapController : MonoBehaviour {
    public LayerMask BlockLayerMask = -5;

    public CountryController[] Countries;
    public Camera Camera;

    public float ContentWidth = 1920.0f;
    public float snapDeltaPercent;
    public float SnapTime;
    public Ease SnapEase;
    public float LookScrollTime;
    public Ease LookScrollEase;
    public GameObject dustVfxPrefab;
    public ParticleSystem CloudsParticles;

    public Action LookingEnded;

    bool isMoving = false;

    Tweener scroll;
    Vector2 screenDelta;
    /// <summary>
    /// Drag threshold set in Start and compared with the summed screen delta; for example, a
    /// snapDeltaPercent of 0.1 with a ContentWidth of 1920 gives 192.
    /// </summary>
    float snapDeltaReal;

    /// <summary>
    /// LookAtCountry skips all movement when the id already matches, so a reset to country 0 leaves
    /// the position as it is if 0 is already current.
    /// </summary>
    int currentCountryId;

    public bool IsScrollingNow()
    {
        if (scroll != null && scroll.IsPlaying() == true)
            return scroll.ElapsedPercentage() < 0.75f;

        return false;
    }

    public void ResetToDefault()
    {
        LookAtCountry(0, true);

        foreach (var country in Countries)
        {
            country.ResetToDefault();
        }
    }

    public void LookAtCountry(int countryId, bool instant = false)
    {
        if (currentCountryId != countryId)
        {
            currentCountryId = countryId;

            float x = CalculateContentPosition(countryId);
            if (instant == true)
            {
                transform.position = new Vector3(x, transform.position.y, transform.position.z);
            }
            // анимация поворота
            else
            {
                scroll = transform.DOMoveX(x, LookScrollTime).SetEase(LookScrollEase);
            }
        }
    }

    public void SnapAtCountry(int countryId)
    {
        currentCountryId = countryId;

        float x = CalculateContentPosition(countryId);
        scroll = transform.DOMoveX(x, SnapTime).SetEase(SnapEase);
    }

    public Building BuildingFind(Card.Type cardType)
    {
        // Countries needs at least two entries. Country 0 is searched first, SnapAtCountry runs
        // only for the country where an active building is found, and nothing moves when neither
        // has one.
        Building building = Countries[0].Buildings.FirstOrDefault(x => x.CardType == cardType && x.isActiveAndEnabled == true);
        if (building == null)
        {
            building = Countries[1].Buildings.FirstOrDefault(x => x.CardType == cardType && x.isActiveAndEnabled == true);
            if (building != null)
            {
                SnapAtCountry(1);
            }
        }
        else
        {
            SnapAtCountry(0);
        }

        return building;
    }

    public void BuildingFlash(Card.Type cardType)
    {
        Building building = Countries[0].Buildings.FirstOrDefault(x => x.CardType == cardType && x.isActiveAndEnabled == true);
        if (building == null)
        {
            building = Countries[1].Buildings.FirstOrDefault(x => x.CardType == cardType && x.isActiveAndEnabled == true);
        }

        if (building != null)
        {
            building.Flash();
        }
    }

    public void MakeDust()
    {
        Instantiate(dustVfxPrefab, transform);
    }

    public void CloudsStart()
    {
        CloudsParticles.Play();
    }

    public void CloudsStop()
    {
        CloudsParticles.Stop();
    }

    #region LeanTouch
    void OnEnable()
    {
        GameplayController.OnFingerDownGameplay += OnFingerDown;
        GameplayController.OnFingerSetGameplay += OnFingerSet;
        GameplayController.OnFingerUpGameplay += OnFingerUp;
    }

    void OnDisable()
    {
        GameplayController.OnFingerDownGameplay -= OnFingerDown;
        GameplayController.OnFingerSetGameplay -= OnFingerSet;
        GameplayController.OnFingerUpGameplay -= OnFingerUp;
    }

    // Use this for initialization
    void Start()
    {
        snapDeltaReal = snapDeltaPercent * ContentWidth;

        isMoving = false;
    }

    private void OnFingerSet(LeanFinger finger)
    {
        if(isMoving == true)
        {
            // Vertical movement is dropped so the drag pans only along x, and the same delta is
            // added to the total used by Snap.
            Vector2 delta = LeanGesture.GetScreenDelta();
            delta.y = 0.0f;

            Translate(delta);
            screenDelta += delta;
        }
        else
        {
            screenDelta.Set(0.0f, 0.0f);
        }
    }

    public bool TestBuildingCollisions(LeanFinger finger)
    {
        foreach (var country in Countries)
        {
            if (country.TestBuildingCollisions(finger) == true)
            {
                return true;
            }
        }

        return false;
    }

    private void OnFingerDown(LeanFinger finger)
    {
        screenDelta.Set(0.0f, 0.0f);

        // Any hit on BlockLayerMask under the finger disables dragging for this touch. Otherwise
        // DOKill stops a running snap so the finger can take over.
        RaycastHit[] hits = Physics.RaycastAll(finger.GetRay(null), Mathf.Infinity, BlockLayerMask);
        isMoving = hits.Length == 0;

        if (isMoving == true)
        {
            transform.DOKill();
        }
    }

    private void OnFingerUp(LeanFinger finger)
    {
        Snap();

        isMoving = false;
        screenDelta.Set(0.0f, 0.0f);
    }
    #endregion

    void Snap()
    {
        int countryId = currentCountryId;
        // Dragging left past the threshold picks country 1, and dragging right picks 0. With a
        // threshold of 192, a total of -250 selects 1, while -100 keeps the current country.
        if (screenDelta.x < -snapDeltaReal)
        {
            countryId = 1;
        }
        else if (screenDelta.x > snapDeltaReal)
        {
            countryId = 0;
        }

        // OnFingerUp calls Snap before it clears isMoving, so only touches that started a drag
        // snap.
        if (isMoving == true)
        {
            SnapAtCountry(countryId);
        }
    }

    float CalculateContentPosition(int countryId)
    {
        return (countryId == 0) ? 0.0f : -ContentWidth;
    }

    void Translate(Vector2 delta)
    {
        // Works in screen space: it projects the map position, adds the pixel delta and projects
        // back. It then clamps x between -ContentWidth and 0 so the map cannot scroll past either
        // country.
        if (LeanTouch.GetCamera(ref Camera, null) == true)
        {
            var screenPoint = Camera.WorldToScreenPoint(transform.position);
            screenPoint += (Vector3)delta;

            var newPosition = Camera.ScreenToWorldPoint(screenPoint);
            newPosition.x = Mathf.Clamp(newPosition.x, -ContentWidth, 0.0f);

            transform.position = newPosition;
        }
    }

    bool IsPointInRT(Vector2 point)
    {
        return true;
    }
}
