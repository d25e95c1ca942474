/*
 * Succeeds only when the target's Player is strictly larger than the agent's and the agent's
 * Player, after running CheckCanFlee, reports CanFlee. The agent's Player is cached at init. The
 * target's Player is looked up on every check, and a null target gives false.
 */
using UnityEngine;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("✫ Blackboard")]
    public class CheckCanFlee : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<GameObject> target;

        private Player m_Player;
        private Player m_Target;

        protected override string info
        {
            get { return "Check Can Flee:" + target.value; }
        }

        protected override string OnInit()
        {
            m_Player = agent.GetComponent<Player>();
            return base.OnInit();
        }

        protected override bool OnCheck()
        {
            if (target.value == null) return false;

            m_Target = target.value.GetComponent<Player>();

            // Equal sizes, for example 3 against 3, fall through to false.
            if (m_Player.m_Data.Size < m_Target.m_Data.Size)
            {
                m_Player.CheckCanFlee();
                return m_Player.CanFlee;
            }
            return false;
        }
    }
}
