/*
 * Reverses a boat along x only, ignoring the passed direction, and hands the reversal to its group
 * when it has one.
 */
using DG.Tweening;
using UnityEngine;

public class BoatUnit : FishUnit
{
    public override void MoveBack(Vector3 dir)
    {
        dir = m_MoveDir * -1f;
        dir.z = 0;
        dir.y = 0;
        if (m_Group != null)
        {
            m_Group.GroupMoveBack(dir);
        }
        else
        {
            m_MoveDir = dir;
            StopAllCoroutines();
            StartCoroutine(Co_MoveBack());
        }
    }
}
