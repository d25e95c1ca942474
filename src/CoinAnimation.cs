/*
 * Flies a coin in local space from a randomly jittered start to an end over Duration unscaled
 * seconds, then calls the Play callback and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class CoinAnimation : MonoBehaviour
{
    public float Duration = 0.5f;
    public float CircleRange = 100;

    private System.Action OnEnd;
    public void Play(Vector3 startLocal, Vector3 endLocal,System.Action onEnd)
    {                
        OnEnd = onEnd;
        // Jitters the start by up to CircleRange units, so coins sent from one point spread out.
        startLocal += (Vector3)Random.insideUnitCircle * CircleRange;
        startLocal.z = 0;
        endLocal.z = 0;
        transform.localPosition = startLocal;
        StartCoroutine(_Motion(startLocal, endLocal));
    }

    IEnumerator _Motion(Vector3 start, Vector3 end)
    {
        float time = 0;
        yield return new WaitWhile(()=>
        {
            // Lerp clamps its factor, so the position never overshoots end.
            transform.localPosition = Vector3.Lerp(start, end, time / Duration);
            // Advances by the real frame time, so the motion takes Duration seconds.
            time+=Time.unscaledDeltaTime;
            return time < Duration;
        });

        if (OnEnd != null)
            OnEnd();
        Destroy(gameObject);
    }


}
