// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent with runtime and persistent listeners).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public enum PersistentListenerMode { EventDefined = 0, Void = 1, Object = 2, Int = 3, Float = 4, String = 5, Bool = 6 }

    // A listener set in the inspector: serialized, so Instantiate copies it and points it at the copy's objects.
    [Serializable]
    internal class PersistentCall
    {
        [SerializeField] internal Object m_Target;
        [SerializeField] internal string m_MethodName;
        [SerializeField] internal PersistentListenerMode m_Mode;
        [SerializeField] internal Object m_ObjectArgument;
        [SerializeField] internal int m_IntArgument;
        [SerializeField] internal float m_FloatArgument;
        [SerializeField] internal string m_StringArgument;
        [SerializeField] internal bool m_BoolArgument;

        internal void Invoke(object[] eventArgs)
        {
            if (!Object.IsAlive(m_Target)) return;
            object[] args;
            switch (m_Mode)
            {
                case PersistentListenerMode.Void: args = new object[0]; break;
                case PersistentListenerMode.Object: args = new object[] { m_ObjectArgument }; break;
                case PersistentListenerMode.Int: args = new object[] { m_IntArgument }; break;
                case PersistentListenerMode.Float: args = new object[] { m_FloatArgument }; break;
                case PersistentListenerMode.String: args = new object[] { m_StringArgument }; break;
                case PersistentListenerMode.Bool: args = new object[] { m_BoolArgument }; break;
                default: args = eventArgs; break;
            }
            // This takes the first method with a matching name and parameter count; Unity also
            // matches the parameter types.
            var method = m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == m_MethodName && m.GetParameters().Length == args.Length);
            var property = method == null && args.Length == 1 ? m_Target.GetType().GetProperty(m_MethodName) : null;
            if (method != null) UnityEventBase.Call(() => method.Invoke(m_Target, args));
            else if (property != null) UnityEventBase.Call(() => property.SetValue(m_Target, args[0]));
            else Debug.LogError("Missing method " + m_MethodName + " on " + m_Target.name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<Delegate> m_Calls = new List<Delegate>();

        public void RemoveAllListeners() { m_Calls.Clear(); }

        protected void AddCall(Delegate call) { if (call != null) m_Calls.Add(call); }
        protected void RemoveCall(Delegate call) { m_Calls.RemoveAll(d => d.Equals(call)); }

        protected void InvokeAll(params object[] args)
        {
            foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(args);
            foreach (var d in m_Calls.ToArray()) Call(() => d.DynamicInvoke(args));
        }

        // Reflection wraps what the listener threw; hand on the listener's own exception.
        internal static void Call(Action call)
        {
            try { call(); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }
        public void Invoke() { InvokeAll(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }
        public void Invoke(T0 arg0) { InvokeAll(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(arg0, arg1); }
    }
}
