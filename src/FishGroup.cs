/*
 * Moves a set of fish units as one school with a shared direction. A wander coroutine either picks
 * a new random direction at random intervals or flips a fixed direction back and forth. Update
 * passes that direction to every member, but only while at least one member is visible. A reversal
 * request holds the new direction for m_WanderTimeMax seconds before wandering resumes. The group
 * destroys itself when its last member is removed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 可以使用Group原因就是，AI不需要互动，游动方向一致
/// </summary>
public class FishGroup : MonoBehaviour
{
    [SerializeField] List<FishUnit> GroupList;
    [SerializeField] float m_WanderTimeMin = 1;
    [SerializeField] float m_WanderTimeMax = 4;
    [SerializeField] float m_MoveSpeedMultiplier = 4f;
    [SerializeField] float m_TurnSpeedMultiplier = 4f;
    [SerializeField] float m_StopSpeedMultiplier = 1f;
    [SerializeField] protected Vector2 m_MotionDir = Vector3.zero;
    /// <summary>
    /// 鱼组当前移动方向
    /// </summary>
    Vector3 m_MoveDir = Vector3.zero;
    /// <summary>
    /// 当前组是否可见，优化项，不可见的时候不做移动
    /// </summary>
    bool b_IsVisible = false;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(RandomMove(m_WanderTimeMin, m_WanderTimeMax));
    }

    // Update is called once per frame
    void Update()
    {
        //只要有一条在屏幕中，就不做暂停
        b_IsVisible = false;
        for (int i = 0; i < GroupList.Count; i++)
        {
            if (GroupList[i].m_Renderer.isVisible)
            {
                b_IsVisible = true;
                break;
            }
        }

        // Invisible groups skip Move entirely, so direction easing and rotation pause off-screen.
        if (!b_IsVisible)
            return;

        GroupList.ForEach(x =>
        {
            x.Move(m_MoveDir, m_MoveSpeedMultiplier, m_TurnSpeedMultiplier, m_StopSpeedMultiplier);
        });
    }

    public IEnumerator RandomMove(float timeMin, float timeMax)
    {
        if (m_MotionDir == Vector2.zero)
        {
            // insideUnitCircle gives a 2D vector of length up to 1, so z stays 0 and speed varies;
            // that length also sets the animation speed below.
            m_MoveDir = Random.insideUnitCircle;
        }
        else
        {
            m_MoveDir = m_MotionDir.normalized;
        }
        while (true)
        {
            foreach (FishUnit item in GroupList)
            {
                item.SetAnimationSpeed(m_MoveDir.magnitude);
            }
            yield return new WaitForSeconds(Random.Range(timeMin, timeMax));

            if (m_MotionDir == Vector2.zero)
            {
                m_MoveDir = Random.insideUnitCircle;
            }
            else
            {
                // With a fixed motion direction, the school swaps between that direction and its
                // opposite at each interval.
                m_MoveDir *= -1f;
            }
        }
    }

    public void DeadRemove(FishUnit fish)
    {
        GroupList.Remove(fish);
        if (GroupList.Count == 0)
        {
            Destroy(gameObject);
        }
    }

    public void GroupMoveBack(Vector3 dir)
    {
        m_MoveDir = dir;
        // Stops the running wander or any earlier reversal, so only this reversal sets the
        // direction until it restarts wandering.
        StopAllCoroutines();
        StartCoroutine(Co_GroupMoveBack());
    }

    IEnumerator Co_GroupMoveBack()
    {
        foreach (FishUnit item in GroupList)
        {
            item.SetAnimationSpeed(1);
        }
        yield return new WaitForSeconds(m_WanderTimeMax);

        StartCoroutine(RandomMove(m_WanderTimeMin, m_WanderTimeMax));
    }

    #region FOR DEV   
    [ContextMenu("Binding Group")]
    private void BindingGroup()
    {
        GroupList = new List<FishUnit>();
        for (int i = 0; i < transform.childCount; i++)
        {
            FishUnit item = transform.GetChild(i).GetComponent<FishUnit>();
            if (item != null)
            {
                item.m_Group = this;
                GroupList.Add(item);
            }
        }
    }
    #endregion
}
