/*
 * Polling always returns false. While the task is active, an event whose name matches eventName,
 * ignoring case, yields true once, but only if its payload equals the configured value.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{

    [Category("✫ Utility")]
    [Description("Check if an event is received and it's value is equal to specified value, then return true for one frame")]
    [EventReceiver("OnCustomEvent")]
    public class CheckEventValue<T> : ConditionTask<GraphOwner>
    {


        [RequiredField]
        public BBParameter<string> eventName;
        [Name("Compare Value To")]
        public BBParameter<T> value;

        protected override string info {
            get { return string.Format("Event [{0}].value == {1}", eventName, value); }
        }

        protected override bool OnCheck() {
            return false;
        }

        public void OnCustomEvent(ParadoxNotion.EventData receivedEvent) {
            if ( isActive && receivedEvent.name.ToUpper() == eventName.value.ToUpper() ) {
                var data = receivedEvent.value;
                // object.Equals accepts null on either side and compares boxed values by value. A
                // boxed int 5 equals int 5, but a boxed float 5 does not equal int 5.
                var res = System.Object.Equals(data, value.value);
                if ( res ) {
                    YieldReturn(true);
                }
            }
        }
    }
}
