/*
 * Drives a building's working effect: particle lines in front and behind, a twinkle, and up to two
 * optional glow sprites. On Start, each glow that is present fades from transparent white to its
 * authored colour. SetupSortingOrder layers the parts around a base order. Shutdown stops every
 * particle system, fades the glows out and destroys the object after ShutdownTime.
 */
using DG.Tweening;
using UnityEngine;

public class WorkingBuildingVfx : MonoBehaviour
{
    public SpriteRenderer glowGround;
    public SpriteRenderer glowAura;

    public ParticleSystem LinesFront;
    public ParticleSystem LinesBack;
    public ParticleSystem Twinkle;

    public float FadeInTime;
    public float FadeInDelay;

    public float ShutdownTime; 

    public int LayerOffsetFront = 1;
    public int LayerOffsetBack = -1;

    public void SetupSortingOrder(int sortingOrder)
    {
        LinesFront.GetComponent<Renderer>().sortingOrder = sortingOrder + LayerOffsetFront;
        Twinkle.GetComponent<Renderer>().sortingOrder = sortingOrder + LayerOffsetFront;
        LinesBack.GetComponent<Renderer>().sortingOrder = sortingOrder + LayerOffsetBack;

        if(glowGround != null)
            glowGround.sortingOrder = sortingOrder;

        if (glowAura != null)
            glowAura.sortingOrder = sortingOrder;
    }

    public void Shutdown()
    {
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems)
        {
            ps.Stop();
        }

        // Destruction waits ShutdownTime so the stopped particles and the glow fade have time to
        // finish.
        Destroy(gameObject, ShutdownTime);

        if (glowGround != null)
            glowGround.DOColor(new Color(1, 1, 1, 0), ShutdownTime);

        if (glowAura != null)
            glowAura.DOColor(new Color(1, 1, 1, 0), ShutdownTime);
    }

    void Start()
    {
        if (glowGround != null)
        {
            Color color = glowGround.color;

            glowGround.color = new Color(1, 1, 1, 0);

            glowGround.DOColor(color, FadeInTime).SetDelay(FadeInDelay);
        }

        if (glowAura != null)
        {
            Color color = glowAura.color;

            glowAura.color = new Color(1, 1, 1, 0);

            glowAura.DOColor(color, FadeInTime).SetDelay(FadeInDelay);
        }
    }
}
