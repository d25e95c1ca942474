/*
 * True when the blackboard object's tag equals targetTag; a null object gives false.
 */
using UnityEngine;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("✫ Blackboard")]
    public class CheckObjectTag : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<GameObject> Object;

        [TagField, RequiredField]
        public string targetTag;
        protected override string info
        {
            get { return Object + " == " + targetTag; }
        }

        protected override bool OnCheck()
        {
            if (Object.value == null) return false;
            // Plain string equality, so the comparison is exact and case-sensitive.
            return Object.value.tag == targetTag;
        }
    }
}
