/*
 * Base for swimming creatures: it turns a direction into motion and smooth facing, and leaves the
 * actual movement, animation, random wandering and death to subclasses. Move returns early for
 * dead or dragged fish; otherwise the stored direction drives DoMoveMotion and the rotation
 * target. Listeners added with AddDestroyEvent run once on destroy and are then cleared.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

public abstract class FishBase : MonoBehaviour
{
    #region 变量
    /// <summary>
    /// 碰撞框大小
    /// </summary>
    public float Length
    {
        // Half-diagonal of the renderer's world bounds; for example, extents (3,4,0) give 5.
        get
        {
            return m_Renderer.bounds.extents.magnitude;
        }
    }
    public Renderer m_Renderer;//渲染器
    /// <summary>
    /// 是否已经死亡
    /// </summary>
    public bool IsDead { get; protected set; }
    /// <summary>
    /// 是否被吸附了
    /// </summary>
    public bool IsDrag;
    /// <summary>
    /// 死亡-被吃掉-体型
    /// </summary>
    public abstract int EatSize { get; }
    /// <summary>
    /// 分数
    /// </summary>
    public abstract int EatScore { get; }
    /// <summary>
    /// 当前移动方向
    /// </summary>
    public Vector3 CurrentMoveDir
    {
        get
        {
            return m_Move;
        }
    }
    private Vector3 m_Move; //当前移动方向
    private Vector3 m_UpDir;
    #endregion

    #region 方法
    private Quaternion m_lookRotation;
    /// <summary>
    /// 移动
    /// </summary>
    public void Move(Vector3 move, float moveSpeed, float turnSpeed, float stopSpeed)
    {
        if (IsDead || IsDrag)
        {
            return;
        }
        bool zeroMove = false;
        // Zero input eases the stored direction toward zero at stopSpeed per second instead of
        // stopping at once, so the fish glides to a halt.
        if (move == Vector3.zero)
        {
            zeroMove = true;
            m_Move = Vector3.Lerp(m_Move, Vector3.zero, Time.deltaTime * stopSpeed);
        }
        else
        {
            m_Move = move;
        }
        DoMoveMotion(m_Move * moveSpeed);
        // The facing target changes only on nonzero input; on zero input the fish keeps slerping
        // toward the last look rotation.
        if (move != Vector3.zero)
        {
            if (!zeroMove)
            {
                // Builds the up vector from the move: (0, y, -|x|) turned 90° about x becomes (0,
                // |x|, y) and is then rotated into camera space; for example, move (1,0,0) gives
                // (0,1,0) before the camera rotation.
                m_UpDir.x = 0;
                m_UpDir.y = move.y;
                m_UpDir.z = -Mathf.Abs(move.x);
                m_UpDir = Quaternion.AngleAxis(90f, Vector3.right) * m_UpDir;
                m_UpDir = CameraManager.Instance.transform.rotation * m_UpDir;
            }
            m_lookRotation = Quaternion.LookRotation(move, m_UpDir);
        }
        transform.rotation = Quaternion.Slerp(transform.rotation, m_lookRotation, Time.deltaTime * turnSpeed);
    }
    /// <summary>
    /// 更新运动（非玩家角色调用）
    /// </summary>
    /// <param name="timeMin">最短间隔</param>
    /// <param name="timeMax">最长间隔</param>
    public abstract IEnumerator UpdateRandomMove(float timeMin,float timeMax);
    /// <summary>
    /// 运动
    /// </summary>
    /// <param name="speed"></param>
    protected abstract void DoMoveMotion(Vector3 speed);



    public abstract void SetAnimationSpeed(float speed);
    #endregion



    #region 销毁监听
    private Action CallBack_OnDestroy;

    public void AddDestroyEvent(Action action)
    {
        CallBack_OnDestroy += action;

    }

    #endregion



    public abstract bool Dead(PlayerData killer);


    /// <summary>
    /// Invokes the listeners and then clears them, so each registered action runs at most once and
    /// its reference is released.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (CallBack_OnDestroy != null)
        {
            CallBack_OnDestroy();
        }
        CallBack_OnDestroy = null;
    }

    /// <summary>
    /// When the component is reset in the editor, it takes the first Renderer found on this object
    /// or its children.
    /// </summary>
    protected virtual void Reset()
    {
        m_Renderer = gameObject.GetComponentInChildren<Renderer>();
    }

    [ContextMenu("Debug Length")]
    void DebugLength()
    {
        Debug.Log(Length);
    }
}
