/*
 * Picks the nearest object within radius of the agent, outside the agent's own hierarchy, and
 * stores the Player above it in the saveTarget blackboard variable. A target that is already
 * stored is kept without a new scan, and the task clears the target and fails when the agent
 * cannot seek or nothing is in range.
 */
using System.Linq;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.AI;

namespace NodeCanvas.Tasks.Actions
{
    [Category("RollIO")]
    [Description("Gets a lists of game objects that are in the physics overlap sphere at the position of the agent, excluding the agent")]
    public class SearchClosetPlayer : ActionTask<Player>
    {
        [BlackboardOnly] public BBParameter<GameObject> saveTarget;
        public Color GizmosColor = new Color(1f, 1f, 1f, 0.2f);
        private Player m_Player;
        public LayerMask layerMask = -1;
        public BBParameter<float> radius = 2f;

        protected override string OnInit()
        {
            m_Player = agent.GetComponent<Player>();
            return base.OnInit();
        }

        protected override void OnExecute()
        {
            if (!m_Player.CanSeek)
            {
                saveTarget.value = null;
                EndAction(false);
                return;
            }

            // Once a target is stored, this returns success on every run until something else
            // clears it.
            if (saveTarget.value!=null)
            {
                EndAction(true);
                return;
            }

            var colliders = Physics.OverlapSphere(agent.transform.position, radius.value, layerMask);

            // IsChildOf is also true for the agent's own transform, so this drops colliders on the
            // agent and on every child of it.
            var list = colliders.Where((obj) => !obj.transform.IsChildOf(agent.transform))
                .Select((c) => c.gameObject).ToList();
            list.Remove(agent.gameObject);

            if (list.Count == 0)
            {
                saveTarget.value = null;
                EndAction(false);
                return;
            }

            list.Sort((GameObject x, GameObject y) =>
            {
                return Vector3.Distance(x.transform.position, agent.transform.position).CompareTo(
                    Vector3.Distance(y.transform.position, agent.transform.position));
            });
            
            // The nearest collider may sit on a child object, so the Player is searched for upward
            // from it.
            var targetPlayer = list[0].GetComponentInParent<Player>();
            saveTarget.value = targetPlayer != null ? targetPlayer.gameObject : null;
            EndAction(true);
        }

        public override void OnDrawGizmosSelected()
        {
            if (agent != null)
            {
                Gizmos.color = GizmosColor;
                Gizmos.DrawSphere(agent.transform.position, radius.value);
            }
        }
    }
}
