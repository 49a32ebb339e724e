// Stand-in for Lean Touch (Lean.Touch): LeanTouch, LeanFinger and LeanGesture. One finger, which the host puts down,
// moves and lifts (SimulateDown/SimulateMove/SimulateUp); the LeanTouch component in the scene turns that into a
// LeanFinger on the frame loop and raises OnFingerDown, OnFingerSet (every frame while held), OnFingerUp and
// OnFingerTap (after Up, on a short press that did not move far). A finger dropped from LeanTouch.Fingers while held
// is forgotten: that touch raises nothing more. One screen pixel is one scaled unit.
// A plain stand-in written from the game's calls, not the package's source.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanTouch : MonoBehaviour
    {
        public static LeanTouch Instance;
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerDown;
        public static event Action<LeanFinger> OnFingerSet;
        public static event Action<LeanFinger> OnFingerUp;
        public static event Action<LeanFinger> OnFingerTap;

        /// <summary>Longest press, in seconds, that still counts as a tap.</summary>
        public float TapThreshold = 0.2f;
        /// <summary>Farthest move, in pixels, that still counts as a tap.</summary>
        public float SwipeThreshold = 50f;

        static bool held;
        static bool pressed;
        static bool ignoring;
        static Vector2 position;
        static LeanFinger finger;

        internal static void Reset()
        {
            Fingers.Clear();
            OnFingerDown = OnFingerSet = OnFingerUp = OnFingerTap = null;
            held = pressed = ignoring = false;
            finger = null;
        }

        /// <summary>Host API: a finger touches the screen here.</summary>
        public static void SimulateDown(Vector2 screen)
        {
            held = true;
            pressed = true;
            position = screen;
        }

        /// <summary>Host API: the finger slides here.</summary>
        public static void SimulateMove(Vector2 screen) { position = screen; }

        /// <summary>Host API: the finger leaves the screen (after at least one frame down).</summary>
        public static void SimulateUp() { held = false; }

        public static bool GetCamera(ref Camera camera, GameObject gameObject = null)
        {
            if (camera == null && gameObject != null)
            {
                camera = gameObject.GetComponent<Camera>();
            }
            if (camera == null)
            {
                camera = Camera.main;
            }
            return camera != null;
        }

        /// <summary>The share of the way to move this frame for a frame-rate independent smoothing.</summary>
        public static float GetDampenFactor(float dampening, float elapsed)
        {
            if (dampening < 0f)
            {
                return 1f;
            }
            return 1f - (float)Math.Exp(-dampening * elapsed);
        }

        void OnEnable() { Instance = this; }

        void OnDisable()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        void Update()
        {
            if (Instance != this)
            {
                return;
            }
            if (finger != null && !Fingers.Contains(finger))
            {
                finger = null;
                ignoring = !pressed;
            }
            bool down = held || pressed;
            if (pressed)
            {
                ignoring = false;
            }
            pressed = false;
            if (ignoring)
            {
                ignoring = held;
                return;
            }
            if (down)
            {
                bool isNew = finger == null;
                if (isNew)
                {
                    finger = new LeanFinger { StartScreenPosition = position, LastScreenPosition = position, ScreenPosition = position };
                    Fingers.Add(finger);
                }
                else
                {
                    finger.Move(position, Time.deltaTime);
                }
                finger.LastSet = !isNew;
                finger.Set = true;
                finger.Record();
                LeanFinger f = finger;
                if (isNew)
                {
                    OnFingerDown?.Invoke(f);
                }
                OnFingerSet?.Invoke(f);
            }
            else if (finger != null)
            {
                LeanFinger f = finger;
                finger = null;
                f.Move(position, Time.deltaTime);
                f.LastSet = true;
                f.Set = false;
                f.Record();
                f.Tap = f.Age <= TapThreshold && (f.ScreenPosition - f.StartScreenPosition).magnitude <= SwipeThreshold;
                OnFingerUp?.Invoke(f);
                if (f.Tap && Fingers.Contains(f))
                {
                    OnFingerTap?.Invoke(f);
                }
                Fingers.Remove(f);
            }
        }
    }

    public class LeanFinger
    {
        public int Index;
        public float Age;
        public bool Set;
        public bool LastSet;
        public bool Tap;
        public Vector2 StartScreenPosition;
        public Vector2 LastScreenPosition;
        public Vector2 ScreenPosition;
        readonly List<(float age, Vector2 position)> snapshots = new List<(float, Vector2)>();

        public bool Up { get { return !Set && LastSet; } }
        public Vector2 ScreenDelta { get { return ScreenPosition - LastScreenPosition; } }

        internal void Move(Vector2 screen, float deltaTime)
        {
            Age += deltaTime;
            LastScreenPosition = ScreenPosition;
            ScreenPosition = screen;
        }

        internal void Record() { snapshots.Add((Age, ScreenPosition)); }

        public Ray GetRay(Camera camera = null)
        {
            if (LeanTouch.GetCamera(ref camera))
            {
                return camera.ScreenPointToRay(ScreenPosition);
            }
            return default;
        }

        public Vector3 GetWorldPosition(float distance, Camera camera = null)
        {
            if (LeanTouch.GetCamera(ref camera))
            {
                return camera.ScreenToWorldPoint(new Vector3(ScreenPosition.x, ScreenPosition.y, distance));
            }
            return default;
        }

        /// <summary>The screen position the finger had at the given age (its first one before that).</summary>
        public Vector2 GetSnapshotScreenPosition(float targetAge)
        {
            Vector2 result = StartScreenPosition;
            foreach (var s in snapshots)
            {
                if (s.age > targetAge)
                {
                    break;
                }
                result = s.position;
            }
            return result;
        }

        /// <summary>How far the finger moved over the last deltaTime seconds.</summary>
        public Vector2 GetSnapshotScaledDelta(float deltaTime)
        {
            return ScreenPosition - GetSnapshotScreenPosition(Age - deltaTime);
        }
    }

    public static class LeanGesture
    {
        /// <summary>The average move this frame of the fingers on the screen.</summary>
        public static Vector2 GetScreenDelta()
        {
            Vector2 sum = Vector2.zero;
            int n = 0;
            foreach (LeanFinger f in LeanTouch.Fingers)
            {
                if (!f.Up)
                {
                    sum += f.ScreenDelta;
                    n++;
                }
            }
            return n > 0 ? sum / n : Vector2.zero;
        }
    }
}
