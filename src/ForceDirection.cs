/*
 * Re-aims the object's up axis at Direction every frame.
 */
using UnityEngine;

public class ForceDirection : MonoBehaviour
{
    public Vector3 Direction;
    private void Update()
    {
        transform.up = Direction;
    }
}
