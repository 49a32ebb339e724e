/*
 * Manages one country's fixed array of building slots: it builds into a randomly chosen free slot,
 * toggles working status, marks and confirms relics, demolishes the rest, and saves or restores
 * which slots are built. Awake numbers each slot by its array index, and save data and
 * nextBuildingSlotId refer to slots by that SlotId. After each build, a coroutine raises
 * BuildingEnded once the build time has passed (zero without effects), and a new free slot is
 * rolled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CountryController : MonoBehaviour
{
    public Building[] Buildings;
    public float DemolishInterval = 0.3f;
    public float DemolishStartingDelay = 0.5f;
    public float BuildingTime = 2.8f;

    public Action BuildingEnded;

    /// <summary>
    /// Index of the slot that the next Build uses. RollNextBuildingSlotId leaves it unchanged when
    /// no slot is free.
    /// </summary>
    int nextBuildingSlotId;

    public void ResetToDefault()
    {
        foreach (var building in Buildings)
        {
            building.Demolish(false);
        }
    }

    public void Build(Card.Type cardType, bool isVfx = true)
    {
        Buildings[nextBuildingSlotId].Build(cardType, isVfx);

        StartCoroutine(BuildingDelay(isVfx ? BuildingTime : 0.0f));

        RollNextBuildingSlotId();
    }

    IEnumerator BuildingDelay(float buildingTime)
    {
        yield return new WaitForSeconds(buildingTime);

        // Invoked without a null check, so a listener must be attached before Build is called.
        BuildingEnded();
    }

    public void SetBuildingStatus(Card.Type cardType, bool isWorking)
    {
        // Only a built slot with this card type matches, and the first one in array order is used.
        Building building = Buildings.FirstOrDefault(x => x.CardType == cardType && x.IsBuilt == true);


        if (building != null)
        {
            building.SetStatus(isWorking);

            if (isWorking == true)
            {
                // The list passed to LinkBuildings includes the building itself.
                List<Building> builtBuildings = Array.FindAll(Buildings, x => x.IsBuilt).ToList();
                building.LinkBuildings(builtBuildings);
            }

            building.ConnectionsUpdate();
        }
    }

    public void MarkAsRelic(Card.Type cardType)
    {
        Building building = Buildings.FirstOrDefault(x => x.CardType == cardType && x.IsBuilt == true);
        if (building != null)
        {
            building.MarkAsRelic();
        }
    }

    public void MakeRelicsAndFlushRest()
    {
        float delay = DemolishStartingDelay;
        // The nearest buildings (smallest DistanceSqr) go first, so demolitions spread outward.
        // With the defaults, the first non-relic falls after 0.5 s, the next after 0.8 s, then 1.1
        // s.
        List<Building> buildingsByDistance = Buildings.OrderBy(x => x.DistanceSqr).ToList();

        foreach (var building in buildingsByDistance)
        {
            if (building.IsRelic == false)
            {
                // Intended relics are confirmed without using a delay step, so they leave no gap
                // in the demolition timing.
                if (building.IsIntendedToBeRelic == true)
                {
                    building.ConfirmRelic();
                }
                else
                {
                    building.Demolish(true, delay);
                    delay += DemolishInterval;
                }
            }
        }
    }

    public void FlushNonExistingBuildings(List<Card> table)
    {
        foreach (var building in Buildings)
        {
            if (building.IsBuilt == true && table.Exists(x => x.type == building.CardType) == false)
            {
                building.Demolish(false);

                // The freed slot becomes the next build target. If several are removed, the last
                // one in array order is used.
                nextBuildingSlotId = building.SlotId;
            }
        }
    }

    public void RestoreMissingBuildings(List<Card> table)
    {
        foreach (Card card in table)
        {
            Building building = Buildings.FirstOrDefault(x => x.CardType == card.type && x.IsBuilt == true);
            if (building == null)
            {
                // Goes through Build without effects, so BuildingEnded still fires after a zero
                // wait and a new slot is rolled.
                Build(card.type, false);
            }
        }
    }

    public void SuitsStatusReset()
    {
        foreach (var building in Buildings)
        {
            building.SuitStatusReset();
        }
    }

    public void SuitsStatusVfxRefresh()
    {
        foreach (var building in Buildings)
        {
            building.SuitStatusVfxRefresh();
        }
    }

    public CountrySaveData GenerateSaveData()
    {
        CountrySaveData data = new CountrySaveData();

        // buildings
        List<Building> builtBuildings = Array.FindAll(Buildings, x => x.IsBuilt).ToList();

        foreach (var building in builtBuildings)
        {
            data.Buildings.Add(building.Data);
        }

        return data;
    }

    public void Restore(CountrySaveData saveData)
    {
        // Clears every slot first, so only the saved slots end up built. Each saved SlotId must be
        // a valid index into Buildings.
        ResetToDefault();

        // buildings
        foreach (var building in saveData.Buildings)
        {
            Buildings[building.SlotId].Restore(building);
        }

        RollNextBuildingSlotId();
    }

    void Awake()
    {
        SlotsAssign();

        RollNextBuildingSlotId();
    }

    void SlotsAssign()
    {
        for (int i = 0; i < Buildings.Length; i++)
        {
            Buildings[i].SlotId = i;
        }
    }

    public Vector3 GetNextBuildingPosition()
    {
        if (nextBuildingSlotId >= 0)
            return Buildings[nextBuildingSlotId].transform.position;

        return new Vector3();
    }

    void RollNextBuildingSlotId()
    {
        List<Building> freeBuildings = Array.FindAll(Buildings, x => x.IsBuilt == false).ToList();
        if (freeBuildings.Count > 0)
        {
            // The integer Random.Range excludes its upper bound, so it picks an index from 0 to
            // Count-1.
            nextBuildingSlotId = freeBuildings[UnityEngine.Random.Range(0, freeBuildings.Count)].SlotId;
        }
    }

    public bool TestBuildingCollisions(Lean.Touch.LeanFinger finger)
    {
        foreach (var building in Buildings)
        {
            if (building.TestCollision(finger) == true)
            {
                return true;
            }
        }

        return false;
    }
}
