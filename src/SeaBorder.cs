/*
 * Turns back any FishUnit entering this trigger, toward Center along a direction flattened onto
 * the camera's view plane with z zeroed.
 */
using UnityEngine;

public class SeaBorder : MonoBehaviour
{
    [SerializeField]
    private Transform Center;
    private FishUnit fish;
    private Vector3 dir;

    private void OnTriggerEnter(Collider other)
    {
        if ((fish = other.gameObject.GetComponentInParent<FishUnit>()) != null)
        {
            dir = Vector3.ProjectOnPlane(Center.position - fish.transform.position, -CameraManager.Instance.transform.forward);
            dir.z = 0;
            fish.MoveBack(dir.normalized);
        }
    }
}
