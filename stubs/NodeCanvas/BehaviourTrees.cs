// Stand-in for NodeCanvas behaviour trees: a tree asset of nodes (Selector, Sequence, action and
// condition leaves) that a BehaviourTreeOwner copies for itself and ticks each frame while enabled.
// Composites re-check the branches before a running one every tick, so a running action is stopped
// (OnStop) when an earlier branch takes over; the tree restarts when its root ends.
using System;
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    [Serializable]
    public abstract class BTNode
    {
        [NonSerialized] public Status status = Status.Resting;

        internal Status Tick(GraphOwner owner) { return status = Execute(owner); }
        protected abstract Status Execute(GraphOwner owner);
        internal virtual void Reset() { status = Status.Resting; }
        internal virtual IEnumerable<BTNode> All() { yield return this; }
    }

    [Serializable]
    public class ActionNode : BTNode
    {
        public ActionTask action;

        protected override Status Execute(GraphOwner owner) { return action.Execute(owner); }

        internal override void Reset()
        {
            action.Interrupt();
            base.Reset();
        }
    }

    [Serializable]
    public class ConditionNode : BTNode
    {
        public ConditionTask condition;

        protected override Status Execute(GraphOwner owner) { return condition.Check(owner) ? Status.Success : Status.Failure; }
    }

    [Serializable]
    public abstract class BTComposite : BTNode
    {
        public List<BTNode> children = new List<BTNode>();

        /// <summary>Runs children from the first until one answers `stopOn` or Running; later ones are reset.</summary>
        protected Status Run(GraphOwner owner, Status stopOn, Status otherwise)
        {
            for (int i = 0; i < children.Count; i++)
            {
                var s = children[i].Tick(owner);
                if (s == stopOn || s == Status.Running)
                {
                    for (int j = i + 1; j < children.Count; j++) children[j].Reset();
                    return s;
                }
            }
            return otherwise;
        }

        internal override void Reset()
        {
            foreach (var child in children) child.Reset();
            base.Reset();
        }

        internal override IEnumerable<BTNode> All() { return base.All().Concat(children.SelectMany(c => c.All())); }
    }

    /// <summary>The first child that does not fail wins.</summary>
    [Serializable]
    public class Selector : BTComposite
    {
        protected override Status Execute(GraphOwner owner) { return Run(owner, Status.Success, Status.Failure); }
    }

    /// <summary>Children run in order until one does not succeed.</summary>
    [Serializable]
    public class Sequence : BTComposite
    {
        protected override Status Execute(GraphOwner owner) { return Run(owner, Status.Failure, Status.Success); }
    }

    public class BehaviourTree : ScriptableObject
    {
        public BTNode primeNode;
    }

    public class BehaviourTreeOwner : GraphOwner
    {
        public BehaviourTree graph;
        [NonSerialized] BehaviourTree m_Instance;

        internal override IEnumerable<Task> Tasks
        {
            get
            {
                if (m_Instance == null) return Enumerable.Empty<Task>();
                return m_Instance.primeNode.All().Select(n => n is ActionNode a ? (Task)a.action : (n as ConditionNode)?.condition).Where(t => t != null);
            }
        }

        void OnEnable()
        {
            if (graph == null) return;
            if (m_Instance == null) m_Instance = (BehaviourTree)Instantiate(graph);
            foreach (var task in Tasks)
                if (task is ConditionTask c) c.Enable(this);
                else task.Set(this);
        }

        void OnDisable()
        {
            if (m_Instance == null) return;
            m_Instance.primeNode.Reset();
            foreach (var task in Tasks.OfType<ConditionTask>()) task.Disable();
        }

        void Update()
        {
            if (m_Instance == null) return;
            var root = m_Instance.primeNode;
            if (root.status != Status.Running && root.status != Status.Resting) root.Reset();
            root.Tick(this);
        }
    }
}
