/*
 * Succeeds only when the agent's Player is strictly larger than the target's and the agent's
 * Player, after CheckCanSeekPlayer runs with the chosen odds, reports CanSeek. The agent's Player
 * is cached at init. The target's Player and the odds are recomputed on every check, and a null
 * target gives false.
 */
using UnityEngine;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("✫ Blackboard")]
    public class CheckCanSeekPlayer : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<GameObject> target;
        public BBParameter<float> searchPlayerDistance;

        private Player m_Player;
        private Player m_Target;
        protected override string info
        {
            get { return "Check Can Seek Player:" + target.value; }
        }

        private int m_SeekOdds;

        protected override string OnInit()
        {
            m_Player = agent.GetComponent<Player>();
            return base.OnInit();
        }

        protected override bool OnCheck()
        {
            if (target.value == null) return false;

            m_Target = target.value.GetComponent<Player>();
            // A Master target uses SeekOdds and any other type uses SeekAIOdds, both read from the
            // agent's own aiConfig.
            m_SeekOdds = m_Target.m_Type == PlayerType.Master ? m_Player.m_Data.aiConfig.SeekOdds : m_Player.m_Data.aiConfig.SeekAIOdds;

            if (m_Player.m_Data.Size > m_Target.m_Data.Size)
            {
                m_Player.CheckCanSeekPlayer(m_SeekOdds);

                return m_Player.CanSeek;
            }
            return false;
        }
    }
}
