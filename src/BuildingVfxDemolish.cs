/*
 * Shifts every child renderer's sorting order by the given amount, so an order of 2 plus 5 becomes
 * 7.
 */
using UnityEngine;

public class BuildingVfxDemolish : MonoBehaviour
{
    public void SortingOrderSetup(int sortingOrder)
    {
        Renderer[] rnds = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rnds)
        {
            r.sortingOrder += sortingOrder;
        }
    }
}
