/*
 * Runs the agent's random-move coroutine, bounded by minWanderTime and maxWanderTime, for as long
 * as the task is active, and stops it when the task is stopped or paused.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Movement/Fish")]
    [Description("Makes the agent wander randomly within the navigation map")]
    public class FishWander : ActionTask<FishBase>
    {
        public BBParameter<float> minWanderTime = 1f;
        public BBParameter<float> maxWanderTime = 4f;
        public BBParameter<float> moveSpeed = 8f;
        public BBParameter<float> turnSpeed = 5f;
        public BBParameter<float> stopSpeed = 1f;


        Coroutine m_Coroutine;

        protected override void OnExecute()
        {
            m_Coroutine = StartCoroutine(agent.UpdateRandomMove(minWanderTime.value, maxWanderTime.value));
        }

        protected override void OnPause()
        {
            OnStop();
        }

        protected override void OnStop()
        {
            // The null check covers a stop that arrives before OnExecute has started any
            // coroutine.
            if (m_Coroutine != null)
            {
                StopCoroutine(m_Coroutine);
            }
        }
    }
}
