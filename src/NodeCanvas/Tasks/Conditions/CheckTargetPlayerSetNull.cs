/*
 * True when the agent's Player has CanSeek false and the target's Player is of type Master. A null
 * target gives false, and both components are looked up on every check.
 */
using UnityEngine;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("✫ Blackboard")]
    public class CheckTargetPlayerSetNull : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<GameObject> target;

        protected override string info
        {
            get { return "Check TargetPlayer SetNull: " + target.value; }
        }

        protected override bool OnCheck()
        {
            if (target.value == null) return false;

            return (agent.GetComponent<Player>().CanSeek == false) && (target.value.GetComponent<Player>().m_Type == PlayerType.Master);
        }
    }
}
