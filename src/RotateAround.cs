/*
 * Orbits the object around Target about the world Z axis, in edit mode too, optionally keeping it
 * upright.
 */
using UnityEngine;
[ExecuteInEditMode]
public class RotateAround : MonoBehaviour {
    public Transform Target;
    public float AngleSpeed = 10;

    public bool KeepUp;

    void Update() {
        // Turns AngleSpeed degrees per Update call, not scaled by frame time.
        transform.RotateAround(Target.transform.position, Vector3.forward, AngleSpeed);
        if(KeepUp)
        {
            transform.up = Vector3.up;
        }
    }
}
