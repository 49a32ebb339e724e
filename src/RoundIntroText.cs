/*
 * Shows the current round's localized label once. Start picks the term from
 * GameplayController.Instance.Round, fades the text in from transparent over EnteringTime, and
 * separately fades it out over ExitingTime after ExitingDelay, destroying the object when the
 * second fade completes.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class RoundIntroText : MonoBehaviour {
    public TextMeshProUGUI roundText;
    [Header("Anim params")]
    float EnteringTime = 0.5f;
    Ease EnteringEase = Ease.InSine;

    float ExitingTime = 1.0f;
    float ExitingDelay = 1.5f;
    Ease ExitingEase = Ease.OutSine;


    // Use this for initialization
    void Start() {
        RefreshRoundInfo();
        StartAnimation();
    }

    // Update is called once per frame
    void Update() {

    }

    public void OnAnimEnded() {
        GameObject.Destroy(gameObject);
    }

    void RefreshRoundInfo() {
        I2.Loc.Localize counterLocalizer = roundText.GetComponent<I2.Loc.Localize> ();
        string roundCounterTerm;
        // Rounds 0 to 2 each get their own term; any other value falls back to the first round's
        // term.
        switch (GameplayController.Instance.Round) {
            case 0:
                roundCounterTerm = "UI/UI_HUD_ROUND_1";
                break;
            case 1:
                roundCounterTerm = "UI/UI_HUD_ROUND_2";
                break;
            case 2:
                roundCounterTerm =  "UI/UI_HUD_ROUND_3";
                break;
            default:
                roundCounterTerm = "UI/UI_HUD_ROUND_1";
                break;
        }
        counterLocalizer.SetTerm(roundCounterTerm);
    }

    void StartAnimation() {
        roundText.DOFade(0, EnteringTime).From().SetEase(EnteringEase);
        // This delay counts from Start, so with the defaults the fade-out begins 1 s after the 0.5
        // s fade-in ends, and the object is destroyed at 2.5 s.
        roundText.DOFade(0, ExitingTime).SetDelay(ExitingDelay).SetEase(ExitingEase).OnComplete(OnAnimEnded);
    }
}
