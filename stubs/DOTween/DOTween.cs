// Stand-in for DOTween (DG.Tweening): tweens run on the engine's frame loop through DOTween.ManualUpdate, with delay,
// duration, linear progress (the ease is kept but not applied), From, OnComplete, Kill and kill by target.
// A tween whose target object was destroyed stops without completing.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Unset, Linear, InSine, OutSine, OutQuad, InOutCubic, OutQuart, InQuint, OutQuint, OutExpo, OutElastic }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal float elapsed;
        internal Ease ease;
        internal bool started;
        internal bool isFrom;
        internal bool active = true;
        internal TweenCallback onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float progress);
        internal abstract void SetFrom();

        internal bool TargetDestroyed { get { return target is UnityEngine.Object o && o == null; } }

        internal void Complete()
        {
            DOTween.tweens.Remove(this);
            active = false;
            Apply(1f);
            onComplete?.Invoke();
        }
    }

    public abstract class Tweener : Tween { }

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue;
        T endValue;
        internal Func<T, T, T> adjustEnd;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Startup()
        {
            if (!isFrom)
            {
                startValue = getter();
                if (adjustEnd != null)
                {
                    endValue = adjustEnd(startValue, endValue);
                }
            }
        }

        internal override void Apply(float progress) { setter(lerp(startValue, endValue, progress)); }

        internal override void SetFrom()
        {
            startValue = endValue;
            endValue = getter();
            setter(startValue);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var t = new TweenerCore<T>(getter, setter, endValue, duration, lerp) { target = target };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(null, getter, setter, endValue, duration, Vector3.LerpUnclamped);
        }

        /// <summary>Turns each Euler angle the short way to the end value.</summary>
        public static Tweener To(DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, Vector3 endValue, float duration)
        {
            var t = (TweenerCore<Vector3>)Add(null, () => getter().eulerAngles, v => setter(Quaternion.Euler(v)), endValue, duration, Vector3.LerpUnclamped);
            t.adjustEnd = (s, e) => s + new Vector3(Mathf.DeltaAngle(s.x, e.x), Mathf.DeltaAngle(s.y, e.y), Mathf.DeltaAngle(s.z, e.z));
            return t;
        }

        /// <summary>Kills the tweens of the target, completing them first when asked; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                // Only tweens whose target is this very object are matched, and a null argument
                // matches nothing; DOTween also matches ids set with SetId, which this stub does
                // not have.
                if (t.active && targetOrId != null && ReferenceEquals(t.target, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                t.Kill(complete);
                n++;
            }
            return n;
        }

        /// <summary>Advances every tween by one frame; called by the engine's frame loop.</summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            // unscaledDeltaTime is ignored and every tween advances by deltaTime, whereas
            // DOTween's ManualUpdate moves only tweens set to manual update.
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    tweens.Remove(t);
                    t.active = false;
                    continue;
                }
                float dt = deltaTime;
                if (!t.started)
                {
                    t.delay -= dt;
                    if (t.delay > 0f)
                    {
                        continue;
                    }
                    dt = -t.delay;
                    t.delay = 0f;
                    t.started = true;
                    t.Startup();
                }
                t.elapsed += dt;
                if (t.elapsed >= t.duration)
                {
                    t.Complete();
                }
                else
                {
                    t.Apply(t.elapsed / t.duration);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Sets the target to the end value now and tweens it back to where it was.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t.active && !t.started && !t.isFrom)
            {
                t.isFrom = true;
                t.SetFrom();
            }
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active)
            {
                return;
            }
            if (complete)
            {
                if (!t.started)
                {
                    t.started = true;
                    t.Startup();
                }
                t.Complete();
                return;
            }
            DOTween.tweens.Remove(t);
            t.active = false;
        }

        public static bool IsPlaying(this Tween t) { return t != null && t.active; }

        public static float ElapsedPercentage(this Tween t, bool includeLoops = true)
        {
            if (t == null)
            {
                return 0f;
            }
            // includeLoops is ignored, since tweens here have no loops.
            return t.duration > 0f ? Mathf.Clamp01(t.elapsed / t.duration) : 0f;
        }
    }
}
