/*
 * Holds a serializable sphere, a transform and radius, and draws it as a green gizmo.
 */
using UnityEngine;

namespace TORVILOR{
[System.Serializable]
public class SpringCollider{

    public Transform transform;
    public float Radius = 0.5f;

    public void DrawDebug()
    {
        // Skips drawing while no transform is assigned.
        if (transform)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawSphere(transform.position, Radius);
            Gizmos.DrawWireSphere(transform.position, Radius);
        }
    }
}
}
