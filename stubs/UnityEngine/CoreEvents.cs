// Stand-in for UnityEngine.Events: UnityEvent with its persistent calls, and UnityAction (Unity engine is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // The calls that a scene or prefab file holds: Instantiate copies them with their targets
        // pointed at the copies; they run before the listeners added at run time.
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        public int GetPersistentEventCount() => m_PersistentCalls.Count;
        public Object GetPersistentTarget(int index) => m_PersistentCalls[index].m_Target;
        public string GetPersistentMethodName(int index) => m_PersistentCalls[index].m_MethodName;
        internal void AddPersistentCall(Object target, string method, Object argument) =>
            m_PersistentCalls.Add(new PersistentCall { m_Target = target, m_MethodName = method, m_Argument = argument });
        protected void InvokePersistent()
        {
            foreach (var p in m_PersistentCalls.ToArray())
            {
                bool hasArgument = !ReferenceEquals(p.m_Argument, null);
                Engine.FindMethod(p.m_Target.GetType(), p.m_MethodName, hasArgument ? 1 : 0).Invoke(p.m_Target, hasArgument ? new object[] { p.m_Argument } : null);
            }
        }
    }

    [Serializable]
    class PersistentCall
    {
        [SerializeField] internal Object m_Target, m_Argument;
        [SerializeField] internal string m_MethodName;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_calls.Add(call);
        public void RemoveListener(UnityAction call) => m_calls.RemoveAll(c => c.Equals(call));
        public void Invoke() { InvokePersistent(); foreach (var c in m_calls.ToArray()) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in m_calls.ToArray()) c(arg0); }
    }
}
