// Stand-in for the NodeCanvas behaviour-tree framework and ParadoxNotion's attributes, written
// from what the game's tasks (src/NodeCanvas/Tasks) and Player call: tasks with their agent and
// blackboard parameters, the blackboard, and the owner component that ticks a tree each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NodeCanvas.Framework;
using UnityEngine;

namespace ParadoxNotion
{
    public enum MouseClickEvent { MouseDown = 0, MouseUp = 1 }

    /// <summary>A custom event sent to a graph: its name and an optional value.</summary>
    public class EventData
    {
        public string name;
        public object value;

        public EventData(string name, object value = null)
        {
            this.name = name;
            this.value = value;
        }
    }
}

namespace ParadoxNotion.Design
{
    /// <summary>
    /// The constructor drops its argument and keeps no field, so the category cannot be read back
    /// by reflection here, whereas ParadoxNotion's CategoryAttribute stores it; the two attributes
    /// below drop theirs the same way.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public class CategoryAttribute : Attribute { public CategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.Class)] public class DescriptionAttribute : Attribute { public DescriptionAttribute(string description) { } }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)] public class NameAttribute : Attribute { public NameAttribute(string name) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RequiredFieldAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class BlackboardOnlyAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TagFieldAttribute : Attribute { }

    /// <summary>The messages a task receives from its owner (Unity messages or custom events).</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EventReceiverAttribute : Attribute
    {
        public readonly string[] eventMessages;
        public EventReceiverAttribute(params string[] args) { eventMessages = args; }
    }
}

namespace NodeCanvas.Framework
{
    /// <summary>
    /// Only four values are defined here; NodeCanvas's Status also has Optional and Error.
    /// </summary>
    public enum Status { Failure = 0, Success = 1, Running = 2, Resting = 3 }

    /// <summary>Named variables of one owner. A variable reads as the default of its type until set.</summary>
    [Serializable]
    public class Blackboard
    {
        /// <summary>The names the owner declares; GetVariable answers only for these and for set ones.</summary>
        public string[] variables = new string[0];
        [NonSerialized] Dictionary<string, object> m_Values;

        Dictionary<string, object> Values
        {
            get
            {
                if (m_Values == null)
                {
                    m_Values = new Dictionary<string, object>();
                    foreach (var name in variables) m_Values[name] = null;
                }
                return m_Values;
            }
        }

        public void SetValue(string name, object value) { Values[name] = value; }

        public T GetValue<T>(string name)
        {
            return Values.TryGetValue(name, out var value) && value is T t ? t : default(T);
        }

        public Variable<T> GetVariable<T>(string name)
        {
            return Values.ContainsKey(name) ? new Variable<T>(this, name) : null;
        }
    }

    public class Variable<T>
    {
        readonly Blackboard m_Blackboard;
        public readonly string name;

        internal Variable(Blackboard blackboard, string name)
        {
            m_Blackboard = blackboard;
            this.name = name;
        }

        public T value { get { return m_Blackboard.GetValue<T>(name); } }
    }

    [Serializable]
    public abstract class BBParameter
    {
        [SerializeField] protected string _name;
        [NonSerialized] protected Blackboard m_Blackboard;

        /// <summary>The blackboard variable it is bound to; empty for its own value.</summary>
        public string name { get { return _name; } set { _name = value; } }

        internal void Bind(Blackboard blackboard) { m_Blackboard = blackboard; }
        protected bool IsBound { get { return m_Blackboard != null && !string.IsNullOrEmpty(_name); } }
        internal abstract object objectValue { get; }
    }

    /// <summary>A task's parameter: bound to a blackboard variable by name, or holding its own value.</summary>
    [Serializable]
    public class BBParameter<T> : BBParameter
    {
        [SerializeField] T _value;

        public BBParameter() { }
        public BBParameter(T value) { _value = value; }

        public T value
        {
            get { return IsBound ? m_Blackboard.GetValue<T>(_name) : _value; }
            set
            {
                if (IsBound) m_Blackboard.SetValue(_name, value);
                else _value = value;
            }
        }

        internal override object objectValue { get { return value; } }

        public static implicit operator BBParameter<T>(T value) { return new BBParameter<T>(value); }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_name)) return "$" + _name;
            return _value == null ? "NULL" : _value.ToString();
        }
    }

    [Serializable]
    public abstract class Task
    {
        [NonSerialized] Component m_Agent;
        [NonSerialized] GraphOwner m_Owner;
        [NonSerialized] bool m_Initialized;

        public virtual Type agentType { get { return typeof(Component); } }
        public Component agent { get { return m_Agent; } }
        public Blackboard blackboard { get { return m_Owner != null ? m_Owner.blackboard : null; } }
        protected virtual string info { get { return GetType().Name; } }

        protected virtual string OnInit() { return null; }
        public virtual void OnDrawGizmos() { }
        public virtual void OnDrawGizmosSelected() { }

        protected Coroutine StartCoroutine(IEnumerator routine) { return m_Owner.StartCoroutine(routine); }
        protected void StopCoroutine(Coroutine routine) { m_Owner.StopCoroutine(routine); }

        /// <summary>Binds the agent (the owner's component of the task's agent type) and the blackboard; runs OnInit once.</summary>
        internal bool Set(GraphOwner owner)
        {
            if (m_Initialized && m_Owner == owner) return m_Agent != null;
            m_Owner = owner;
            m_Agent = agentType == typeof(Component) ? owner.transform : owner.GetComponent(agentType);
            foreach (var f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.GetValue(this) is BBParameter p) p.Bind(owner.blackboard);
            m_Initialized = true;
            if (m_Agent == null)
            {
                Debug.LogError(GetType().Name + ": no " + agentType.Name + " on " + owner.name);
                return false;
            }
            var error = OnInit();
            if (error != null) Debug.LogError(GetType().Name + ": " + error);
            return true;
        }

        /// <summary>A [RequiredField] that is null (a destroyed object reads null) fails the task.</summary>
        internal bool RequiredFieldMissing()
        {
            foreach (var f in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.GetCustomAttribute<ParadoxNotion.Design.RequiredFieldAttribute>() == null) continue;
                var v = f.GetValue(this);
                if (v is BBParameter p) v = p.objectValue;
                if (v == null || v is UnityEngine.Object o && o == null || v is string s && s.Length == 0) return true;
            }
            return false;
        }

        public override string ToString() { return info; }
    }

    [Serializable]
    public abstract class ActionTask : Task
    {
        [NonSerialized] Status m_Status = Status.Resting;

        public bool isRunning { get; private set; }

        protected virtual void OnExecute() { }
        protected virtual void OnUpdate() { }
        protected virtual void OnStop() { }
        protected virtual void OnPause() { }

        /// <summary>OnExecute on the first tick, then OnUpdate each tick until EndAction.</summary>
        internal Status Execute(GraphOwner owner)
        {
            if (!isRunning)
            {
                if (!Set(owner) || RequiredFieldMissing()) return Status.Failure;
                isRunning = true;
                m_Status = Status.Running;
                OnExecute();
                return m_Status;
            }
            if (RequiredFieldMissing())
            {
                EndAction(false);
                return Status.Failure;
            }
            OnUpdate();
            return m_Status;
        }

        protected void EndAction(bool success = true)
        {
            if (!isRunning) return;
            isRunning = false;
            m_Status = success ? Status.Success : Status.Failure;
            OnStop();
        }

        /// <summary>Stops a running action from outside: its OnStop runs.</summary>
        internal void Interrupt()
        {
            if (!isRunning) return;
            isRunning = false;
            m_Status = Status.Resting;
            OnStop();
        }

    }

    [Serializable]
    public abstract class ActionTask<T> : ActionTask where T : class
    {
        public override Type agentType { get { return typeof(T); } }
        public new T agent { get { return base.agent as T; } }
    }

    [Serializable]
    public abstract class ConditionTask : Task
    {
        public bool invert;
        [NonSerialized] int m_YieldReturn = -1;

        public bool isActive { get; private set; }

        protected virtual bool OnCheck() { return true; }
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }

        /// <summary>The next check answers this value once.</summary>
        protected void YieldReturn(bool value)
        {
            if (isActive) m_YieldReturn = value ? 1 : 0;
        }

        internal void Enable(GraphOwner owner)
        {
            if (isActive || !Set(owner)) return;
            isActive = true;
            OnEnable();
        }

        internal void Disable()
        {
            if (!isActive) return;
            isActive = false;
            m_YieldReturn = -1;
            OnDisable();
        }

        internal bool Check(GraphOwner owner)
        {
            Enable(owner);
            if (!isActive || RequiredFieldMissing()) return false;
            bool result;
            if (m_YieldReturn >= 0)
            {
                result = m_YieldReturn == 1;
                m_YieldReturn = -1;
            }
            else result = OnCheck();
            return invert ? !result : result;
        }
    }

    [Serializable]
    public abstract class ConditionTask<T> : ConditionTask where T : class
    {
        public override Type agentType { get { return typeof(T); } }
        public new T agent { get { return base.agent as T; } }
    }

    /// <summary>A component that runs a graph on its object with its own blackboard.</summary>
    public abstract class GraphOwner : MonoBehaviour
    {
        public Blackboard blackboard = new Blackboard();

        internal abstract IEnumerable<Task> Tasks { get; }

        /// <summary>Sends a custom event to the tasks that receive OnCustomEvent.</summary>
        public void SendEvent(string eventName, object value = null)
        {
            Route("OnCustomEvent", new ParadoxNotion.EventData(eventName, value));
        }

        void OnMouseDown() { Route("OnMouseDown", null); }
        void OnMouseUp() { Route("OnMouseUp", null); }

        /// <summary>Forwards a message to every task whose EventReceiver lists it.</summary>
        internal void Route(string message, object arg)
        {
            foreach (var task in Tasks.ToList())
            {
                var receiver = task.GetType().GetCustomAttribute<ParadoxNotion.Design.EventReceiverAttribute>();
                if (receiver == null || !receiver.eventMessages.Contains(message)) continue;
                var m = task.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m?.Invoke(task, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
        }
    }
}
