/*
 * Portrait version of the frame panel: shows one portrait and lets the player buy or equip it. It
 * redraws from the profile's status and gold on each data change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InventoryPortraitPanel : ProfileListener
{
    public TextMeshProUGUI priceText;
    public Button ButtonBuy;
    public Button ButtonSelect;
    public Image Portrait;
    public Image Frame;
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

    public void Buy()
    {
        if (item != null && Profile != null)
        {
            // The purchase sound plays only when PortraitBuy reports that the gold covered the
            // price.
            if (Profile.PortraitBuy(item))
            {
                UISoundPlayer.Instance.ItemBuy();
            }
        }
    }

    public void Select()
    {
        UISoundPlayer.Instance.ItemSelect();

        Profile.PortraitSelect(item);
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
    /// Status picks the widgets: Unlocked shows the buy button and the price, and the button is
    /// enabled only when gold covers the price. Owned enables Select, and Locked shows lockInfo.
    /// </summary>
    private void Refresh()
    {
        if (item != null && Profile != null)
        {
            ProfileItemStatus status = Profile.PortraitStatus(item);
            
            Portrait.sprite = item.Gfx;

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
