/*
 * True when the object's layer is included in targetLayer; a null object gives false.
 */
using UnityEngine;
using NodeCanvas.Tasks.Actions;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions
{
    [Category("✫ Blackboard")]
    public class CheckObjectLayer : ConditionTask
    {
        [BlackboardOnly]
        public BBParameter<GameObject> Object;

        public BBParameter<LayerMask> targetLayer;


        protected override string info
        {
            get { return Object + " == " + targetLayer; }
        }

        protected override bool OnCheck()
        {
            if (Object.value == null) return false;
            // Shifts 1 by the layer index to get its mask bit. Layer 4 gives 16, and the result is
            // true if targetLayer has bit 16 set.
            return ((1 << Object.value.layer) & targetLayer.value) != 0;
        }
    }
}
