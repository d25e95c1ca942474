/*
 * Polling always returns false. While the task is active, the OnCustomEvent receiver yields true
 * once when an incoming event name matches eventName.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{

    [Category("✫ Utility")]
    [Description("Check if an event is received and return true for one frame")]
    [EventReceiver("OnCustomEvent")]
    public class CheckEvent : ConditionTask<GraphOwner>
    {

        [RequiredField]
        public BBParameter<string> eventName;

        protected override string info
        {
            get { return "[" + eventName.ToString() + "]"; }
        }

        protected override bool OnCheck() {
            return false;
        }

        public void OnCustomEvent(ParadoxNotion.EventData receivedEvent) {
            // Both names are upper-cased before comparing, so "Hit" matches "HIT".
            if ( isActive && receivedEvent.name.ToUpper() == eventName.value.ToUpper() ) {
                YieldReturn(true);
            }
        }
    }
}
