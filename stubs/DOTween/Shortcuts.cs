// Stand-in for DOTween's shortcut extensions (DG.Tweening: ShortcutExtensions, DOTweenModuleSprite, DOTweenModuleUI,
// ShortcutExtensionsTMPText): each starts a tween on the frame loop with its component as the target.
// Paths are followed as straight segments through the waypoints; the camera shake is a fixed, fading wobble.
// A plain stand-in written from the game's calls, not the package's source.
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored here and in the other moves; DOTween rounds the values to whole
            // numbers when it is true.
            return DOTween.Add(target, () => target.position, v => target.position = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Moves from the current position through the waypoints, at an even speed along the segments.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            Vector3[] points = null;
            float length = 0f;
            // pathType, pathMode, resolution and gizmoColor are ignored.
            return DOTween.Add(target, () => 0f, p =>
            {
                if (points == null)
                {
                    points = new Vector3[path.Length + 1];
                    points[0] = target.position;
                    path.CopyTo(points, 1);
                    for (int i = 1; i < points.Length; i++)
                    {
                        length += (points[i] - points[i - 1]).magnitude;
                    }
                }
                float d = p * length;
                for (int i = 1; i < points.Length; i++)
                {
                    float segment = (points[i] - points[i - 1]).magnitude;
                    if (d <= segment || i == points.Length - 1)
                    {
                        target.position = Vector3.Lerp(points[i - 1], points[i], segment > 0f ? d / segment : 1f);
                        return;
                    }
                    d -= segment;
                }
            }, 1f, duration, Lerp);
        }

        /// <summary>Shakes the camera around its position (vibrato times a second, fading when asked), then puts it back.</summary>
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Transform t = target.transform;
            Vector3? origin = null;
            return DOTween.Add(target, () => 0f, p =>
            {
                // The origin is read on the first apply, when the shake starts, and the final
                // apply at progress 1 gives amount 0, which puts the camera back there.
                origin ??= t.position;
                float amount = p >= 1f ? 0f : strength * (fadeOut ? 1f - p : 1f);
                float angle = p * duration * vibrato * Mathf.PI * 2f;
                t.position = origin.Value + new Vector3(Mathf.Sin(angle), Mathf.Cos(angle * 1.3f), 0f) * amount;
            }, 1f, duration, Lerp);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }

    public static class DOTweenModuleSprite
    {
        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Add(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, ShortcutExtensionsTMPText.Lerp);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Add(target, () => target.color, c => target.color = c, endValue, duration, Color.LerpUnclamped);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, ShortcutExtensionsTMPText.Lerp);
        }

        public static Tweener DONormalizedPos(this ScrollRect target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, () => target.normalizedPosition, v => target.normalizedPosition = v, endValue, duration, Vector2.LerpUnclamped);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            return DOTween.Add(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration, Lerp);
        }
    }
}
