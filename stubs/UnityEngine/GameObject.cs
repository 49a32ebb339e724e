// Stand-in for the engine's GameObject, Component, Behaviour and MonoBehaviour (Unity): components, activation,
// and the script messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) sent as the engine
// sends them. Written from the game's calls; not the engine's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool dontDestroyOnLoad;
        [NonSerialized] bool active = true;
        [NonSerialized] Transform ownTransform;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
        /// the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for any other value.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            Engine.suspended++;
            ownTransform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(ownTransform);
            Engine.suspended--;
            foreach (Type type in components.Where(t => t != typeof(RectTransform) && t != typeof(Transform)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } internal set { active = value; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string value) { return tag == value; }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Activate();
            }
            else if (was && !activeInHierarchy)
            {
                Deactivate();
            }
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        internal Transform ReplaceTransform(Type type)
        {
            if (ownTransform.GetType() == type)
            {
                return ownTransform;
            }
            var replacement = (Transform)Activator.CreateInstance(type);
            replacement.TakeOver(ownTransform);
            components[components.IndexOf(ownTransform)] = replacement;
            replacement.gameObject = this;
            ownTransform.destroyed = true;
            ownTransform = replacement;
            return replacement;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return ReplaceTransform(type);
            }
            foreach (RequireComponent required in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.m_Type) == null)
                {
                    AddComponent(required.m_Type);
                }
            }
            var c = (Component)Activator.CreateInstance(type, true);
            FillSerializedNulls(c);
            Attach(c);
            if (c is MonoBehaviour b && activeInHierarchy && Engine.suspended == 0)
            {
                b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }
        void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }
        public T GetComponentInParent<T>(bool includeInactive = false) { return GetComponentsInParent<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (includeInactive || t.gameObject.activeSelf)
                {
                    found.AddRange(t.gameObject.components.OfType<T>());
                }
            }
            return found.ToArray();
        }

        /// <summary>Awake and OnEnable for this object and its active children, when they become active.</summary>
        internal void Activate()
        {
            if (Engine.suspended > 0)
            {
                return;
            }
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                if (activeInHierarchy)
                {
                    b.Wake();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Activate();
                }
            }
        }

        internal void Deactivate()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                b.Sleep();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Deactivate();
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject owner;
        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string value) { return owner.tag == value; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return owner.GetComponentInParent<T>(includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return owner.GetComponentsInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour b && gameObject.activeInHierarchy)
                {
                    if (value)
                    {
                        b.Wake();
                    }
                    else
                    {
                        b.Sleep();
                    }
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_Enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] bool enableSent;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal void Send(string message)
        {
            Type type = GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(this, null);
                if (result is IEnumerator routine && gameObject.activeInHierarchy)
                {
                    StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Awake once, then OnEnable while enabled, when the object is active.</summary>
        internal void Wake()
        {
            if (destroyed || Engine.suspended > 0)
            {
                return;
            }
            if (!awoken)
            {
                awoken = true;
                Engine.behaviours.Add(this);
                Send("Awake");
            }
            if (enabled && !enableSent && isActiveAndEnabled)
            {
                enableSent = true;
                Send("OnEnable");
            }
        }

        internal void Sleep()
        {
            if (!gameObject.activeInHierarchy || destroyed)
            {
                coroutines.Clear();
            }
            if (enableSent)
            {
                enableSent = false;
                Send("OnDisable");
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }
        public void StopCoroutine(Coroutine coroutine) { coroutines.Remove(coroutine); }
        public void StopCoroutine(IEnumerator routine) { coroutines.RemoveAll(c => c.Runs(routine)); }
        public void StopAllCoroutines() { coroutines.Clear(); }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c) || destroyed || !gameObject.activeInHierarchy || c.advancedFrame == Time.frameCount)
                {
                    continue;
                }
                c.Advance();
                if (c.IsDone)
                {
                    coroutines.Remove(c);
                }
            }
        }

    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        float resumeTime;
        object waitingFor;
        internal int advancedFrame = -1;

        internal Coroutine(IEnumerator routine) { stack.Push(routine); }
        internal bool IsDone { get { return stack.Count == 0; } }
        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        /// <summary>Runs the routine up to its next yield, unless what it waits for is not over yet.</summary>
        internal void Advance()
        {
            if (Time.time < resumeTime || (waitingFor is Coroutine c && !c.IsDone) || (waitingFor is AsyncOperation op && !op.isDone))
            {
                return;
            }
            waitingFor = null;
            advancedFrame = Time.frameCount;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    resumeTime = Time.time + wait.seconds;
                }
                // Any other yielded object is only stored, so the coroutine resumes on the next
                // frame it is stepped, just as after null; Unity gives its other yield
                // instructions, such as WaitForEndOfFrame or WaitUntil, waits of their own.
                waitingFor = current;
                return;
            }
        }
    }
}
