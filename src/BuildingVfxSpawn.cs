using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Short-lived spawn effect that removes itself after LifeSpan seconds unless Shutdown is called
/// earlier.
/// </summary>
public class BuildingVfxSpawn : MonoBehaviour
{
    public SpriteRenderer BuildingSprite;
    public float LifeSpan = 3.0f;

    void Start()
    {
        StartCoroutine(LifeTime());
    }

    IEnumerator LifeTime()
    {
        yield return new WaitForSeconds(LifeSpan);

        DestroyObject(gameObject);
    }

    void Update()
    {
    }

    public void Setup(Sprite gfx, int sortingOrder)
    {
        BuildingSprite.sprite = gfx;
        // The building sprite is raised here, so the loop below skips it if it is a child
        // renderer.
        BuildingSprite.sortingOrder += sortingOrder;

        Renderer[] rnds = GetComponentsInChildren<Renderer>();
        foreach (Renderer r in rnds)
        {
            if (r != BuildingSprite)
                r.sortingOrder += sortingOrder;
        }
    }

    public void Shutdown()
    {
        DestroyObject(gameObject);
    }
}
