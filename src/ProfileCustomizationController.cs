/*
 * Fills the customization screen at Start with one panel per portrait and frame, skipping items
 * whose default status is Unobtainable. Each panel is made from its prefab, bound to the assigned
 * Profile and its item, and then placed under its list.
 */
using UnityEngine;

public class ProfileCustomizationController : MonoBehaviour
{
    public Profile Profile;
    public GameObject PortraitPanelPrefab;
    public Transform PortraitPanelsList;
    public GameObject FramePanelPrefab;
    public Transform FramePanelsList;

    private void Start()
    {
        ItemsInit();
    }

    private void ItemsInit()
    {
        foreach (ProfileItem i in ProfilesManager.Instance.Portraits.Items)
        {
            if (i.StatusDefault != ProfileItemStatus.Unobtainable)
            {
                PortraitAdd(i);
            }
        }

        foreach (ProfileItem i in ProfilesManager.Instance.Frames.Items)
        {
            if (i.StatusDefault != ProfileItemStatus.Unobtainable)
            {
                FrameAdd(i);
            }
        }
    }

    private void FrameAdd(ProfileItem frame)
    {
        GameObject g = Instantiate(FramePanelPrefab);
        InventoryFramePanel p = g.GetComponent<InventoryFramePanel>();

        p.Init(Profile, frame);

        // SetParent keeps world transform by default, which can alter local scale. Resetting it to
        // one keeps the prefab's size inside the list.
        g.transform.SetParent(FramePanelsList);
        g.transform.localScale = Vector3.one;
    }

    private void PortraitAdd(ProfileItem portrait)
    {
        GameObject g = Instantiate(PortraitPanelPrefab);
        InventoryPortraitPanel p = g.GetComponent<InventoryPortraitPanel>();

        p.Init(Profile, portrait);

        g.transform.SetParent(PortraitPanelsList);
        g.transform.localScale = Vector3.one;
    }
}
