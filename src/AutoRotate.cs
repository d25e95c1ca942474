/*
 * Rotates the transform every frame, in edit mode too, by speed degrees per second around each
 * local axis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoRotate : MonoBehaviour
{
    public Vector3 speed;

    private void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
