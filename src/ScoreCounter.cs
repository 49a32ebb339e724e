/*
 * Shows a score followed by the points tag: SetScore stores the value at once, then a coroutine
 * writes the text after an optional ValueChangeDelay and pulses if asked to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class ScoreCounter : MonoBehaviour {

    public TextMeshProUGUI scoreCounter;

    public float ValueChangeDelay = 1f;

    int score;

    // public methods
    public void SetScore (int score, bool isPulse, bool isDelay) {
        // A pulse plays only when the value changes; setting the same score again just rewrites
        // the text.
        isPulse = isPulse && score != this.score;
        this.score = score;
        StartCoroutine( ValueChange(isPulse, isDelay ? ValueChangeDelay : 0f) );
    }

    public void Pulse()
    {
        DOTweenAnimation anim = GetComponentInChildren<DOTweenAnimation>();
        if (anim != null) {
            anim.DORestart();
        }
        AudioManager.Instance.HudScoreChange.Play();
    }

    // private methods
    IEnumerator ValueChange (bool isPulse, float delay) {

        // The text takes the value of score when the delay ends, so overlapping calls all show the
        // latest value.
        yield return new WaitForSeconds (delay);

        scoreCounter.text = score.ToString() + GlobalConfig.Instance.TagPoints;

        if (isPulse) {
            Pulse ();    
        }
    }
}
