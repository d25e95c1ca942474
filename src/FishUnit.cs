/*
 * Drives a non-player fish that is either moved by its group or wanders on its own. Ungrouped fish
 * run a coroutine that picks a new move direction every few seconds, and Update feeds that
 * direction to the inherited Move each frame while the fish is on screen. MoveBack lets a border
 * redirect the fish for a while before wandering resumes. Dead removes the fish once, plays an
 * optional particle effect and tells its group.
 */
using UnityEngine;
using System.Collections;

public class FishUnit : FishBase
{
	#region 数据
	[SerializeField]
	private Animation m_Animation;

	[Header("Binding")]
	public SizeConfig m_Data;
	public ParticleSystem ParticleDead;

	[Header("Param")]
	public FishGroup m_Group;
	[SerializeField]
	private float m_WanderTimeMin = 1;
	[SerializeField]
	private float m_WanderTimeMax = 4;
	[SerializeField]
	private float m_MoveSpeedMultiplier = 4;
	[SerializeField]
	private float m_TurnSpeedMultiplier = 4;
	[SerializeField]
	private float m_StopSpeedMultiplier = 1;
	[SerializeField]
	protected Vector2 m_MotionDir = Vector3.zero;
	/// <summary>
	/// Steering input handed to Move; its magnitude, at most 1 when drawn from insideUnitCircle,
	/// also sets the animation speed.
	/// </summary>
	protected Vector3 m_MoveDir = Vector3.zero;

	#endregion


	#region 属性

	public override int EatScore { get { return m_Data.Score; } }
	public override int EatSize { get { return m_Data.Size; } }

	#endregion

	#region 生命周期

	private void Start()
	{
		if (m_Group == null)
		{
			// Grouped fish get no wander coroutine here, and Update does not move them either.
			StartCoroutine(UpdateRandomMove(m_WanderTimeMin, m_WanderTimeMax));
		}
	}

	private void Update()
	{
		if (m_Animation != null)
		{
			// Off-screen fish keep their animation paused and skip movement entirely.
			m_Animation.enabled = m_Renderer.isVisible;
		}
		if (!m_Renderer.isVisible)
		{
			return;
		}
		if (m_Group == null)
		{
			Move(m_MoveDir, m_MoveSpeedMultiplier, m_TurnSpeedMultiplier, m_StopSpeedMultiplier);
		}
	}

	#endregion

	#region 方法

	public override IEnumerator UpdateRandomMove(float timeMin, float timeMax)
	{
		if (m_MotionDir == Vector2.zero)
		{
			m_MoveDir = Random.insideUnitCircle;
		}
		else
		{
			m_MoveDir = m_MotionDir.normalized;
		}
		while (true)
		{
			// Example: a direction of (0.3, 0.4) has magnitude 0.5, so the clip plays at half
			// speed.
			SetAnimationSpeed(m_MoveDir.magnitude);
			yield return new WaitForSeconds(Random.Range(timeMin, timeMax));
			if (m_MotionDir == Vector2.zero)
			{
				m_MoveDir = Random.insideUnitCircle;
			}
			else
			{
				// Patrol reversal: (1, 0) becomes (-1, 0) at the end of each random interval.
				m_MoveDir *= -1;
			}
		}
	}

	protected override void DoMoveMotion(Vector3 speed) 
	{
		transform.Translate(speed * Time.deltaTime, Space.World);
	}

	public override void SetAnimationSpeed(float speed)
	{
		if (m_Animation != null)
		{
			m_Animation[m_Animation.clip.name].speed = speed;
		}
	}

	public virtual void MoveBack(Vector3 dir)
	{
		if (m_Group != null)
			m_Group.GroupMoveBack(dir);
		else
		{
			m_MoveDir = dir;
			// Stops the wander loop so it cannot overwrite the return direction before Co_MoveBack
			// ends.
			StopAllCoroutines();
			StartCoroutine(Co_MoveBack());
		}
	}

	protected IEnumerator Co_MoveBack()
	{
		SetAnimationSpeed(1);
		// Keeps the return direction for m_WanderTimeMax seconds; the restarted wander loop then
		// chooses a new m_MoveDir.
		yield return new WaitForSeconds(m_WanderTimeMax);
		StartCoroutine(UpdateRandomMove(m_WanderTimeMin, m_WanderTimeMax));
	}

	public override bool Dead(PlayerData killer)
	{
		// Returns false on repeat calls so a caller awards the kill only once.
		if (IsDead) {
			return false;
		}
		IsDead = true;
		StopAllCoroutines();
		// Destroy takes effect at the end of the frame, so transform is still readable below.
		Destroy(gameObject);
		if (ParticleDead != null)
		{
			ParticleSystem eff = Instantiate(ParticleDead);
			eff.transform.position = transform.position;
			Destroy(eff.gameObject, eff.main.duration);
		}
		if (m_Group != null)
		{
			m_Group.DeadRemove(this);
		}

		return true;
	}

	protected override void Reset()
	{
		base.Reset();
		m_Animation = GetComponentInChildren<Animation>();
	}
	#endregion
}
