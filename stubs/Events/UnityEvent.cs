// Stand-in for UnityEngine.Events (Unity): UnityAction delegates and UnityEvent with runtime listeners and the
// persistent listeners an inspector would wire (here added by the host with AddPersistentListener).
// A plain stand-in written from the game's calls, not the package's source.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A listener stored as the serializer stores it: target, method name and an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host API: wires target.methodName as the inspector would (no parameter, the event's own argument, or a fixed one).</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        }


        protected void InvokePersistent(bool hasDynamic, object dynamicArgument, Type dynamicType)
        {
            if (persistentCalls == null)
            {
                return;
            }
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                object[] args = null;
                MethodInfo method = null;
                foreach (MethodInfo m in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (m.Name != call.methodName)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (call.argument != null && ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(call.argument))
                    {
                        method = m;
                        args = new[] { call.argument };
                        break;
                    }
                    if (call.argument == null && hasDynamic && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(dynamicType))
                    {
                        method = m;
                        args = new[] { dynamicArgument };
                        break;
                    }
                    if (call.argument == null && ps.Length == 0 && method == null)
                    {
                        method = m;
                    }
                }
                if (method == null)
                {
                    // A name that matches no usable public method throws here each time the event
                    // fires; Unity skips persistent calls it cannot resolve.
                    throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                }
                try
                {
                    method.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> calls;

        public void AddListener(UnityAction call) { (calls ??= new List<UnityAction>()).Add(call); }
        public void RemoveListener(UnityAction call) { calls?.Remove(call); }
        public void RemoveAllListeners() { calls?.Clear(); }

        public void Invoke()
        {
            InvokePersistent(false, null, null);
            if (calls != null)
            {
                foreach (UnityAction call in calls.ToArray())
                {
                    call();
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call) { (calls ??= new List<UnityAction<T0>>()).Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls?.Remove(call); }
        public void RemoveAllListeners() { calls?.Clear(); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(true, arg0, typeof(T0));
            if (calls != null)
            {
                foreach (UnityAction<T0> call in calls.ToArray())
                {
                    call(arg0);
                }
            }
        }
    }
}
