// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and
// persistent (inspector) calls, which Instantiate copies and points at the clone.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Imitates UnityEngine.Events: Invoke runs an event's persistent calls, found by name among
    /// the target's public instance methods, then a copy of its runtime listeners, reporting a
    /// runtime listener's exception and going on.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public Object objectArgument;
        public bool hasObjectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        /// <summary>An inspector wiring: target.methodName(), or with a static object argument.</summary>
        public void AddPersistentListener(Object target, string methodName, Object argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, objectArgument = argument, hasObjectArgument = argument != null });
        }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }

        /// <summary>A listener's exception is logged and the rest still run, as in Unity.</summary>
        protected static void Call(Action listener)
        {
            try { listener(); }
            catch (Exception e) { Player.Report(e); }
        }

        protected void InvokePersistent(object[] dynamicArgs)
        {
            foreach (var call in m_PersistentCalls.ToList())
            {
                if (call.target == null) continue;
                var methods = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == call.methodName).ToList();
                MethodInfo method; object[] args;
                if (call.hasObjectArgument)
                {
                    method = methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(call.objectArgument));
                    args = new object[] { call.objectArgument };
                }
                else
                {
                    method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
                    args = null;
                    if (method == null)
                    {
                        method = methods.FirstOrDefault(m => m.GetParameters().Length == dynamicArgs.Length);
                        args = dynamicArgs;
                    }
                }
                // A persistent call whose method is not found throws here, ending this Invoke
                // before later calls and the runtime listeners; Unity skips such a call.
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.methodName);
                try { method.Invoke(call.target, args); }
                catch (TargetInvocationException e) { Player.Report(e); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var c in calls.ToList()) Call(() => c());
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var c in calls.ToList()) Call(() => c(arg0));
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        [NonSerialized] private List<UnityAction<T0, T1, T2>> calls = new List<UnityAction<T0, T1, T2>>();
        public void AddListener(UnityAction<T0, T1, T2> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { calls.Remove(call); }
        /// <summary>
        /// Unlike Unity, this three-argument event has no RemoveAllListeners.
        /// </summary>
        public void Invoke(T0 arg0, T1 arg1, T2 arg2)
        {
            InvokePersistent(new object[] { arg0, arg1, arg2 });
            foreach (var c in calls.ToList()) Call(() => c(arg0, arg1, arg2));
        }
    }
}
