/*
 * Moves one notification through three points. It is placed at the enter point, tweens to the
 * display point, waits ExitingDelay, tweens to the exit point and then destroys itself. Show must
 * be called to start this chain.
 */
using DG.Tweening;
using UnityEngine;

public class Notification: MonoBehaviour
{
    #region INTERFACE_METHODS

    public float EnteringDelay;
    public float EnteringTime = 0.35f;
    public Ease  EnteringEase = Ease.InQuint;

    public float ExitingDelay = 1.5f;
    public float ExitingTime = 1.2f;
    public Ease  ExitingEase = Ease.OutQuart;

    Vector3 displayPosition;
    Vector3 exitPosition;

    AudioManager.Sfx notifySound;

    public void Show(Vector3 displayPosition, Vector3 enterPosition, Vector3 exitPosition, AudioManager.Sfx notifySound = null)
    {
        this.exitPosition = exitPosition;
        this.displayPosition = displayPosition;
        this.notifySound = notifySound;

        this.gameObject.transform.position = enterPosition;

        StartEntering();
    }

    void StartEntering()
    {
        if (notifySound != null)
        {
            // Plays as soon as entering starts, before EnteringDelay has passed.
            notifySound.Play(-1.0f);
        }

        this.gameObject.transform.DOMove(displayPosition, EnteringTime).SetEase(EnteringEase).SetDelay(EnteringDelay).OnComplete(StartExiting);
    }

    void StartExiting()
    {
        this.gameObject.transform.DOMove(exitPosition, ExitingTime).SetEase(ExitingEase).SetDelay(ExitingDelay).OnComplete(OnEnd);
    }

    void OnEnd()
    {
        Destroy(this.gameObject);
    }

    #endregion
}
