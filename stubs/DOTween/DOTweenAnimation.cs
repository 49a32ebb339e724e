// Stand-in for DOTween Pro's DOTweenAnimation (DG.Tweening): a scale animation set up in the inspector that
// DORestart plays again from the scale the object had when the component woke.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float duration = 1f;
        public float delay;
        public Vector3 endValueV3 = Vector3.one;
        [NonSerialized] Vector3 startScale;
        [NonSerialized] bool woken;

        void Awake()
        {
            startScale = transform.localScale;
            woken = true;
        }

        public void DORestart()
        {
            if (!woken)
            {
                Awake();
            }
            transform.DOKill();
            transform.localScale = startScale;
            transform.DOScale(endValueV3, duration).SetDelay(delay);
        }
    }
}
