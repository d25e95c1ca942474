/*
 * Works on a Collider2D agent and always returns false when polled. The mouse callbacks named in
 * the EventReceiver attribute yield true once when the event matches checkType.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;


namespace NodeCanvas.Tasks.Conditions
{

    [Category("System Events")]
    [Name("Check Mouse Click 2D")]
    [EventReceiver("OnMouseDown", "OnMouseUp")]
    public class CheckMouseClick2D : ConditionTask<UnityEngine.Collider2D>
    {

        /// <summary>
        /// Selects which callback succeeds; the other callback does nothing.
        /// </summary>
        public MouseClickEvent checkType;

        protected override string info {
            get { return checkType.ToString(); }
        }

        protected override bool OnCheck() {
            return false;
        }

        public void OnMouseDown() {
            if ( checkType == MouseClickEvent.MouseDown ) {    
                YieldReturn(true);
            }
        }

        public void OnMouseUp() {
            if ( checkType == MouseClickEvent.MouseUp ) {
                YieldReturn(true);
            }
        }
    }
}
