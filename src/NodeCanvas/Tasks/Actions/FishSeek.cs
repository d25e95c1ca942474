/*
 * Moves a Player toward a target GameObject, steering from the player's EatPosition rather than
 * its transform, and ends with success once within keepDistance. The distance is checked on start
 * and then on every update, and the editor gizmo shows the stopping radius around the target.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Movement/Fish")]
    public class FishSeek : ActionTask<Player>
    {
        /// <summary>
        /// 距离目标距离
        /// </summary>
        public BBParameter<float> keepDistance = 0.1f;
        [RequiredField] public BBParameter<GameObject> target;
        protected override string info
        {
            get { return "Seek " + target; }
        }

        protected override void OnExecute()
        {
            // This test is strict while OnUpdate uses less-or-equal: with the default 0.1 and a
            // distance of exactly 0.1, the task does not end on start, and the first update ends
            // it.
            if (Vector3.Distance(agent.EatPosition, target.value.transform.position) < keepDistance.value)
            {
                EndAction(true);
                return;
            }
        }

        protected override void OnUpdate()
        {
            if (Vector3.Distance(agent.EatPosition, target.value.transform.position) <= keepDistance.value)
            {
                // Zeroing the direction before ending stops the player from drifting on with its
                // last heading.
                agent.SetPlayerMoveDir(Vector3.zero);
                EndAction(true);
                return;
            }

            var dir = (target.value.transform.position - agent.EatPosition ).normalized;
            agent.SetPlayerMoveDir(dir);
        }
        //Called when the task is disabled.
        protected override void OnStop()
        {
        }

        //Called when the task is paused.
        protected override void OnPause()
        {
            OnStop();
        }

        //Called whenever the tree is being drawn. For gizmos and drawing aid.
        public override void OnDrawGizmos()
        {
            if (target.value != null)
            {
                Gizmos.DrawWireSphere(target.value.transform.position, keepDistance.value);
            }
        }
    }
}
