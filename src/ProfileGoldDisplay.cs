/*
 * Shows the profile's gold as a number and redraws on each profile data change.
 */
using TMPro;
using UnityEngine;

public class ProfileGoldDisplay : ProfileListener
{
    public TextMeshProUGUI Gold;

    protected override void OnProfileDataChange()
    {
        Refresh();
    }

    protected override void OnFrameFlash()
    {
    }

    protected override void OnPortraitFlash()
    {
    }

    private void Refresh()
    {
        // Does nothing until both the profile and the text are assigned.
        if (Profile != null && Gold != null)
        {
            Gold.text = Profile.Gold.ToString();
        }
    }
}
