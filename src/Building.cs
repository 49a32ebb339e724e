using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Touch;
using UnityEngine;

/// <summary>
/// One building slot of a country. The component is enabled only while the slot is built, so
/// MapController's isActiveAndEnabled test skips empty slots holding a stale CardType.
/// </summary>
public class Building : MonoBehaviour
{
    public SpriteRenderer Gfx;
    public Collider Collider;
    public BuildingSuit Suit;
    public Transform tooltipPosition;
    public GameObject VfxSpawnPrefab;
    public GameObject VfxDemolishPrefab;

    [Header("Appearance")]
    public Color HiddenCol = new Color(1, 1, 1, 0);
    public Color DefaultCol = Color.white;
    public float EnteringTime = 0.3f;
    public float EnteringDelay = 2.5f;
    public Ease EnteringEase = Ease.OutQuad;
    public float HidingTime = 0.5f;
    public Ease HidingEase = Ease.InSine;
    public float DemolishVfxLifeSpan = 3.0f;
    public Color FlashCol = new Color(1, 1, 0.6f, 1);
    public float FlashTime = 0.6f;
    public Ease FlashEase = Ease.OutQuad;

    Card.Type cardType;
    bool isBuilt;
    bool isWorking;
    bool isRelic;
    bool isIntendedToBeRelic;

    List<Building> linkedBuildings = new List<Building>();
    List<GameObject> connections = new List<GameObject>();

    BuildingVfxSpawn vfxSpawn;
    WorkingBuildingVfx vfxWorking;

    public int SlotId { get; set; }

    public Card.Type CardType
    {
        get { return cardType; }
    }

    public bool IsBuilt
    {
        get { return isBuilt; }
    }

    public bool IsRelic
    {
        get { return isRelic; }
    }

    public bool IsIntendedToBeRelic
    {
        get { return isIntendedToBeRelic; }
    }

    /// <summary>
    /// Squared distance from the centre of its country (the slot's parent), so demolition ordered
    /// by it ripples outward.
    /// </summary>
    public float DistanceSqr
    {
        get { return transform.localPosition.sqrMagnitude; }
    }

    public BuildingData Data
    {
        get
        {
            BuildingData data = new BuildingData();
            data.SlotId = SlotId;
            data.CardType = cardType;
            data.IsRelic = isRelic;
            data.IsIntendedToBeRelic = isIntendedToBeRelic;
            return data;
        }
    }

    void Awake()
    {
        Gfx.color = HiddenCol;
        Collider.enabled = false;
        Suit.Hide(true);
        enabled = false;
    }

    public void Build(Card.Type cardType, bool isVfx)
    {
        // A pending delayed demolish must not take the new building down, and a built slot is
        // cleared first.
        StopAllCoroutines();
        Demolish(false);

        this.cardType = cardType;
        isBuilt = true;
        enabled = true;
        Collider.enabled = true;

        Sprite sprite = CardsConfig.instance.GetAssetsInfo(cardType).BuildingInactive;
        Gfx.sprite = sprite;
        Suit.Setup(cardType, isVfx);

        if (isVfx)
        {
            // The spawn effect shows the building rising; the slot's own sprite fades in at its end.
            Gfx.color = HiddenCol;
            Gfx.DOColor(DefaultCol, EnteringTime).SetDelay(EnteringDelay).SetEase(EnteringEase);

            vfxSpawn = Instantiate(VfxSpawnPrefab, transform).GetComponent<BuildingVfxSpawn>();
            vfxSpawn.Setup(sprite, Gfx.sortingOrder);

            CamerasManager.instance.ShakeBoard();
        }
        else
        {
            Gfx.color = DefaultCol;
        }
    }

    /// <summary>
    /// Does nothing on an empty slot; with a delay the building stays built until it falls.
    /// </summary>
    public void Demolish(bool isVfx, float delay = 0f)
    {
        if (isBuilt == false)
            return;

        if (delay > 0f)
        {
            StartCoroutine(DemolishDelay(isVfx, delay));
            return;
        }

        SetStatus(false);
        ConnectionsUpdate();

        isBuilt = false;
        isRelic = false;
        isIntendedToBeRelic = false;
        enabled = false;
        Collider.enabled = false;

        if (vfxSpawn != null)
        {
            vfxSpawn.Shutdown();
            vfxSpawn = null;
        }

        Suit.Hide(!isVfx);
        Gfx.DOKill();

        if (isVfx)
        {
            Gfx.DOColor(HiddenCol, HidingTime).SetEase(HidingEase);

            BuildingVfxDemolish vfx = Instantiate(VfxDemolishPrefab, transform).GetComponent<BuildingVfxDemolish>();
            vfx.SortingOrderSetup(Gfx.sortingOrder);
            Destroy(vfx.gameObject, DemolishVfxLifeSpan);
        }
        else
        {
            Gfx.color = HiddenCol;
        }
    }

    IEnumerator DemolishDelay(bool isVfx, float delay)
    {
        yield return new WaitForSeconds(delay);

        Demolish(isVfx);
    }

    public void Restore(BuildingData data)
    {
        Build(data.CardType, false);

        isRelic = data.IsRelic;
        isIntendedToBeRelic = data.IsIntendedToBeRelic;
    }

    public void MarkAsRelic()
    {
        isIntendedToBeRelic = true;
    }

    public void ConfirmRelic()
    {
        isRelic = true;
        isIntendedToBeRelic = false;
    }

    public void SetStatus(bool isWorking)
    {
        this.isWorking = isWorking;

        CardsConfig.AssetsInfo info = CardsConfig.instance.GetAssetsInfo(cardType);
        Gfx.sprite = isWorking ? info.BuildingActive : info.BuildingInactive;

        if (isWorking && vfxWorking == null)
        {
            GameObject prefab = CardsConfig.instance.GetWorkingBuildingVfx(cardType);
            if (prefab != null)
            {
                vfxWorking = Instantiate(prefab, transform).GetComponent<WorkingBuildingVfx>();
                vfxWorking.SetupSortingOrder(Gfx.sortingOrder);
            }
        }
        else if (isWorking == false && vfxWorking != null)
        {
            vfxWorking.Shutdown();
            vfxWorking = null;
        }
    }

    /// <summary>
    /// Keeps the buildings this card's score rests on; ConnectionsUpdate shows them.
    /// </summary>
    public void LinkBuildings(List<Building> buildings)
    {
        linkedBuildings = Scoring.FindLinkedBuildings(cardType, buildings);
    }

    /// <summary>
    /// Rebuilds the connections of a working building and marks the linked suits as used; a
    /// building not working has none.
    /// </summary>
    public void ConnectionsUpdate()
    {
        foreach (GameObject connection in connections)
        {
            Destroy(connection);
        }
        connections.Clear();

        if (isWorking == false)
            return;

        // The Maze of the Damned list holds null for a missing suit.
        foreach (Building building in linkedBuildings)
        {
            if (building != null)
            {
                building.Suit.IsUsedNow = true;

                GameObject prefab = CardsConfig.instance.GetBuildingConnection(building.Suit.Suit);
                if (prefab != null && building != this)
                {
                    connections.Add(Instantiate(prefab, building.transform));
                }
            }
        }
    }

    public void SuitStatusReset()
    {
        Suit.IsUsedNow = false;
    }

    public void SuitStatusVfxRefresh()
    {
        Suit.StatusVfxRefresh();
    }

    public bool TestCollision(LeanFinger finger)
    {
        var ray = finger.GetRay(CamerasManager.instance.cameraBoard);
        var hits = Physics.RaycastAll(ray, Mathf.Infinity, Physics.DefaultRaycastLayers);

        foreach (var hit in hits)
        {
            if (hit.collider == Collider)
            {
                return true;
            }
        }

        return false;
    }

    public void Flash()
    {
        Gfx.DOKill();
        Gfx.color = FlashCol;
        Gfx.DOColor(DefaultCol, FlashTime).SetEase(FlashEase);
    }
}
