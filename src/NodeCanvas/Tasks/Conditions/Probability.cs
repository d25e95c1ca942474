/*
 * Rolls a fresh number on every check and succeeds when it falls at or below probability.
 */
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;



namespace NodeCanvas.Tasks.Conditions
{
    [Category("✫ Utility")]
    [Description("Return true or false based on the probability settings. Outcome is calculated EACH time this is checked")]
    public class Probability : ConditionTask
    {

        public BBParameter<float> probability = 0.5f;
        public BBParameter<float> maxValue = 1f;

        protected override string info
        {
            // With the defaults 0.5 and 1 this shows "50%".
            get { return ( (probability.value / maxValue.value) * 100 ) + "%"; }
        }

        protected override bool OnCheck() {

            // Draws uniformly from 0 to maxValue. With 0.5 and 1, draws up to 0.5 pass, about half
            // of all checks.
            var proba = UnityEngine.Random.Range(0f, maxValue.value);
            return (proba <= probability.value);
        }
    }
}
