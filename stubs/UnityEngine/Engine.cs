// Stand-in for the engine's player loop (Unity), which a host program drives: each Step advances the time, sends
// Start, Update, the coroutines and LateUpdate, runs the tweens and carries out the deferred destroys. Scenes are
// built by the host in code; SceneManager asks it for them by name. Not part of the engine's API.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static int suspended;
        static int sceneStart;
        static GameObject prefabRoot;

        /// <summary>Builds a scene by name, for SceneManager.LoadSceneAsync.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>An inactive holder that survives scene loads: objects under it are prefabs.</summary>
        public static GameObject PrefabRoot
        {
            get
            {
                if (prefabRoot == null)
                {
                    prefabRoot = new GameObject("Prefabs");
                    prefabRoot.SetActive(false);
                    prefabRoot.dontDestroyOnLoad = true;
                }
                return prefabRoot;
            }
        }

        /// <summary>Objects created from here to EndScene get no messages until EndScene, as in a loading scene.</summary>
        public static void BeginScene()
        {
            suspended++;
            sceneStart = objects.Count;
        }

        public static void EndScene()
        {
            suspended--;
            foreach (GameObject go in objects.Skip(sceneStart).ToArray())
            {
                if (go.transform.parent == null && go.activeInHierarchy)
                {
                    go.Activate();
                }
            }
        }

        /// <summary>Destroys every object of the current scene, then builds the named one.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.dontDestroyOnLoad).ToArray())
            {
                DestroyNow(go);
            }
            BeginScene();
            try
            {
                Scenes[name]();
            }
            finally
            {
                EndScene();
            }
        }

        /// <summary>One frame of dt seconds.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.unscaledDeltaTime = dt;
            Time.time += dt;
            Time.unscaledTime += dt;
            Time.frameCount++;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            Each(b => b.Send("Update"));
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                b.StepCoroutines();
            }
            Each(b => b.Send("LateUpdate"));
            DG.Tweening.DOTween.ManualUpdate(dt, dt);
            foreach (var entry in destroyQueue.Where(e => e.time <= Time.time).ToArray())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.obj);
            }
            foreach (SceneManagement.SceneManager.Load load in SceneManagement.SceneManager.pending.ToArray())
            {
                SceneManagement.SceneManager.pending.Remove(load);
                LoadScene(load.name);
                load.operation.done = true;
            }
        }

        /// <summary>Runs the loop for some seconds in frames of 1/30 s.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - dt / 2; t += dt)
            {
                Step(dt);
            }
        }

        static void Each(Action<MonoBehaviour> message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    message(b);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                go.Deactivate();
                foreach (Component c in go.components.ToArray())
                {
                    DestroyComponent(c);
                }
                go.transform.SetParentSilently(null);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    b.Sleep();
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                b.coroutines.Clear();
                if (b.awoken)
                {
                    b.Send("OnDestroy");
                }
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        /// <summary>Destroys every object, prefabs included, and resets the time: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToArray())
            {
                DestroyNow(go);
            }
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            SceneManagement.SceneManager.pending.Clear();
            suspended = 0;
            prefabRoot = null;
            Time.time = 0;
            Time.unscaledTime = 0;
            Time.frameCount = 0;
            DG.Tweening.DOTween.KillAll();
            Lean.Touch.LeanTouch.Reset();
            I2.Loc.LocalizationManager.Reset();
            EasyMobile.RuntimeManager.Reset();
        }
    }
}
