/*
 * Copies the portrait, frame and background sprites of a Profile onto three UI images when Setup
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarController : MonoBehaviour {
    public Image Portrait;
    public Image Frame;
    public Image Background;


    public void Setup(Profile profile)
    {
        Portrait.sprite = profile.Portrait;
        Frame.sprite    = profile.Frame;
        Background.sprite = profile.Background;
    }
}
