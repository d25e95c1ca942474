/*
 * Moves the agent's Player away from the blackboard target until it is at least fledDistance away,
 * then ends with success. OnExecute ends at once if the agent is already far enough. Otherwise
 * OnUpdate runs every frame, recomputing the distance and steering away from the target's current
 * position.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace NodeCanvas.Tasks.Actions
{
    [Category("Movement/Fish")]
    [Description("Flees away from the target")]
    public class FishFlee : ActionTask<Player>
    {

        [RequiredField]
        public BBParameter<GameObject> target;
        public BBParameter<float> fledDistance = 10;

        protected override string info {
            get { return string.Format("Flee from {0}", target); }
        }

        protected override void OnExecute() {

            var dist = (agent.transform.position - target.value.transform.position).magnitude;
            if (dist >= fledDistance.value)
            {
                EndAction(true);
                return;
            }
        }

        protected override void OnUpdate() {

            var dest = target.value.transform.position;
            var dist = (agent.transform.position - dest).magnitude;
            if (dist >= fledDistance.value)
            {
                // Clears the direction set by earlier updates before ending.
                agent.SetPlayerMoveDir(Vector3.zero);
                EndAction(true);
                return;
            }       

            // Points from the target to the agent, so moving along it increases the distance. It
            // is normalized so only the direction reaches SetPlayerMoveDir.
            var dir = (agent.transform.position - dest).normalized;
            agent.SetPlayerMoveDir(dir);
        }

        protected override void OnPause() {
            OnStop();
        }

        protected override void OnStop() {
        }
    }
}
