/*
 * Counts time only across checks. It returns true on the first check after timeout is reached,
 * then resets and counts again. OnEnable restarts the count.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace NodeCanvas.Tasks.Conditions
{

    [Category("✫ Utility")]
    [Description("Will return true after a specific amount of time has passed and false while still counting down")]
    public class Timeout : ConditionTask
    {

        public BBParameter<float> timeout = 1.0f;
        private float currentTime = 0;

        protected override string info
        {
            get { return string.Format("Timeout {0}/{1}", currentTime.ToString("0.00"), timeout.ToString()); }
        }

        protected override void OnEnable() {
            currentTime = 0;
        }

        protected override bool OnCheck() {

            if ( currentTime >= timeout.value ) {
                currentTime = 0;
                return true; //true for one frame, then rewind and false until time is up
            }

            // Time is added only on checks that return false. At 60 frames per second with a
            // timeout of 1, true comes after about 61 checks.
            currentTime += Time.deltaTime;
            return false;
        }
    }
}
