// Stand-in for UnityEngine.Events: UnityEvent runs the listeners added in code and the persistent
// calls stored in a prefab (a target object, a method name and one optional argument; a method
// with one parameter and no stored argument gets the event's own value).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method;
        public string arg;
        public Object objectArg;

        internal void Invoke(object[] eventArgs)
        {
            // Unlike Unity, which calls the method on the stored target object itself, this stub
            // turns the target into its GameObject and calls the first MonoBehaviour there that
            // has a method of that name, logging an error when none has one.
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (Object.IsNull(go)) return;
            bool hasArg = arg != null || objectArg != null || eventArgs.Length > 0;
            foreach (var c in go.GetComponents<MonoBehaviour>())
            {
                var m = (hasArg ? Engine.FindMethod(c.GetType(), method, 1) : null) ?? Engine.FindMethod(c.GetType(), method, 0);
                if (m == null) continue;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    var type = m.GetParameters()[0].ParameterType;
                    if (objectArg != null) args = new object[] { Resources.As(objectArg, type) };
                    else if (arg != null) args = new[] { type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture) };
                    else args = eventArgs;
                }
                Engine.Call(c, m, args);
                return;
            }
            Debug.LogError("No method " + method + " on " + go.name);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        protected void InvokePersistent(object[] args)
        {
            foreach (var call in m_PersistentCalls.ToList()) call.Invoke(args);
        }

        public int GetPersistentEventCount() { return m_PersistentCalls.Count; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        List<UnityAction> Listeners { get { return m_Listeners ?? (m_Listeners = new List<UnityAction>()); } }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var call in Listeners.ToList()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }
        List<UnityAction<T0>> Listeners { get { return m_Listeners ?? (m_Listeners = new List<UnityAction<T0>>()); } }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var call in Listeners.ToList()) call(arg0);
        }
    }
}
