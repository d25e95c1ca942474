/*
 * Forwards an animation event to another component: DoEvent calls the named method on Target
 * through Invoke with zero delay. The InitTarget menu command replaces Target with the component
 * of type TargetType found on Target's GameObject.
 */
using UnityEngine;

public class AnimationEventInvoke : MonoBehaviour 
{

    public MonoBehaviour Target;

    public string TargetType;

    public void DoEvent(string methodName)
    {
        Target.Invoke(methodName, 0);
    }

    [ContextMenu("Init Target")]
    void InitTarget()
    {
        Target = Target.gameObject.GetComponent(TargetType) as MonoBehaviour;
    }
}
