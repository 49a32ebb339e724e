/*
 * Item list filled in the Inspector, with lookup by id.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ProfileItemsLibrary : MonoBehaviour
{
    public List<ProfileItem> Items
    {
        get
        {
            return items;
        }
    }

    [Header("Items Params")]
    [SerializeField] private List<ProfileItem> items;

    public ProfileItem Item(int id)
    {
        // Returns the first match, or null when no item has the id.
        return items.FirstOrDefault(x => x.Id == id);
    }
}
