/*
 * Description of a portrait or frame set in the Inspector: id, price, default status, sprites and
 * the level that unlocks it. All of these are exposed as read-only properties.
 */
using UnityEngine;

[System.Serializable]
public class ProfileItem
{
    public int Id
    {
        get
        {
            return id;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
    }

    public int UnlockAtLevel
    {
        get
        {
            return unlockAtLevel;
        }
    }

    public ProfileItemStatus StatusDefault
    {
        get
        {
            return statusDefault;
        }
    }

    public Sprite Gfx
    {
        get
        {
            return gfx;
        }
    }

    public Sprite Background
    {
        get
        {
            return background;
        }
    }

    [SerializeField] private int id;
    [SerializeField] private int price;
    [SerializeField] private ProfileItemStatus statusDefault;
    [SerializeField] private Sprite gfx;
    [SerializeField] private Sprite background;
    /// <summary>
    /// -1 means the item is not unlocked by level, since PortraitsUnlockStatusUpdate requires 0 or
    /// more.
    /// </summary>
    [SerializeField] private int unlockAtLevel = -1;
}
