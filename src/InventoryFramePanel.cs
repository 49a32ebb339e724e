/*
 * Shows one frame from the profile's inventory and lets the player buy or equip it. Init binds the
 * profile and item and draws once. Later redraws run in OnProfileDataChange, which reads status
 * and gold from the profile each time.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryFramePanel : ProfileListener
{
    public TextMeshProUGUI priceText;
    public Button ButtonBuy;
    public Button ButtonSelect;
    public Image Frame;
    public Image Background;
    public GameObject lockInfo;

    private ProfileItem item;

    /// <summary>
    /// Buy and Refresh do nothing until both item and profile are set, and Select expects both to
    /// be set.
    /// </summary>
    public void Init(Profile profile, ProfileItem item)
    {
        this.item = item;
        Profile = profile;

        Refresh();
    }

    /// <summary>
    /// Plays no sound, and FrameBuy returns no result. FrameBuy leaves the data untouched when gold
    /// is short.
    /// </summary>
    public void Buy()
    {
        if (item != null && Profile != null)
        {
            Profile.FrameBuy(item);
        }
    }

    public void Select()
    {
        UISoundPlayer.Instance.ItemSelect();

        Profile.FrameSelect(item);
    }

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

    /// <summary>
    /// Status picks the widgets: Unlocked shows the buy button and the price, Owned enables Select,
    /// and Locked shows lockInfo. With price 50 and gold 30, the buy button is visible but
    /// disabled.
    /// </summary>
    private void Refresh()
    {
        if (item != null && Profile != null)
        {
            ProfileItemStatus status = Profile.FrameStatus(item);

            Frame.sprite = item.Gfx;
            Background.sprite = item.Background;

            if (status == ProfileItemStatus.Unlocked)
            {
                ButtonBuy.gameObject.SetActive(true);
                ButtonBuy.interactable = CanAfford();
            }
            else
            {
                ButtonBuy.gameObject.SetActive(false);
            }

            ButtonBuy.gameObject.SetActive(status == ProfileItemStatus.Unlocked);

            ButtonSelect.interactable = status == ProfileItemStatus.Owned;

            priceText.text = status == ProfileItemStatus.Unlocked ? GlobalConfig.Instance.TagCoin + item.Price : string.Empty;

            lockInfo.SetActive(status == ProfileItemStatus.Locked);
        }
    }

    private bool CanAfford()
    {
        return Profile.Gold >= item.Price;
    }
}
