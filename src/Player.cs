/*
 * Controls a player fish, either the user-controlled Master or an AI driven by a behaviour tree.
 * Init must run first: it spawns the skin model, finds the renderer, animator and eat point, and
 * either hooks UI drag input (Master) or enables seeking and fleeing (AI); Begin then activates
 * detection and, for AI, the tree. Input or SetPlayerMoveDir writes m_MoveDir, and FixedUpdate
 * passes it with a level-based speed to Move. Trigger callbacks handle eating smaller fish, ocean
 * currents and jumping out of and back into the water, and Dead ends the game when the Master
 * dies.
 */
using System.Collections;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using UnityEngine;

public class Player : FishBase
{
	#region 数据

    /// <summary>
    /// Set only in Init for the Master.
    /// </summary>
    public static Player Instance { get; private set; }
	public PlayerType m_Type;
	public PlayerData m_Data { get; private set; }

	[Header("Binding")]
	[SerializeField]
	private Transform Root;    
	[SerializeField]
	private Rigidbody m_Rigidbody;
	[SerializeField]
	private Animator m_Animator;
	[SerializeField]
	private Transform m_TransformEat;
	[SerializeField]
	private PlayerDetect m_DetectCollider;
	[SerializeField]
	private BehaviourTreeOwner m_Tree = null;

	private TrailRenderer[] m_Trail;
	private float[] m_TrailDefaultWidth;
	private Vector3 m_MoveDir;
	/// <summary>
	/// True while airborne above the water surface; input is ignored and DoMoveMotion does nothing
	/// until re-entry.
	/// </summary>
	private bool b_IsJump = false;
	/// <summary>
	/// Last touched object on layer 12, cleared when the player leaves it.
	/// </summary>
	private GameObject m_OceanCurrent = null;
    
	#endregion


	#region 属性
	public Vector3 WorldPosition { get { return transform.TransformPoint(Root.localPosition); } }
	public Vector3 EatPosition { get { return m_TransformEat.position; } }
	public override int EatScore { get { return m_Data.EatScore; } }
	public override int EatSize { get { return m_Data.Size; } }
	/// <summary>
	/// A fish no bigger than the Master uses the level-based speed; a bigger one uses its fixed
	/// DefaultSpeed. RandomSpeedMin and RandomSpeedMax add ±OffsetSpeed, so a speed of 10 with an
	/// offset of 2 gives 8 to 12.
	/// </summary>
	public float MoveSpeed { get { return m_Data.Size <= GameManager.Instance.MasterData.Size ? GetCurrentSpeed() : m_Data.aiConfig.DefaultSpeed; } }
	public float RandomSpeedMin { get { return (m_Data.Size <= GameManager.Instance.MasterData.Size ? GetCurrentSpeed() : m_Data.aiConfig.DefaultSpeed) - m_Data.aiConfig.OffsetSpeed; } }
	public float RandomSpeedMax { get { return (m_Data.Size <= GameManager.Instance.MasterData.Size ? GetCurrentSpeed() : m_Data.aiConfig.DefaultSpeed) + m_Data.aiConfig.OffsetSpeed; } }

	public bool CanSeek { get; private set; }
	public bool CanFlee { get; private set; }
	#endregion

	#region 生命周期

	private void Start()
	{
	}

	/// <summary>
	/// Checks every direct child for the EatCollider layer before descending into children that
	/// have children, and returns null if no descendant matches.
	/// </summary>
	Transform GetEatCollider(Transform root)
	{
		for (int i = 0; i < root.childCount; i++)
		{
			if (root.GetChild(i).gameObject.layer == LayerMask.NameToLayer("EatCollider"))
			{
				return root.GetChild(i);
			}
		}
        
		Transform transformEatCollider=null;
		for (int i = 0; i < root.childCount; i++)
		{
			if (root.GetChild(i).childCount > 0)
			{
				transformEatCollider = GetEatCollider(root.GetChild(i));
				if (transformEatCollider != null)
					return transformEatCollider;
			}
		}
		return null;
	}

	public void Init(PlayerData data)
	{
		m_Type = data.type;
		m_Data = data;

		GameObject Model = GameObject.Instantiate(data.skin.Prefab, transform, false);
		Model.transform.localPosition = Vector3.zero;
		Root = Model.transform;

		m_Renderer = Model.GetComponentInChildren<Renderer>();        
		m_Animator = Model.GetComponent<Animator>();
		// The detector shares this animator so it can switch the motion parameter.
		m_DetectCollider.m_Animator = m_Animator;
        m_TransformEat = GetEatCollider(Model.transform);

		if (m_Type == PlayerType.Master)
		{
			Instance = this;
			// These handlers are removed again in OnDestroy.
			UIManager.Instance.m_EventTrigger.onDrag += OnDragEvent;
			UIManager.Instance.m_EventTrigger.onPointerUp += OnPointUpEvent;
			CameraManager.Instance.InitFollowPlayer(this);
		}
		else if (m_Type == PlayerType.AI)
		{
			CanSeek = true;
			CanFlee = true;
		}

		transform.localScale = Vector3.one * m_Data.Scale;
	}

	public void Begin()
	{
		m_DetectCollider.gameObject.SetActive(true);
		if (m_Type == PlayerType.AI)
		{
			m_Tree.enabled = true;
		}
	}

	public void Stop()
	{
		// Disables the tree for every type, so m_Tree must be assigned even on the Master.
		m_Tree.enabled = false;
		m_Rigidbody.velocity = Vector3.zero;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if(m_Type == PlayerType.Master)
		{
			UIManager.Instance.m_EventTrigger.onDrag -= OnDragEvent;
			UIManager.Instance.m_EventTrigger.onPointerUp -= OnPointUpEvent;
		}
	}

	private void Update()
	{
		if (m_Type == PlayerType.AI)
		{
			// Example: Length 40 gives 600, which is then held between SearchPlayerDistance and
			// 1600.
			float disPlayer = Mathf.Clamp(Length * 15, m_Data.aiConfig.SearchPlayerDistance, 1600);
			m_Tree.blackboard.SetValue("SearchPlayerDis", disPlayer);
			m_Tree.blackboard.SetValue("SearchEatDis", Mathf.Clamp(Length * 14.5f, m_Data.aiConfig.SearchObstacleDistance, 1600));
			var masterPlayer = m_Tree.blackboard.GetVariable<GameObject>("TargetPlayer").value;
			if (masterPlayer != null)
			{
				var fleeDis = masterPlayer.GetComponent<Player>().Length + Length * 2;
				// Example: target Length 100 and own Length 40 give 180; with disPlayer at 600 the
				// value is raised to 605, so flee distance always exceeds the search distance.
				m_Tree.blackboard.SetValue("FleeDistance", Mathf.Clamp(fleeDis, disPlayer + 5, float.PositiveInfinity));
			}
		}
	}

	private void FixedUpdate()
	{
		if (b_IsJump)
		{
			// While jumping, a downward impulse of 2 × speed each physics step acts as gravity,
			// and the jump flag clears once the downward velocity exceeds 2 × speed. DoMoveMotion
			// returns early during the jump, so this Move call cannot overwrite that velocity.
			var speed = Mathf.Lerp(GameSetting.MoveSpeedMin, GameSetting.MoveSpeedMax, m_Data.LvPercent);
			m_Rigidbody.AddForce(Vector3.down * speed * 2, ForceMode.Impulse);
			Move(m_Rigidbody.velocity.normalized, speed, m_Data.type != PlayerType.Master ? m_Data.aiConfig.TurnSpeed : GameSetting.TurnSpeed, GameSetting.StopSpeed);
			if (Vector3.Dot(Vector3.down, m_Rigidbody.velocity) > 2 * speed)
			{
				b_IsJump = false;
			}
		}
		else
		{
			float oceanCurrentFactor = 1;
			if (m_Data.type == PlayerType.Master && m_OceanCurrent != null && m_MoveDir != Vector3.zero)
			{
				var dot = Vector3.Dot(m_MoveDir, m_OceanCurrent.transform.right);
				// dot divided by the input's magnitude is the cosine to the current's right axis.
				// Example: moving straight along it with OceanWaterAccelerateUp 0.5 gives a factor
				// of 1.5; moving straight against it with OceanWaterAccelerateDown 0.3 gives 1 −
				// 0.3 = 0.7.
				oceanCurrentFactor += (dot > 0 ? GameSetting.OceanWaterAccelerateUp : GameSetting.OceanWaterAccelerateDown) * dot / m_MoveDir.magnitude;

			}
			Move(m_MoveDir, m_Data.type != PlayerType.Master ? MoveSpeed : Mathf.Lerp(GameSetting.MoveSpeedMin, GameSetting.MoveSpeedMax, m_Data.LvPercent) * oceanCurrentFactor, m_Data.type != PlayerType.Master ? m_Data.aiConfig.TurnSpeed : GameSetting.TurnSpeed, GameSetting.StopSpeed);
		}
	}
	#endregion

	#region 方法

	public void SetPlayerMoveDir(Vector3 dir)
	{
		m_MoveDir = dir;
	}

	private void OnDragEvent(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (GameManager.Instance.IsGameOver)
		{
			// Once the game is over, dragging only zeroes the input.
			m_MoveDir = Vector3.zero;
			return;
		}
		if (b_IsJump)
		{
			return;
		}
		m_MoveDir = eventData.position - eventData.pressPosition;
		// Example: a 50 px drag with DragRadius 100 gives magnitude 0.5; anything beyond the
		// radius is capped at 1. The next line rotates this screen-space vector into world space
		// by the camera rotation.
		m_MoveDir = m_MoveDir.normalized * Mathf.Clamp01(m_MoveDir.magnitude / GameSetting.DragRadius);
		m_MoveDir = (CameraManager.Instance.transform.rotation) * m_MoveDir;
    }

	private void OnPointUpEvent(UnityEngine.EventSystems.PointerEventData eventData)
	{
		if (b_IsJump)
		{
			return;
		}
        // Releasing stops the player unless it is airborne.
        m_MoveDir = Vector3.zero;
	}

	protected override void DoMoveMotion(Vector3 speed)
	{
		if (b_IsJump)
		{
			return ;
		}
		m_Rigidbody.velocity = speed;
	}
	public override void SetAnimationSpeed(float speed)
	{
		m_Animator.speed = speed;
	}
	public override IEnumerator UpdateRandomMove(float timeMin, float timeMax)
	{
		// Unlike FishUnit, always a fresh random direction with no patrol mode.
		m_MoveDir = Random.insideUnitCircle;
		while (true)
		{
			SetAnimationSpeed(m_MoveDir.magnitude);
			yield return new WaitForSeconds(Random.Range(timeMin, timeMax));
			m_MoveDir = Random.insideUnitCircle;
		}
	}

	private void LevelUp()
	{
		ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/LevelUp"));
		eff.transform.forward = CameraManager.Instance.transform.forward;
        eff.transform.position = WorldPosition;
		Destroy(eff.gameObject, eff.main.duration);

		// m_Data.Scale has already moved to the new level, so this grows the model.
		transform.localScale = Vector3.one * m_Data.Scale;
		if (m_Type == PlayerType.Master)
		{
			Common.PlaySoundEffect("Common:sizeup");
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// 游戏结束后，不再检测碰撞
		if (GameManager.Instance.IsGameOver)
		{
			return;
		}
        FishBase fish = other.GetComponentInParent<FishBase>();
		// Another player's object only counts when the touched collider is tagged Body.
		if (fish != null && fish.gameObject.layer == LayerMask.NameToLayer("Player") && !other.gameObject.CompareTag("Body"))
		{
			return ;
		}
		// Size is checked before Dead, and Dead returns false for an already-dead fish, so each
		// prey is credited once.
		if (fish != null && m_Data.Size > fish.EatSize && fish.Dead(m_Data))
		{
			bool isLevelUp = false;
			// AI players grow at EatScore × GrowFactor; the Master gets the raw score.
			if (m_Data.AddScore(m_Type != PlayerType.Master ? fish.EatScore * m_Data.aiConfig.GrowFactor : fish.EatScore))
			{
				LevelUp();
				isLevelUp = true;
			}

			bool isLittleFish = false;
			// Example: size 15 eating size 3 is little, but size 14 eating size 3 is not, because
			// below 15 only prey of size 1 or less counts. Little prey skip the eat sound and the
			// attack effect.
			if ((m_Data.Size >= 13 && fish.EatSize <= 1) || (m_Data.Size >= 15 && fish.EatSize <= 4) || (m_Data.Size >= 17 && fish.EatSize <= 6) || (m_Data.Size >= 19 && fish.EatSize <= 8))
			{
				isLittleFish = true;
			}
			if (m_Type == PlayerType.Master)
			{
				if (GameManager.Instance.OnScoreUpdate != null)
				{
					GameManager.Instance.OnScoreUpdate(fish.EatScore, isLevelUp);
				}
				if (FishLvProgress.Instance != null)
				{
					FishLvProgress.Instance.ShowStarEffect(fish.transform.position);
				}
				if (fish.gameObject.CompareTag("Player"))
				{
					Common.PlaySoundEffect("Common:eatshark");
                    Player killPlayer = (Player)fish;
					if (killPlayer != null)
					{
						GameManager.Instance.AddKillInfo(killPlayer.m_Data);
					}
				}
				else if(!isLittleFish)
					Common.PlaySoundEffect("Common:eatfish");
				if (!isLittleFish)
				{
					ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/Attack"));
					// Scales the effect by its own x scale times this player's scale.
					eff.transform.localScale = eff.transform.localScale.x * transform.localScale;
					eff.transform.position = EatPosition;
					Destroy(eff.gameObject, eff.main.duration);
				}
				switch (fish.gameObject.tag)
				{
					case "Human":
						{
							ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/Eat_Human"));
							eff.transform.position = fish.transform.position;
							Destroy(eff.gameObject, eff.main.duration);
							break;
						}
					case "Boat":
						{
							ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/Eat_Boat"));
							eff.transform.position = fish.transform.position;
							Destroy(eff.gameObject, eff.main.duration);
							break;
						}
				}
			}
			if (m_Type == PlayerType.AI)
			{
            	// After eating, an AI picks a new TargetEat within its current SearchEatDis.
            	GameObject target = NodeCanvas.Tasks.Actions.SearchClosetObject.SearchClosetFish(this, m_Tree.blackboard.GetValue<float>("SearchEatDis"), 512, fish);
				m_Tree.blackboard.SetValue("TargetEat", target);
			}

            if (m_Type == PlayerType.Master && GameData.GetVibrate())
            {
                WJUtils.PlayUIImpactFeedback(1);
            }

		}
	}

	private void OnTriggerStay(Collider other)
	{
		if (other.gameObject.layer == 12)
		{
			m_OceanCurrent = other.gameObject;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.layer == 12)
		{
			m_OceanCurrent = null;
		}
		if (other.CompareTag("WaterSurface"))
		{
			// Leaving the surface while moving upward starts a jump; leaving it again while
			// jumping means re-entry.
			var angleVertical = Vector3.Dot(Vector3.up, CurrentMoveDir);
			if (!b_IsJump && angleVertical > 0)
			{
				b_IsJump = true;

				ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/Waterout"));
				eff.transform.position = WorldPosition;
				eff.transform.localScale = m_Data.Scale * Vector3.one;
				Destroy(eff.gameObject, eff.main.duration);
				if (m_Type == PlayerType.Master)
				{
					Common.PlaySoundEffect("Common:water");
				}
			}
			else if (b_IsJump)
			{
				b_IsJump = false;

				// Clearing velocity and input on re-entry stops the player just below the surface.
				m_Rigidbody.velocity = Vector3.zero;
				m_MoveDir = Vector3.zero;
				ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/Waterin"));
				eff.transform.SetParent(transform);
				eff.transform.position = WorldPosition;
				eff.transform.localScale = Vector3.one;
				eff.transform.up = transform.forward;
				Destroy(eff.gameObject, eff.main.duration);
				if (m_Type == PlayerType.Master)
				{
					Common.PlaySoundEffect("Common:water");					
				}
			}
		}
	}

	public override bool Dead(PlayerData killer)
	{
		if (IsDead)
		{
			return false;
		}

		IsDead = true;
		m_Data.deadTime = Time.realtimeSinceStartup;

		ParticleSystem eff = GameObject.Instantiate(Resources.Load<ParticleSystem>("Particles/posui0"));
		var main = eff.main;
		main.startColor = m_Data.skin.SkinColor;
		eff.transform.position = transform.position;
		eff.transform.localScale = Vector3.one * m_Data.Scale;
		Destroy(eff.gameObject, eff.main.duration);

		Destroy(gameObject);
		if (m_Type == PlayerType.Master)
		{
			// The killer is stored before GameOver is called.
			GameManager.Instance.KillMasterData = killer;
			GameManager.Instance.GameOver();
		}
		return true;
	}

	/// <summary>
	/// 获取根据Lv改变的速度。
	/// </summary>
	/// <returns></returns>
	public float GetCurrentSpeed()
	{
		return Mathf.Lerp(GameSetting.MoveSpeedMin, GameSetting.MoveSpeedMax, m_Data.LvPercent);
	}

	bool b_IsCountFleeCD = false;
	/// <summary>
	/// 检查逃跑，冷却后进行逃跑检测。
	/// </summary>
	public void CheckCanFlee()
	{
		if (b_IsCountFleeCD == false)
		{
			// Range(0, 100) returns 0 to 99, so a FleeOdds of 30 gives a 30% chance.
			CanFlee = Random.Range(0, 100) < m_Data.aiConfig.FleeOdds;
			StartCoroutine(_FleeCD());
		}
	}
	IEnumerator _FleeCD()
	{
		b_IsCountFleeCD = true;
		// Blocks new flee rolls for FleeCD ± TimeOffset seconds.
		yield return new WaitForSeconds(Random.Range(m_Data.aiConfig.FleeCD - m_Data.aiConfig.TimeOffset, m_Data.aiConfig.FleeCD + m_Data.aiConfig.TimeOffset));
		b_IsCountFleeCD = false;
	}
	bool b_IsCountSeekCD = false;
	/// <summary>
	/// 检查是否有机会寻找大鱼，冷却后进行寻找
	/// </summary>
	public void CheckCanSeekPlayer(int seekOdds)
	{
		if (b_IsCountSeekCD == false)
		{
			CanSeek = Random.Range(0, 100) < seekOdds;
			StartCoroutine(_SeekPlayerCD());
		}
	}

	IEnumerator _SeekPlayerCD()
	{
		b_IsCountSeekCD = true;
		// Seeking stays as rolled for about SeekMasterTime, is then forced off for about
		// SeekMasterCD, and ends up true whatever the roll was.
		yield return new WaitForSeconds(Random.Range(m_Data.aiConfig.SeekMasterTime - m_Data.aiConfig.TimeOffset, m_Data.aiConfig.SeekMasterTime + m_Data.aiConfig.TimeOffset));
		CanSeek = false;
		yield return new WaitForSeconds(Random.Range(m_Data.aiConfig.SeekMasterCD - m_Data.aiConfig.TimeOffset, m_Data.aiConfig.SeekMasterCD + m_Data.aiConfig.TimeOffset));
		CanSeek = true;
		b_IsCountSeekCD = false;
	}

	#endregion

}
