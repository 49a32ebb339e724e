/*
 * Floating score label: Show writes the score plus the points tag, and Hide fades the text to zero
 * over FadeOutTime after an optional delay, then destroys the object.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class CardScoreVfx : MonoBehaviour {

    public TextMeshProUGUI ScoreTxt;

    public float FadeOutTime;
    
    // public methods
    public void Show (int score)
    {
        ScoreTxt.text = score.ToString () + GlobalConfig.Instance.TagPoints;
    }
    public void Hide (float delay = 0)
    {        
        ScoreTxt.DOFade (0, FadeOutTime).SetDelay (delay).OnComplete (OnFadeOut);
    }

    // private methods
    void OnFadeOut()
    {
        DestroyObject (gameObject);
    }
}
