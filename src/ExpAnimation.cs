/*
 * Slides a text label in local space from a start to an end over Duration unscaled seconds, then
 * calls the Play callback and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExpAnimation : MonoBehaviour
{
    public float Duration = 0.5f;

    public Text Label_txt;

    private System.Action OnEnd;
    public void Play(string txt,Vector3 startLocal, Vector3 endLocal, System.Action onEnd)
    {
        
        Label_txt.text = txt;

        OnEnd = onEnd;

        // z is zeroed at both ends so the label moves in its parent's plane.
        startLocal.z = 0;
        endLocal.z = 0;
        transform.localPosition = startLocal;
        StartCoroutine(_Motion(startLocal, endLocal));
    }

    IEnumerator _Motion(Vector3 from, Vector3 to)
    {
        float elapsed = 0;
        yield return new WaitWhile(() =>
        {
            transform.localPosition = Vector3.Lerp(from, to, elapsed / Duration);
            // Advances by the frame's unscaled time, as it runs once per frame.
            elapsed += Time.unscaledDeltaTime;
            return elapsed < Duration;
        });

        if (OnEnd != null)
            OnEnd();
        // Each instance plays once: it is destroyed right after the callback runs.
        Destroy(gameObject);
    }


}
