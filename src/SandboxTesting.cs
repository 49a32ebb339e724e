/*
 * Test harness driven by its public methods. SpawnBuildings builds a random card type on each
 * building, and SelectCard confirms the linked card's selection. DemolishBuildings spawns dust and
 * demolishes the buildings nearest first, with staggered delays.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SandboxTesting : MonoBehaviour
{
	[Header("Appearance")]
	public float DemolishInterval = 0.3f;
	public float DemolishStartingDelay = 0.5f;
	public float BuildingTime = 2.8f;

	public Building[] Buildings;
	public GameObject dustVfxPrefab;
	public CardSelectable CardSel;

	public void ResetCard()
	{
	}

	public void SelectCard()
	{
		CardSel.SelectionConfirm(true);
	}

	public void SpawnBuildings()
	{
		foreach (Building building in Buildings)
		{
			// The integer Random.Range excludes its upper bound, so types run from 0 to
			// cardsNumber-1.
			Card.Type type = (Card.Type)UnityEngine.Random.Range(0, Card.cardsNumber);
			building.Build(type, true);
		}
	}

	public void DemolishBuildings()
	{
		if (dustVfxPrefab != null)
		{
			Instantiate(dustVfxPrefab, transform);
		}

		// Buildings are ordered by ascending DistanceSqr. With the default values, the delays are
		// 0.5, 0.8, 1.1 and so on.
		List<Building> buildingsByDistance = Buildings.OrderBy(x => x.DistanceSqr).ToList();
		float delay = DemolishStartingDelay;
		foreach (Building building in buildingsByDistance)
		{
			building.Demolish(true, delay);
			delay += DemolishInterval;
		}
	}

	void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
