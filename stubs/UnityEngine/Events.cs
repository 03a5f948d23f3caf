// Engine stand-in (Unity): events with runtime listeners and the persistent calls that a scene
// wires (the host adds those as the scene would hold them).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    internal sealed class PersistentCall {
        public Object target;
        public string methodName;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;

        /// <summary>A call that the scene holds: the method of that name on target, run on every Invoke with the event's arguments, or with the call's own argument when the scene sets one.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        protected void InvokePersistent(params object[] args) {
            foreach (PersistentCall call in m_PersistentCalls.ToList()) {
                if (call.target == null) continue;
                object[] callArgs = call.argument != null ? new[] { call.argument } : args;
                MethodInfo method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(m => m.Name == call.methodName && m.GetParameters().Length <= callArgs.Length)
                    .OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
                method?.Invoke(call.target, callArgs.Take(method.GetParameters().Length).ToArray());
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase {
        public void Invoke() => InvokePersistent();
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase {
        [NonSerialized] private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);

        public void Invoke(T0 arg0) {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> listener in listeners.ToList()) listener(arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase {
        public void Invoke(T0 arg0, T1 arg1) => InvokePersistent(arg0, arg1);
    }
}

namespace UnityEngine.Serialization {
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute {
        public string oldName { get; }
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
