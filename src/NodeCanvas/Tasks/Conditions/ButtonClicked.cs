/*
 * Polling never succeeds. Success comes only from the click listener added in OnInit, which yields
 * true for one check. The button value must therefore be set by the time the task initializes.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine.UI;

namespace NodeCanvas.Tasks.Conditions
{

    [Category("UGUI")]
    public class ButtonClicked : ConditionTask
    {

        [RequiredField]
        public BBParameter<Button> button;

        protected override string info
        {
            get { return string.Format("Button {0} Clicked", button.ToString()); }
        }

        protected override string OnInit() {
            button.value.onClick.AddListener(OnClick);
            return null;
        }

        protected override bool OnCheck() {
            return false;
        }

        /// <summary>
        /// Runs on each click of the button and yields true.
        /// </summary>
        void OnClick() {
            YieldReturn(true);
        }
    }
}
