/*
 * One row of a player's card log. Init moves the suit icon out by an X offset, fills sprites from
 * CardsConfig, picks the points or no-points layout from the card score and applies the starting
 * status. AnimateShow and AnimateHide tween the icon between its resting and hidden X, and hiding
 * also fades any score labels. StatusUpdate stores the working flag and total, and after an
 * optional delay a coroutine pokes the icon if needed, fades the working background and adds or
 * removes the working vfx. While the row is enabled, a press inside its rect selects the card type
 * and a release inside it deselects it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Lean.Touch;



public class LogEntryController : MonoBehaviour {

    /// <summary>
    /// Set by Init; used to spawn the working vfx and to select or deselect the building.
    /// </summary>
    public Card.Type CardType { get; private set; }

    public TextMeshProUGUI scoreLabel;
    public Image suit;
    public Image conditionPoints;
    public Image conditionNoPoints;
    public Image pointArrow;
    public GameObject scoreVfxPrefab;
    public GameObject scoreVfxPosition;
    public bool isLeftSided;

    public Image workingBackground;

    public GameObject workingVfxPosition;



    [Header("Entering/Exiting params")]
    public float EnteringPositionOffestX;
    public float EnteringTime;
    public float EnteringDelay;
    public float EnteringDelayDelta = 0.1f;
    public Ease EnteringEase;

    [Header("Shake params")]
    public Ease PokeEase = Ease.OutElastic;
    public float PokeTime = 1;
    public float PokeOffsetX = 10f;
   
    [Header("Status change vfx")]
    public float StatusChangeDelay = 1f;
    public float WorkingBackgroundFadeTime = 0.5f;

    // local internal status
    int scoreTotal;
    /// <summary>
    /// Previous working state, compared in StatusUpdate so the row shakes only on a change.
    /// </summary>
    bool isWorking;

    // animation vars
    float localVisiblePositionX;
    float localHiddenPositionX;

    // active vfx
    GameObject workingVfx;
    
    // public methods
    public void Init (Card card, bool isWorking, int scoreTotal) {
        // Read before the icon is moved below, so the resting X is the icon's current layout
        // position.
        localVisiblePositionX = suit.gameObject.transform.localPosition.x;
        localHiddenPositionX = localVisiblePositionX + EnteringPositionOffestX;
        Vector3 suitPosition = suit.gameObject.transform.localPosition;
        suitPosition.x = localHiddenPositionX;
        suit.gameObject.transform.localPosition = suitPosition;

        workingVfx = null;

        CardType = card.type;
        suit.sprite = CardsConfig.instance.GetLogSuit (card.suit);
        workingBackground.sprite = CardsConfig.instance.GetLogWorkingBackground(card.type);
        // The background starts fully transparent, and the status coroutine fades it in when the
        // row is working.
        workingBackground.color = new Color(1, 1, 1, 0);

        int score = card.GetScore ();
        // A positive score shows the score text, the arrow and the rule symbol in the points slot;
        // otherwise the same symbol goes in the no-points slot and the text and arrow are hidden.
        if (score > 0) {
            scoreLabel.text = score.ToString () + GlobalConfig.Instance.TagPointsSmall;
            scoreLabel.enabled = true;
            conditionPoints.enabled = true;
            conditionPoints.sprite = CardsConfig.instance.GetAssetsInfo (card.type).LogRuleSymbol;
            // The image is sized to the sprite's rect, so symbols of different sizes keep their
            // own size.
            conditionPoints.rectTransform.sizeDelta = conditionPoints.sprite.rect.size;
            conditionNoPoints.enabled = false;
            pointArrow.enabled = true;
        } else {
            scoreLabel.text = string.Empty;
            scoreLabel.enabled = false;
            conditionPoints.enabled = false;
            conditionNoPoints.enabled = true;
            conditionNoPoints.sprite = CardsConfig.instance.GetAssetsInfo (card.type).LogRuleSymbol;
            conditionNoPoints.rectTransform.sizeDelta = conditionNoPoints.sprite.rect.size;
            pointArrow.enabled = false;
        }

        // Applies the starting status with no shake and no delay.
        StatusUpdate (isWorking, scoreTotal, false, false);
    }
    public void AnimateShow (float delay = 0) {
        suit.gameObject.transform.DOLocalMoveX (localVisiblePositionX, EnteringTime)
            .SetEase (EnteringEase).SetDelay (delay);
        // Set when the call is made, not when the tween ends, so a poke can play while the row is
        // still sliding in.
        isVisible = true;
    }
    public void AnimateHide (float delay = 0) {
        // Back to the hidden X that Init set, resting X plus the offset.
        suit.gameObject.transform.DOLocalMoveX (localHiddenPositionX, EnteringTime)
            .SetEase (EnteringEase).SetDelay (delay);
        isVisible = false;

        // Score labels are children of this row and fade out with the same delay.
        var scoreVfxs = GetComponentsInChildren<CardScoreVfx> ();
        foreach (var scoreVfx in scoreVfxs) {
            scoreVfx.Hide (delay);
        }
    }

    public void Poke()
    {
        if (isVisible) {

            // From() makes the icon jump to the offset position and tween back to its current X.
            suit.gameObject.transform.DOLocalMoveX (localVisiblePositionX + PokeOffsetX, PokeTime)
                .SetEase (PokeEase).From ();
        }
    }
    /// <summary>
    /// Returns whether a label was spawned, which is whether scoreTotal is above 0.
    /// </summary>
    public bool ScoreVfxShow () {
        if (scoreTotal > 0) {
            ScoreVfxSpawn ();
            return true;
        }
        return false;
    }

    public bool isVisible {  get; private set; }


    public void StatusUpdate (bool isWorking, int scoreTotal, bool isShakingEnabled, bool isDelay) {
        this.scoreTotal = scoreTotal;
        // A shake needs both the caller's permission and a change from the stored state, so it
        // must be worked out before the new state is stored.
        bool isShake = isShakingEnabled && (isWorking != this.isWorking);
        this.isWorking = isWorking;

        // Each call starts its own coroutine, and that coroutine reads isWorking when its delay
        // ends, not at the time of this call.
        StartCoroutine( StatusChangeVfx(isShake, isDelay ? StatusChangeDelay : 0) );
    }

    public void Remove () {
        Destroy (gameObject);
    }

    // Private methods
    IEnumerator StatusChangeVfx(bool isShake, float delay) {

        yield return new WaitForSeconds (delay);

        if (isShake) {
            Poke ();
        }

        if (isWorking) {
            workingBackground.DOFade(1, WorkingBackgroundFadeTime);
            if (workingVfx == null) {
                workingVfx = Instantiate (CardsConfig.instance.GetLogWorkingVfx (CardType), workingVfxPosition.transform);
            }
        } else {
            workingBackground.DOFade (0, WorkingBackgroundFadeTime);
            if (workingVfx != null) {
                Destroy (workingVfx);
                workingVfx = null;
            }
        }
    }

    void ScoreVfxSpawn () {
        // Spawned under the row, so AnimateHide finds the label through GetComponentsInChildren;
        // the label destroys itself after its fade.
        var scoreVfxGo = Instantiate (scoreVfxPrefab, transform);
        var controller = scoreVfxGo.GetComponent<CardScoreVfx> ();
        controller.Show (scoreTotal);
        Vector3 position = scoreVfxPosition.transform.localPosition;
        // z is set to 0, so only the anchor's X and Y are copied.
        position.z = 0f;
        scoreVfxGo.transform.localPosition = position;
        AudioManager.Instance.HudScoreFlash.Play();
    }

    void FingerDown(LeanFinger finger)
    {
        // Takes the world point at depth 1 from the board camera and makes it relative to this
        // row's position before the rect test.
        Vector3 touchPoint = finger.GetWorldPosition(1, CamerasManager.instance.cameraBoard);
        touchPoint -= transform.position;
        if (IsPointInRT(touchPoint))
        {
            GameplayController.Instance.BuildingSelect(CardType);            
        }
    }

    void FingerUp(LeanFinger finger)
    {
        Vector3 touchPoint = finger.GetWorldPosition(1, CamerasManager.instance.cameraBoard);
        touchPoint -= transform.position;
        if (IsPointInRT(touchPoint))
        {
            GameplayController.Instance.BuildingDeselect(CardType);
        }

    }

    void OnEnable()
    {
        GameplayController.OnFingerDownGameplay += FingerDown;
        GameplayController.OnFingerUpGameplay += FingerUp;
    }
    void OnDisable()
    {
        GameplayController.OnFingerDownGameplay -= FingerDown;
        GameplayController.OnFingerUpGameplay -= FingerUp;
    }

    bool IsPointInRT(Vector2 point)
    {
        RectTransform rt = GetComponent<RectTransform>();
        // The Vector3 offset arrives here as a Vector2, so only its X and Y are tested against the
        // local rect.
        return rt.rect.Contains(point);
    }
}
