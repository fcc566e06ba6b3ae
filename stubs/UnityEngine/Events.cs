// Stand-in for UnityEngine.Events.UnityEvent: listeners added by code, and persistent calls set in a
// prefab ({"calls": [{"target": {"ref": "Door"}, "method": "SetActive", "argument": "false"}]}),
// which run first, as in the engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string argument;

        internal void Invoke()
        {
            if (target == null) return;
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1))
                ?? throw new MissingMethodException(target.GetType().Name, method);
            object[] args = argument == null ? null
                : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            m.Invoke(target, args);
        }
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveListener(UnityAction call) => listeners.Remove(call);

        /// <summary>Removes the listeners added by code; the prefab's persistent calls stay.</summary>
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (PersistentCall c in calls.ToArray()) c.Invoke();
            foreach (UnityAction a in listeners.ToArray()) a();
        }
    }
}
