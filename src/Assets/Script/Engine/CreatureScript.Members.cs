/*
 * Holds CreatureScript's inspector settings and runtime state, and routes calls from gameplay code
 * to the helper objects built in Awake. The state manager turns actions such as Stand, Attack,
 * Spawn or Revive into states, and the attack sequencer launches attacks and fires deals. The
 * animation, buff, cooltime and invincibility helpers are ticked in Update. Hp is held as Hp
 * values that are replaced on every change, and local changes are reported through SendPacket,
 * which only the controlling client sends. Awake must run before the other members, because most
 * of them use the managers it creates without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine.AI;
using Assets.Script.Engine.Effect;
using Assets.Script.Engine.Option;
using Assets.Script.Engine.WeaponTrail;
using CreatureStates;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The members of CreatureScript that its other parts and its users call: the prefab
	/// settings, the managers built in Awake, the frame update and the actions that the state
	/// manager turns into states.
	/// </summary>
	public sealed partial class CreatureScript
	{
		#region Prefab settings

		public CreatureType m_creatureType = CreatureType.Monster;
		/// <summary>
		/// Read by ClassID only when no CreatureInfo is set.
		/// </summary>
		public int m_classID;
		public int m_nameID;
		/// <summary>Base stats of creatures whose info carries none (monsters).</summary>
		public int m_maxHp = 100;
		public int m_offence = 10;
		public int m_defence;
		public CreatureDefeatAction m_defeatAction;
		public GroggyInfo m_groggyInfo;
		public float m_groggyTime = 3f;
		public float m_groggyDownGroundTime = 3f;
		public float m_groggySkillSuccessDelay = 0.5f;
		public float m_groggySkillFailDelay = 0.5f;
		public float m_groggySkillSuccessGroundTime = 3f;
		public int m_groggy2RegistCount = 5;
		/// <summary>Share of total max hp a successful Groggy2 takes off, split by registered hits.</summary>
		public float m_groggy2SuccessDamageRate = 0.1f;
		public bool m_useGroggyValue;
		public float m_maxGroggyValuePercent;
		public float m_groggyInitValue;
		public int m_extraGroggyPercentManValue;
		public int m_extraGroggyDownPercentManValue;
		public float m_canCancelKnockbackAfter = 0.7f;
		public float m_canCancelKnockdownEndAfter = 0.7f;
		public int m_killByCount;
		public KillByCountType m_killByCountType;
		public bool m_hasShield;
		public float m_shieldHpRate;
		public bool m_useColliderRadius = true;
		public bool m_isXAsis;
		public float m_radius = 0.5f;
		public float m_height = 2f;
		public float m_volume = 1f;
		public bool m_noShadow;
		public GameObject m_shadowDecalPrefab;
		public bool m_disableBloodEffect;
		public bool m_disableBloodEffectDead;
		public bool m_showDamageOnHitPosition;
		public bool m_mosterKillComplete;
		public bool m_isSpawnClimbing;
		public bool m_hasTurn;
		public bool m_showLockMark;
		public bool m_excludeGainExp;
		public float m_damageRateFromOtherPlayerWhenInvincible;
		public int m_explorationCreatureID;
		public Transform[] m_statuePositions;
		public WeaponBoneInfo m_weaponBoneInfo1 = new WeaponBoneInfo();
		public WeaponBoneInfo m_weaponBoneInfo2 = new WeaponBoneInfo();
		/// <summary>
		/// Returned by DealsWhenSpawn; RegisterStandAloneDeals can fire such an array outside any
		/// attack.
		/// </summary>
		public AttackTable.Deal[] m_dealsWhenSpawn = new AttackTable.Deal[0];
		public GroupActionScript m_groupActionScript;
		public ArchmageOrbScript m_archmageOrbScriptInstance;

		#endregion

		#region State

		private CreatureInfo m_creatureInfo;
		private CreatureStat m_stat = new CreatureStat();
		private Hp m_hp;
		private Hp m_shieldHp;
		private bool m_isDead;
		private bool m_isMyTeam;
		private bool m_isRiding;
		private bool m_invincible;
		private bool m_noBeHit;
		private bool m_excludeToBeTarget;
		private bool m_hostageRescued;
		private bool m_isShowWindowCreature;
		private bool m_hasToShowDisappearEffect;
		private bool m_addToRepository;
		private bool m_monsterWayWalkable;
		private bool m_onlyExplorationBattleZoneWalkable;
		private bool m_isUnderMyControl;
		/// <summary>
		/// -1 until Skill stores the index of the last skill it tried to launch.
		/// </summary>
		private int m_skillingIndex = -1;
		private int m_maxDamageValue = int.MaxValue;
		private int m_groggyValue;
		private int m_groggyMaxValue;
		private float m_originalHeight;
		private float m_characterLightHeight;
		/// <summary>
		/// Read by ParentNetID only while IsChild is true.
		/// </summary>
		private NetID m_parentNetID = NetID.Invalid;
		private CreatureShaderUtil.LightQuality m_limitLightQuality;
		private Vector3[] m_statueValidPositions;
		private List<CreatureScript> m_hitPossibleTargets = new List<CreatureScript>();
		private GameObject m_characterLight;
		private CreatureScript m_ridable;

		private CapsuleCollider m_collider;
		private NavMeshAgent m_navMeshAgent;
		private CreatureRidableScript m_ridableScript;
		private CreatureMarkScript m_markScript;
		private CreatureEventScript m_eventScript;
		private BuffEventScript m_buffEventScript;
		private BattleDialogScript m_battleDialogScript;
		private SelfDestroyScript m_selfDestoryScript;
		private GiveBirthScript m_giveBirthScript;
		private CreatureSkillScript m_skillScriptInstance;
		private MotionEffectScript m_motionEffectInstance;
		private MotionSoundScript m_motionSoundInstance;
		private EquipmentScript m_equipScript;
		private CreatureDecalScript m_decalScript;
		private CoopIndicator m_coopIndicator;

		private CreatureStateManager m_stateManager;
		private CreatureAnimationManager m_animationManager;
		private CreatureAI m_ai;
		private AttackSequencer m_attackSequencer;
		private BuffManager m_buffManager;
		private OptionBuffContainer m_optionBuffContainer;
		private IOptionManager m_optionManager;
		private IItemEffectManager m_itemEffectManager;
		private ItemOptionManager m_itemOptionManager;
		private LevelOptionManager m_levelOptionManager;
		private SkillGrownManager m_skillGrownManager;
		private SkillMasteryManager m_skillMasteryManager;
		private ICommandSkillManager m_commandSkillManager;
		private CooltimeManager m_cooltimeManager;
		private MonsterSkillCooltimeManager m_monsterSkillCooltimeManager;
		private KingdomStoneOptionManager m_kingdomStoneOptionManager;
		private TitleOptionManager m_titleOptiomManager;
		private RoyalRankOptionManager m_royalRankOptionManaer;
		private SealedBookOptionManager m_sealedBookOptionManager;
		private PetManager m_petManager;
		private CoreTargetingEffectManager m_coreTargetingEffectManager;
		private DefenceMonsterWalkingManager m_defenceMonsterWalkingManager;
		/// <summary>
		/// Both start as NullMaskCondition objects rather than null.
		/// </summary>
		private IMaskCondition m_hitMaskCondition = new NullMaskCondition();
		private IMaskCondition m_dealMaskCondition = new NullMaskCondition();
		private HitOrInvincibleIndicator m_hitOrInvincibleIndicator;
		private EffectAttacher m_effectAttacher;
		private CreatureHider m_hider;
		/// <summary>
		/// These lockers are readonly and built with the object, so they exist even before Awake
		/// runs.
		/// </summary>
		private readonly InvincibleLocker m_invincibleLocker = new InvincibleLocker();
		private readonly Locker m_alwaysAnimationLocker = new Locker();
		private readonly Locker m_absoluteInvincible = new Locker();
		private readonly Dictionary<WeaponBoneType, IWeaponTrailDrawer> m_weaponTrailDrawers = new Dictionary<WeaponBoneType, IWeaponTrailDrawer>();

		/// <summary>
		/// The object AutoGoTo is walking to, or NetID.Invalid; UpdateAutoGoTo clears it as soon as
		/// the creature leaves a move state.
		/// </summary>
		private NetID m_autoGoToTarget = NetID.Invalid;

		#endregion

		#region Lifetime

		private void Awake()
		{
			// Any of these components may be missing, and the later uses of the optional ones
			// check for null.
			m_collider = GetComponent<CapsuleCollider>();
			m_navMeshAgent = GetComponent<NavMeshAgent>();
			m_ridableScript = GetComponent<CreatureRidableScript>();
			if (m_ridableScript != null)
				m_ridableScript.SetOwner(this);
			m_markScript = GetComponent<CreatureMarkScript>();
			if (m_markScript != null)
				m_markScript.SetOwner(this);
			m_eventScript = GetComponent<CreatureEventScript>();
			m_buffEventScript = GetComponent<BuffEventScript>();
			m_battleDialogScript = GetComponent<BattleDialogScript>();
			m_selfDestoryScript = GetComponent<SelfDestroyScript>();
			m_equipScript = GetComponent<EquipmentScript>();
			// A skill script that was assigned before Awake is kept; the child search only fills
			// an empty slot.
			if (m_skillScriptInstance == null)
				m_skillScriptInstance = GetComponentInChildren<CreatureSkillScript>();
			m_giveBirthScript = GetComponentInChildren<GiveBirthScript>();
			if (m_giveBirthScript != null)
				m_giveBirthScript.SetOwner(this);

			// Built here rather than in field initializers, because they need this, gameObject and
			// transform. The state manager starts as a CreatureStateManager, and the
			// IsUnderMyControl setter may later replace it.
			m_animationManager = new CreatureAnimationManager(this);
			m_stateManager = new CreatureStateManager(this, null);
			m_attackSequencer = new AttackSequencer(this);
			m_buffManager = new BuffManager(this);
			m_optionBuffContainer = new OptionBuffContainer(this);
			m_hitOrInvincibleIndicator = new HitOrInvincibleIndicator(gameObject);
			// Takes m_creatureType as the inspector holds it when Awake runs.
			m_effectAttacher = new EffectAttacher(transform, m_creatureType);
			m_hider = new CreatureHider(this);
			// m_stat is the freshly constructed CreatureStat at this point, so hp starts from
			// whatever its m_maxHp holds then.
			m_hp = new Hp(m_stat.m_maxHp);
			HasHpBar = true;
			HasNameMark = true;
			// Starts active; Invalidate turns it off and Validate turns it back on.
			Activate = true;
			CalcHeightAndRadius();
			CreateTrailDrawer();
		}

		private void Update()
		{
			// All of the creature's timers use the engine's delta time.
			float deltaTime = Engine.Instance.DeltaTime;
			// Invincibility locks and the animation keep running while Activate is false.
			m_invincibleLocker.Update(deltaTime);
			m_animationManager.Update(deltaTime);
			// Only the AI, the states and the auto-walk stop while the creature is inactive; buffs
			// and cooltimes keep counting down.
			if (Activate)
			{
				// The AI runs only on the client that controls the creature and only while the
				// creature is alive.
				if (m_ai != null && IsUnderMyControl && !IsDead)
					m_ai.Update();
				m_stateManager.Update();
				// Runs after the state update, so it sees the state chosen in this frame.
				UpdateAutoGoTo();
			}
			m_buffManager.Update(deltaTime);
			if (m_cooltimeManager != null)
				m_cooltimeManager.Update(deltaTime);
			if (m_monsterSkillCooltimeManager != null)
				m_monsterSkillCooltimeManager.Update(deltaTime);
			// The indicator shows only when DisplayInvincible and IsInvincible are both true.
			m_hitOrInvincibleIndicator.Update(DisplayInvincible && IsInvincible);
		}

		private void OnDestroy()
		{
			if (m_buffManager != null)
				m_buffManager.Destroy();
			// Removes the creature only if it was added and DestroyNow has not already removed it.
			if (m_addToRepository && Engine.Instance != null && Engine.Instance.CreatureRepository != null)
				Engine.Instance.CreatureRepository.Remove(NetID);
		}

		/// <summary>Takes the creature out of the game and destroys its object.</summary>
		public void DestroyNow(bool immediately = false)
		{
			// The GiveBirth script gets its death notice before the object goes.
			if (m_giveBirthScript != null)
				m_giveBirthScript.OnDead();
			if (m_decalScript != null)
			{
				// The decal is returned through GameObjectPool, and the field is cleared so it
				// cannot be released twice.
				GameObjectPool.Destroy(m_decalScript.gameObject);
				m_decalScript = null;
			}
			if (m_addToRepository && Engine.Instance.CreatureRepository != null)
				Engine.Instance.CreatureRepository.Remove(NetID);
			// Clearing the flag makes the OnDestroy that follows skip a second Remove.
			m_addToRepository = false;
			// DestroyImmediate removes the object within this call; Destroy waits until the end of
			// the frame.
			if (immediately)
				DestroyImmediate(gameObject);
			else
				Destroy(gameObject);
		}

		/// <summary>A summoned creature leaves after the delay.</summary>
		public void Dismiss(float delay)
		{
			StartCoroutine(CoDismiss(delay));
		}

		private IEnumerator CoDismiss(float delay)
		{
			// Invalidate runs before any wait, so the creature stops acting and cannot be targeted
			// during the delay. With a delay of 0 or less, DestroyNow runs inside StartCoroutine
			// itself.
			Invalidate();
			if (delay > 0)
				yield return new WaitForSeconds(delay);
			DestroyNow();
		}

		/// <summary>Stops the creature taking part: no AI, no hits, not targetable.</summary>
		public void Invalidate()
		{
			// IsDead and hp are left alone; Validate reverses each of these three steps.
			Activate = false;
			ExcludeToBeTarget = true;
			PauseAI(true);
		}

		/// <summary>
		/// Brings a pooled creature back: alive, active, hp at the given share of max hp (in
		/// 1/10000), optionally standing.
		/// </summary>
		public void Validate(int hpRateMan, bool stand)
		{
			Activate = true;
			ExcludeToBeTarget = false;
			IsDead = false;
			IsDeepSleep = false;
			IsFalling = false;
			MarkDisabled = false;
			HideIndicator = false;
			// hpRateMan 5000 with a total max hp of 1200 gives 600. Unlike Revive, there is no
			// floor of 1, so a rate of 0 leaves 0 hp.
			m_hp = new Hp(CommonMath.ManPercentValue(m_stat.TotalMaxHp.Int, hpRateMan));
			PauseAI(false);
			if (stand)
				Stand();
		}

		#endregion

		#region Identity

		public CreatureInfo CreatureInfo
		{
			get { return m_creatureInfo; }
		}

		public CreatureType CreatureType
		{
			get { return m_creatureType; }
		}

		public int ClassID
		{
			// The CreatureInfo wins over the prefab's m_classID whenever one is set.
			get { return m_creatureInfo != null ? m_creatureInfo.ClassID : m_classID; }
		}

		public ClassID LevelTableID
		{
			get { return new ClassID(ClassID); }
		}

		public string Name { get; set; }
		public string NickName { get; set; }
		public string RealName { get; set; }
		public string UserName { get; set; }
		public UserID UserID { get; set; }
		public string GuildName { get; set; }
		public GuildEmblemMiniInfo GuildMarkInfo { get; set; }
		public int EquippedTitle { get; set; }
		public int RoyalRank { get; set; }
		public int ExplorationZoneID { get; set; }
		public bool IsMockup { get; set; }
		public bool IsMySelf { get; set; }
		public bool IsChild { get; set; }
		public KillChildrenOption WhenParentDie { get; set; }
		public bool Activate { get; set; }
		public int TargetPriority { get; set; }
		public int RespawnCount { get; set; }
		public int ReviveCount { get; set; }
		public HashSet<NetID> ElectricShockAttacker { get; set; }
		/// <summary>Finds a groggy enemy near the local player for the action button.</summary>
		public GroggyTargetFinder GroggyTargetFinder { get; private set; }

		public bool IsUnderMyControl
		{
			get { return m_isUnderMyControl; }
			set
			{
				m_isUnderMyControl = value;
				// Other players' characters follow the packets they send, which an
				// OtherPlayerStateManager plays back; everything else runs its own states.
				bool remotePlayer = !value && m_creatureInfo != null && m_creatureInfo.CreatureType == CreatureType.Player;
				// The manager is replaced only when the needed kind changes, so setting the same
				// value again keeps the current manager and its state. A swap starts a fresh
				// manager.
				if (remotePlayer != (m_stateManager is OtherPlayerStateManager))
					m_stateManager = remotePlayer ? new OtherPlayerStateManager(this) : new CreatureStateManager(this, null);
			}
		}

		public bool IsMyTeam
		{
			get { return m_isMyTeam; }
		}

		public NetID ParentNetID
		{
			// A child returns its parent's id and anything else returns its own, so a creature and
			// its children share one id here.
			get { return IsChild ? m_parentNetID : NetID; }
		}

		public bool IsShowWindowCreature
		{
			get { return m_isShowWindowCreature; }
		}

		public bool ExcludeGainExp
		{
			get { return m_excludeGainExp; }
		}

		public bool ShowLockMark
		{
			get { return m_showLockMark; }
		}

		/// <summary>Bosses show their hp in the HUD gauge instead of over their heads.</summary>
		public bool ShouldShowHpGauge
		{
			get { return CreatureTypeHelper.IsBoss(CreatureType); }
		}

		public bool HasTurn
		{
			get { return m_hasTurn; }
		}

		public bool HasHpBar { get; set; }
		public bool HasNameMark { get; set; }
		public bool MarkDisabled { get; set; }
		public bool HideIndicator { get; set; }
		public bool DisplayInvincible { get; set; }

		/// <summary>
		/// Enemies are creatures of the other team. In free-for-all every other player is an
		/// enemy; village NPCs and show-window creatures are nobody's enemy.
		/// </summary>
		public bool IsEnemy(CreatureScript creature)
		{
			// Null, or the creature itself, is never an enemy.
			if (Util.IsNull(creature) || ReferenceEquals(creature, this))
				return false;
			if (CreatureType == CreatureType.VillageNPC || creature.CreatureType == CreatureType.VillageNPC)
				return false;
			if (m_isShowWindowCreature || creature.m_isShowWindowCreature)
				return false;
			// Free-for-all only affects pairs of players; a player and a monster still go to the
			// team check below.
			if (Engine.Instance.CombatType == CombatType.FreeForAll
				&& CreatureType == CreatureType.Player && creature.CreatureType == CreatureType.Player)
				return true;
			// Otherwise enemies are creatures whose IsMyTeam differs, so two creatures that are
			// both off the local team count as allies.
			return IsMyTeam != creature.IsMyTeam;
		}

		public void SetMyGuildName(string guildName, string guildMark)
		{
			GuildName = guildName;
			if (m_markScript != null)
				m_markScript.SetGuildName(guildName, guildMark);
		}

		public void SetMyGuildMark(GuildEmblemMiniInfo markInfo)
		{
			GuildMarkInfo = markInfo;
			if (m_markScript != null)
				m_markScript.SetGuildMark(markInfo);
		}

		#endregion

		#region Transform

		public Vector3 Position
		{
			get { return transform.position; }
			set
			{
				// Warp keeps an enabled NavMeshAgent's own position in step with the move, so the
				// agent does not steer the object back.
				if (m_navMeshAgent != null && m_navMeshAgent.enabled)
					m_navMeshAgent.Warp(value);
				transform.position = value;
			}
		}

		public Vector3 RootPosition
		{
			get { return transform.position; }
		}

		public Vector3 StartPosition { get; set; }

		public float RotationY
		{
			get { return transform.eulerAngles.y; }
			// Sets yaw only; any pitch or roll is dropped.
			set { transform.rotation = Quaternion.Euler(0f, value, 0f); }
		}

		public float InputRotationY { get; set; }

		public Transform Transform
		{
			get { return transform; }
		}

		public float Height
		{
			get { return m_height; }
		}

		public float Radius
		{
			get { return m_radius; }
		}

		public float Volume
		{
			get { return m_volume; }
		}

		public Vector3 Center
		{
			// Half of Height above the feet: with the default height of 2, the center is 1 unit
			// up.
			get { return Position + Vector3.up * (Height * 0.5f); }
		}

		public Vector3 CameraTargetPosition
		{
			get { return Center; }
		}

		public Vector2 ToCenter { get; set; }

		public Transform GetBone(string boneName)
		{
			// An empty name or an unknown bone falls back to the root, so callers always get a
			// transform.
			if (string.IsNullOrEmpty(boneName))
				return transform;
			Transform bone = Util.FindTransform(transform, boneName);
			return bone != null ? bone : transform;
		}

		/// <summary>Moves the creature on the ground plane by the given offset.</summary>
		public void Push(Vector2 offset)
		{
			// The offset's x maps to world x and its y to world z; height is kept.
			Vector3 destination = Position + new Vector3(offset.x, 0f, offset.y);
			// Snaps to the nav mesh only when the creature is on it now; a creature already off
			// the mesh moves by the raw offset.
			Position = IsOnValidNavMesh() ? GetValidPosition(destination) : destination;
		}

		/// <summary>Puts the creature somewhere else at once, when its state allows it.</summary>
		public void Warp(Vector3 position)
		{
			// A state that does not allow warping is ended first by a forced Stand; with no
			// current state, the warp goes ahead directly.
			if (m_stateManager.CurrentState != null && !m_stateManager.CurrentState.CanWarp)
				m_stateManager.Stand(true);
			Position = GetValidPosition(position);
			// StartPosition moves along with Position.
			StartPosition = Position;
		}

		public Vector3 SampleWarpPosition(Vector3 direction)
		{
			return GetValidPosition(Position + direction);
		}

		public bool IsOnValidNavMesh()
		{
			NavMeshHit navMeshHit;
			// True when a nav mesh point on any area lies within 1 unit of the current position.
			return NavMesh.SamplePosition(Position, out navMeshHit, 1f, NavMesh.AllAreas);
		}

		/// <summary>The nearest nav mesh point within 5 units, or the position itself.</summary>
		public Vector3 GetValidPosition(Vector3 position)
		{
			NavMeshHit navMeshHit;
			// A position more than 5 units from any mesh comes back unchanged, so the result can
			// still lie off the mesh.
			if (NavMesh.SamplePosition(position, out navMeshHit, 5f, NavMesh.AllAreas))
				return navMeshHit.position;
			return position;
		}

		public void SetEnableNavMeshAgent(bool enable)
		{
			if (m_navMeshAgent != null)
				m_navMeshAgent.enabled = enable;
		}

		public void SetNavMeshAgentOffset(float offset)
		{
			if (m_navMeshAgent != null)
				m_navMeshAgent.baseOffset = offset;
		}

		public void EnableAvoidance(bool enable)
		{
			if (m_navMeshAgent != null)
				m_navMeshAgent.obstacleAvoidanceType = enable ? ObstacleAvoidanceType.HighQualityObstacleAvoidance : ObstacleAvoidanceType.NoObstacleAvoidance;
		}

		public void ChangeColliderDirection(ColliderDirection direction)
		{
			// The enum is cast straight to the collider's axis index (0 x, 1 y, 2 z), so its
			// values must match that order.
			if (m_collider != null)
				m_collider.direction = (int)direction;
		}

		/// <summary>Creatures that can drop off the map: anything under local control but the massive ones.</summary>
		public bool CanFall()
		{
			// Needs local control and a NavMeshAgent; massive creature types and an IgnoreFalling
			// buff rule a fall out.
			return IsUnderMyControl && m_navMeshAgent != null && !CreatureTypeHelper.IsMassive(CreatureType)
				&& !m_buffManager.IgnoreFalling;
		}

		public void Fall(NetID attackerNetID, Vector3 position, float rotationY)
		{
			m_stateManager.Fall(attackerNetID, position, rotationY);
		}

		public Vector3 PathDestination
		{
			get { return m_navMeshAgent != null ? m_navMeshAgent.destination : Position; }
		}

		public float PathMoveSpeed
		{
			// Agent speed is scaled by the MoveSpeed stat, so an agent speed of 4 with MoveSpeed
			// 1.5 gives 6. Without an agent, the stat is used alone.
			get { return m_navMeshAgent != null ? m_navMeshAgent.speed * Stat.MoveSpeed.Float : Stat.MoveSpeed.Float; }
		}

		/// <summary>Walks the player to a scene object until StopGoTo or arrival.</summary>
		public void AutoGoTo(NetID targetNetID, Vector3 position, bool force = false)
		{
			// A repeat request for the same target is ignored unless force is set, so repeated
			// calls do not restart the walk.
			if (!force && m_autoGoToTarget == targetNetID)
				return;
			m_autoGoToTarget = targetNetID;
			MoveToPosition(position);
		}

		public void StopGoTo(NetID targetNetID)
		{
			// A call naming any other target does nothing, so a stale id cannot stop a newer walk.
			if (m_autoGoToTarget != targetNetID)
				return;
			m_autoGoToTarget = NetID.Invalid;
			// Stands only from a move state, so an action begun in the meantime is not cut off.
			if (CreatureStateTypeHelper.IsMoveState(CurrentStateType))
				Stand();
		}

		private void UpdateAutoGoTo()
		{
			if (m_autoGoToTarget == NetID.Invalid)
				return;
			// Leaving the move state in any way, such as an attack or a hit, ends the walk, and a
			// later StopGoTo for that target then does nothing.
			if (!CreatureStateTypeHelper.IsMoveState(CurrentStateType))
				m_autoGoToTarget = NetID.Invalid;
		}

		public void RotateNeck(float longitude)
		{
			// The look-at takes the angle relative to the body: longitude 90 with RotationY 30
			// turns the head by 60.
			m_animationManager.SetLookAt(longitude - RotationY);
		}

		#endregion

		#region Hp

		public float HpRate
		{
			get
			{
				// A max of 0 or less returns 0 and so avoids dividing by zero; Clamp01 keeps hp
				// above max from reading over 1. Hp 750 of 1000 reads 0.75.
				int max = Stat.TotalMaxHp.Int;
				return max <= 0 ? 0f : Mathf.Clamp01(Hp.RawValue / (float)max);
			}
		}

		public CreatureStat Stat
		{
			get { return m_stat; }
		}

		public int MaxGroggyValue
		{
			get { return m_groggyMaxValue; }
		}

		public void FillHpToMax()
		{
			Hp = new Hp(Stat.TotalMaxHp.Int);
		}

		/// <summary>
		/// Takes damage off hp, never below MinHp, or below 1 while an immortal buff holds.
		/// </summary>
		public void SetHpWithDamage(int damage, CreatureScript attacker)
		{
			// MinHp is the floor, and an immortal buff raises it to at least 1: hp 50 with damage
			// 80 under immortality ends at 1.
			int minHp = Math.Max(MinHp, m_buffManager.IsImmortal ? 1 : 0);
			int hp = Math.Max(minHp, Hp.RawValue - damage);
			// Taking the smaller of this and the current hp stops negative damage, or a floor
			// above the current hp, from raising hp.
			Hp = new Hp(Math.Min(hp, Hp.RawValue));
		}

		/// <summary>
		/// The shield takes the damage first; what it cannot hold goes to hp. True when the shield
		/// took any of it.
		/// </summary>
		public bool SetShieldHpWithDamage(int damage, CreatureScript attacker)
		{
			// With a shield of 30, damage 50 sends the 20 that overflows on to hp, while damage 10
			// leaves the shield at 20 and hp untouched.
			int shield = m_shieldHp.RawValue;
			if (shield <= 0)
			{
				SetHpWithDamage(damage, attacker);
				return false;
			}
			m_shieldHp = new Hp(shield - damage);
			if (damage > shield)
				SetHpWithDamage(damage - shield, attacker);
			return true;
		}

		public void CureHpAndSendPacket(int hp, bool showMark)
		{
			// Zero or negative amounts are ignored, and a dead creature cannot be healed back to
			// life this way.
			if (hp <= 0 || IsDead)
				return;
			Hp = new Hp(Hp.RawValue + hp);
			if (showMark && m_markScript != null)
				m_markScript.ShowIncHpMark(hp);
			// The packet carries the new total hp, not the amount cured.
			SendPacket(new ChangeHpWithBuffPacket { NetID = NetID, Value = Hp.RawValue });
		}

		/// <summary>Cures a share of max hp given in 1/10000.</summary>
		public void CureHpPerTTAndSendPacket(int manRate, bool showMark)
		{
			// manRate 1000 with a total max hp of 2000 cures 200.
			CureHpAndSendPacket(CommonMath.ManPercentValue(Stat.TotalMaxHp.Int, manRate), showMark);
		}

		/// <summary>
		/// Takes the Groggy2 success damage, a share of max hp, and credits it to the attackers
		/// in proportion to the hits they registered.
		/// </summary>
		public void SetGroggy2SuccessHp(Dictionary<NetID, Tuple<CreatureScript, int>> attackers)
		{
			// Max hp 10000 with rate 0.1 gives 1000 damage; attackers with 3 hits and 1 hit are
			// credited 750 and 250.
			int damage = (int)(Stat.TotalMaxHp.Int * m_groggy2SuccessDamageRate);
			int totalHits = 0;
			foreach (var pair in attackers.Values)
				totalHits += pair.Value2;
			// With no registered hits nobody is credited, but the damage is still taken.
			if (totalHits > 0)
			{
				foreach (var pair in attackers.Values)
				{
					if (!Util.IsNull(pair.Value1))
						pair.Value1.AccDamageToMonsters += damage * pair.Value2 / totalHits;
				}
			}
			// No attacker is passed on, and the MinHp and immortal floors in SetHpWithDamage still
			// apply.
			SetHpWithDamage(damage, null);
			SendPacket(new ChangeHpWithBuffPacket { NetID = NetID, Value = Hp.RawValue });
		}

		#endregion

		#region Groggy

		public GroggyInfo GroggyInfo
		{
			get { return m_groggyInfo; }
		}

		public GroggyType GroggyType { get; set; }
		public bool WasGroggyRidableState { get; set; }

		public float GroggyTime
		{
			get { return m_groggyTime; }
		}

		public float GroggyDownGroundTime
		{
			get { return m_groggyDownGroundTime; }
		}

		public float GroggySkillSuccessDelay
		{
			get { return m_groggySkillSuccessDelay; }
		}

		public float GroggySkillFailDelay
		{
			get { return m_groggySkillFailDelay; }
		}

		public int Groggy2RegistCount
		{
			get { return m_groggy2RegistCount; }
		}

		/// <summary>The groggy check of a hit that adds no groggy chance of its own.</summary>
		public GroggyType CheckGroggyOccur(CreatureScript attacker, AttackTable.AttackPriority attackPriority, GroggyType groggyType)
		{
			return CheckGroggyOccur(attacker, attackPriority, groggyType, 0);
		}

		public void InitGroggyValue()
		{
			// Truncated: a max of 75 with an init value of 0.5 gives 37.
			m_groggyValue = (int)(m_groggyMaxValue * m_groggyInitValue);
		}

		public float CanCancelKnockbackAfter
		{
			get { return m_canCancelKnockbackAfter; }
		}

		public float CanCancelKnockdownEndAfter
		{
			get { return m_canCancelKnockdownEndAfter; }
		}

		/// <summary>An attacker waiting on a Groggy2 target failed to fill it.</summary>
		public void GroggySkillFail()
		{
			// Ends both the sequencer's wait and the state; NotifyWaitOver ends only the wait.
			m_attackSequencer.WaitOver();
			m_stateManager.GroggySkillFail();
		}

		/// <summary>An attacker waiting on a Groggy2 target may act again.</summary>
		public void NotifyWaitOver()
		{
			m_attackSequencer.WaitOver();
		}

		public void DetachWaitOver()
		{
			m_attackSequencer.WaitOver();
		}

		public void NotifyIamAttackingWaiting(CreatureScript attacker)
		{
			// Passed on only while the creature is in Groggy2State; in any other state the notice
			// is dropped.
			var groggy2 = m_stateManager.CurrentState as Groggy2State;
			if (groggy2 != null)
				groggy2.NotifyIamAttackingWaiting(attacker);
		}

		public void NotifyIamAttackingMore(CreatureScript attacker)
		{
			var groggy2 = m_stateManager.CurrentState as Groggy2State;
			if (groggy2 != null)
				groggy2.NotifyIamAttackingMore(attacker);
		}

		#endregion

		#region Damage and defence

		public Locker AbsoluteInvincible
		{
			get { return m_absoluteInvincible; }
		}

		public bool IsInvincible
		{
			get { return m_invincible || m_invincibleLocker.IsInvincible || m_buffManager.IsInvincible; }
		}

		public Handle LockInvincible(float maintainTime, bool damageLock = true)
		{
			// Keep the returned handle to end the lock early with UnlockInvincible; Update ticks
			// the locker every frame.
			return m_invincibleLocker.Add(maintainTime, damageLock);
		}

		public void UnlockInvincible(Handle handle)
		{
			m_invincibleLocker.Remove(handle);
		}

		public float DamageRateFromOtherPlayerWhenInvincible
		{
			get { return m_damageRateFromOtherPlayerWhenInvincible; }
		}

		public bool CanBeDamaged()
		{
			// Reads the locker's IsDamageLocked rather than IsInvincible and ignores buff
			// invincibility. The absolute locker affects only this check and never IsInvincible.
			// An inactive creature can never be damaged.
			return Activate && !m_invincible && !m_invincibleLocker.IsDamageLocked && !m_absoluteInvincible.IsLocked;
		}

		public bool CanDamage()
		{
			return Activate && !IsDead;
		}

		public bool IsGuarding
		{
			get { return CurrentStateType == CreatureStateType.Guard; }
		}

		public bool IsCounterAttackPossible()
		{
			// Needs the Guard state and a counter attack on the skill script, and
			// DisableCounterAttack can veto it.
			return IsGuarding && !DisableCounterAttack && m_skillScriptInstance != null && m_skillScriptInstance.m_counterAttack != null;
		}

		/// <summary>
		/// A guarding creature takes the hit on its guard; when it can, it answers with a counter
		/// attack, which it reports by returning true.
		/// </summary>
		public bool Blocking(CreatureScript attacker, float degree, bool disableCounterAttack)
		{
			// The caller's flag and the creature's own DisableCounterAttack must both be off for a
			// counter.
			if (!disableCounterAttack && IsCounterAttackPossible())
			{
				m_stateManager.GuardCounter(attacker, degree);
				return true;
			}
			// A plain block plays guard_block and, from the controlling client, sends the block's
			// position and angle.
			m_animationManager.PlayAnimation("guard_block", true, 0f, true, 0f, true);
			SendPacket(new BlockingPacket { NetID = NetID, Position = Position, RotationY = degree });
			return false;
		}

		/// <summary>The attacker's blow bounced off a guard.</summary>
		public void Blocked(float degree)
		{
			m_stateManager.Blocked(degree);
		}

		/// <summary>Starts the counter attack skill against the attacker; false while that cannot start.</summary>
		public bool CounterAttack(CreatureScript attacker)
		{
			if (m_skillScriptInstance == null || m_skillScriptInstance.m_counterAttack == null)
				return false;
			// Turns to face the attacker first when there is one, then launches with skill index
			// -1 on the Guard button.
			if (!Util.IsNull(attacker))
				RotationY = CommonMath.GetRotationY(this, attacker);
			return m_attackSequencer.Launch(m_skillScriptInstance.m_counterAttack, -1, CombatButtonType.Guard, attacker, AttackType.Counter);
		}

		public void OnHitSuccess(AttackTable.AttackPriority attackPriority, bool isGroggyAttack, bool deadNow)
		{
			if (m_ridableScript != null && IsRiderOn)
				m_ridableScript.OnHitSucess();
			// Flat and percent gains add up, so 5 flat plus a percent part worth 20 cures 25 per
			// hit. A total of 0 sends nothing.
			int cure = Stat.IncHpPerHit.Int + Stat.IncHpPerHitPercent.RateInt(Stat.TotalMaxHp.Int);
			if (cure > 0)
				CureHpAndSendPacket(cure, false);
		}

		public int KillCount { get; private set; }

		public void OnKill(bool isGroggyAttack)
		{
			KillCount++;
		}

		public void CallSpecificAttackEvent(CreatureScript target)
		{
			// Creatures without a CreatureEventScript skip these events.
			if (m_eventScript != null)
				m_eventScript.OnAttack(this, target);
		}

		public void CallSpecificAttackEventHitOnce()
		{
			if (m_eventScript != null)
				m_eventScript.OnAttackHitOnce(this);
		}

		public void CallSpecificDefeatEvent(CreatureScript attacker)
		{
			if (m_eventScript != null)
				m_eventScript.OnDefeat(this, attacker);
		}

		public BuffManager BuffManager
		{
			get { return m_buffManager; }
		}

		public OptionBuffContainer OptionBuffContainer
		{
			get { return m_optionBuffContainer; }
		}

		public BuffAttribute GetSealAttribute()
		{
			return m_buffManager.SealAttribute;
		}

		public bool IsDeepSleep { get; set; }

		/// <summary>A hit result with no attacker, as from the scene (a part breaking off).</summary>
		public void OnDealResult(float rotationY, DefeatType defeatType, GroggyType groggyType)
		{
			OnDealResult(rotationY, defeatType, groggyType, false, null);
		}

		#endregion

		#region States

		public CreatureStateType CurrentStateType
		{
			get { return m_stateManager.CurrentStateType; }
		}

		public bool IsNormalAttacking { get; set; }
		public bool IsSkilling { get; set; }

		public AttackType CurrentAttackType
		{
			get { return m_attackSequencer.CurrentAttackType; }
		}

		public CombatButtonType CurrentCombatButton
		{
			get { return m_attackSequencer.CurrentCombatButton; }
		}

		public int CurrentSkillIndex
		{
			get { return m_attackSequencer.CurrentSkillIndex; }
		}

		public int CurrentHitIndex
		{
			get { return m_attackSequencer.CurrentHitIndex; }
		}

		public bool IsDoingStateProgram()
		{
			return m_stateManager.IsDoingStateProgram;
		}

		public void ForceNextState(bool ignorePriority)
		{
			m_stateManager.ForceNextState(ignorePriority);
		}

		public void Stand()
		{
			m_stateManager.Stand(false);
		}

		public void MoveToPosition(Vector3 destination)
		{
			m_stateManager.MoveToPosition(destination);
		}

		public void MoveDirection(float rotationY)
		{
			m_stateManager.MoveDirection(rotationY);
		}

		public void Spawn(Vector3 position, float rotationY, AttackTable.Deal[] deals, Action onSpawnEnd = null, bool playAnimation = true, bool sendPacket = true)
		{
			// Position and StartPosition are set, snapped to the mesh, before the state manager
			// begins the spawn.
			Position = GetValidPosition(position);
			RotationY = rotationY;
			StartPosition = Position;
			m_stateManager.Spawn(deals, onSpawnEnd, playAnimation, sendPacket);
		}

		public AttackTable.Deal[] DealsWhenSpawn
		{
			get { return m_dealsWhenSpawn; }
		}

		public void Acting(string animationName, bool loop, float maintainTime = 0f, string nextAnimationName = null,
			int skillIndex = 0, bool rotateToTarget = false, int priority = 0, bool lookAtCamera = false,
			Turn markVisible = Turn.NotChange, Turn shadowVisible = Turn.NotChange,
			bool invincible = false, bool noBeHit = false, bool excludeToBeTarget = false, bool pauseAI = false,
			bool hideWeapon = false, bool lockUserControl = false, bool sendPacket = false, bool stopMove = false,
			bool enableNavMesh = false, bool keepLastFrame = false, Action onActingEnd = null)
		{
			// Mark and shadow visibility change at once, before the state starts; NotChange leaves
			// each as it is.
			if (markVisible != Turn.NotChange)
				MarkDisabled = markVisible == Turn.TurnOff;
			if (shadowVisible != Turn.NotChange)
				HideDecal(shadowVisible == Turn.TurnOff);
			// When a next animation is given, it follows the first in the array passed to the
			// state manager.
			var names = nextAnimationName == null ? new[] { animationName } : new[] { animationName, nextAnimationName };
			m_stateManager.Acting(names, loop, maintainTime, priority, invincible, lockUserControl, sendPacket, onActingEnd);
		}

		/// <summary>Plays the animations one after another; the last one loops.</summary>
		public void Acting(string[] animationNames)
		{
			m_stateManager.Acting(animationNames, true, 0f, 0, false, false, false, null);
		}

		public void Victory(bool playSound, float actionSpeedFactor)
		{
			m_stateManager.Victory(playSound, actionSpeedFactor);
		}

		public void Lose()
		{
			m_stateManager.Lose();
		}

		/// <summary>Comes back to life at the position with the given share of max hp in 1/10000.</summary>
		public void Revive(Vector3 position, float rotationY, int recoveryMan)
		{
			ReviveCount++;
			IsDead = false;
			IsDeepSleep = false;
			IsFalling = false;
			MarkDisabled = false;
			HideIndicator = false;
			Position = GetValidPosition(position);
			RotationY = rotationY;
			// At least 1 hp even with recoveryMan 0; 3000 with a max of 1000 gives 300.
			m_hp = new Hp(Math.Max(1, CommonMath.ManPercentValue(Stat.TotalMaxHp.Int, recoveryMan)));
			if (m_navMeshAgent != null)
				m_navMeshAgent.enabled = true;
			m_stateManager.Revive();
			// The packet sends the snapped position, not the one passed in.
			SendPacket(new RevivePacket { NetID = NetID, Position = Position, RotationY = RotationY });
		}

		/// <summary>Caught and held where the holder is, until ReleaseStick.</summary>
		public void Stick(Transform holder)
		{
			m_stateManager.Stick(holder);
		}

		/// <summary>Let go by a stick deal, falling by the given defeat.</summary>
		public void ReleaseStick(float rotationY, DefeatType defeatType, CreatureScript attacker, float knockdownDistance)
		{
			m_stateManager.ReleaseStick();
			// DefeatType.None only lets go; any other defeat goes through a full deal result that
			// uses the knockdown distance.
			if (defeatType != DefeatType.None)
				OnDealResult(rotationY, defeatType, GroggyType.None, false, attacker, 0f, 0f, false, 0f, false, false, knockdownDistance);
		}

		public void OnKnockdownStart()
		{
			// The AI waits out the knockdown; OnKnockdownEnd resumes it.
			PauseAI(true);
		}

		public void OnKnockdownEnd()
		{
			PauseAI(false);
		}

		public bool IsKnockdownCommandSkillEnabled
		{
			get { return m_skillScriptInstance != null && m_skillScriptInstance.m_useKnockdownCommandSkill; }
		}

		public void SetEnableCommandSkill(CommandSkillType commandSkillType)
		{
			if (m_skillScriptInstance == null)
				return;
			// The skill comes from the knockdown condition on the skill script and is enabled for
			// that condition's m_buttonEnableTime.
			AttackTable.CommandSkillCondition condition = m_skillScriptInstance.m_knockdownCommandSkill;
			if (condition != null)
				m_commandSkillManager.SetEnable(condition.CommandSkillID, condition.m_buttonEnableTime);
		}

		public ICommandSkillManager CommandSkillManager
		{
			get { return m_commandSkillManager; }
		}

		#endregion

		#region Attacks

		/// <summary>Asks the state manager to start an attack; false when a stronger state holds.</summary>
		public bool StartAttackState(AttackState attackState)
		{
			return m_stateManager.Attack(attackState);
		}

		public CooltimeManager CooltimeManager
		{
			get { return m_cooltimeManager; }
		}

		public AttackTable.Attack GetSkill(int skillIndex)
		{
			// Returns null for a missing skill script, a missing skill array or an index outside
			// it, so callers test for null.
			if (m_skillScriptInstance == null || m_skillScriptInstance.m_skills == null
				|| skillIndex < 0 || skillIndex >= m_skillScriptInstance.m_skills.Length)
				return null;
			return m_skillScriptInstance.m_skills[skillIndex];
		}

		/// <summary>The normal attack, or the next hit of its combo while one is playing.</summary>
		public bool NormalAttack(ITarget target = null)
		{
			if (m_skillScriptInstance == null || m_skillScriptInstance.m_normalAttack == null)
				return false;
			// -1 marks that no skill index applies.
			return m_attackSequencer.Launch(m_skillScriptInstance.m_normalAttack, -1, CombatButtonType.NormalAttack, target, AttackType.Normal);
		}

		/// <summary>Starts a skill unless it is cooling down.</summary>
		public bool Skill(int skillIndex, CombatButtonType buttonType, int hitIndex = -1, ITarget target = null)
		{
			AttackTable.Attack skill = GetSkill(skillIndex);
			if (skill == null)
				return false;
			// The button's cooltime and the per-skill monster cooltime can each refuse the launch.
			if (m_cooltimeManager != null && m_cooltimeManager.IsCooling(buttonType))
				return false;
			if (m_monsterSkillCooltimeManager != null && m_monsterSkillCooltimeManager.IsCooling(skillIndex))
				return false;
			// Stored before the launch, so it keeps this index even when the launch fails.
			m_skillingIndex = skillIndex;
			bool launched = m_attackSequencer.Launch(skill, skillIndex, buttonType, target, AttackType.Skill);
			// Cooling starts only after a successful launch and only for the button; the monster
			// cooltime is not started here.
			if (launched && m_cooltimeManager != null)
				m_cooltimeManager.StartCooling(buttonType);
			return launched;
		}

		public void SetContinueSkill(int skillIndex)
		{
			// Always uses the Skill1 button, so that button's cooltime applies.
			Skill(skillIndex, CombatButtonType.Skill1);
		}

		public void ReleaseContinueSkill()
		{
			m_attackSequencer.WaitOver();
		}

		public void UseStrikerSkill(int skillIndex)
		{
			// Goes through Skill with the TagStrike button, so that button's cooltime applies.
			Skill(skillIndex, CombatButtonType.TagStrike);
		}

		/// <summary>A boss that failed to be held by Groggy2 answers with its last skill.</summary>
		public void UseRageSkill()
		{
			if (m_skillScriptInstance == null || m_skillScriptInstance.m_skills == null || m_skillScriptInstance.m_skills.Length == 0)
				return;
			// The last entry is the rage skill, so with 4 skills it is index 3. This path skips
			// both cooltime checks and leaves m_skillingIndex unchanged.
			int rage = m_skillScriptInstance.m_skills.Length - 1;
			m_attackSequencer.Launch(m_skillScriptInstance.m_skills[rage], rage, CombatButtonType.Skill2, null, AttackType.Skill);
		}

		/// <summary>Spawns deals that belong to no attack (self destruction, spawn deals).</summary>
		public void RegisterStandAloneDeals(AttackTable.Deal[] deals)
		{
			if (deals == null)
				return;
			// One empty Hit is shared by every deal, and each deal is fired at skill priority with
			// the same fixed arguments.
			var hit = new AttackTable.Hit();
			foreach (AttackTable.Deal deal in deals)
				m_attackSequencer.FireDeal(deal, hit, AttackTable.AttackPriority.Skill, 100f, null, false);
		}

		public void PauseAnimation(float time)
		{
			m_animationManager.Pause(time);
		}

		public void StopRootMotion(float time)
		{
			m_animationManager.StopRootMotion(time);
		}

		public float AudioVolumeForCreature
		{
			// Other creatures' sounds play at 70% of the effect volume: 0.8 becomes 0.56.
			get { return IsMySelf ? Options.SfxVolume : Options.SfxVolume * 0.7f; }
		}

		public GameObject GetWeaponHitEffect()
		{
			return m_equipScript != null ? m_equipScript.WeaponHitEffect : null;
		}

		#endregion

		#region AI

		/// <summary>The AI that fits the creature's type.</summary>
		public void InitAI()
		{
			// Player and Dummy both leave no AI, and then every non-player gets a CreatureAI. Only
			// Statue and GoldenToad use the position.
			InitAI(CreatureType == CreatureType.Player ? SystemAIType.Player : SystemAIType.Dummy, Position, 0);
			if (CreatureType != CreatureType.Player)
				m_ai = new CreatureAI(this);
		}

		public void InitAI(SystemAIType aiType, Vector3 position, int aiSetID)
		{
			switch (aiType)
			{
				// These three types run without AI, so Update has nothing to tick for them; every
				// other type gets a CreatureAI.
				case SystemAIType.Dummy:
				case SystemAIType.Player:
				case SystemAIType.Statue:
					m_ai = null;
					break;
				default:
					m_ai = new CreatureAI(this);
					break;
			}
			// A zero position means the creature's current position is used as the start.
			if (aiType == SystemAIType.Statue || aiType == SystemAIType.GoldenToad)
				StartPosition = position == Vector3.zero ? Position : position;
		}

		public void PauseAI(bool pause)
		{
			// Does nothing for creatures without AI.
			if (m_ai != null)
				m_ai.Paused = pause;
		}

		#endregion

		#region Animation

		public float AnimationSpeed
		{
			get { return m_animationManager.Speed; }
			set { m_animationManager.Speed = value; }
		}

		public bool IsAnimationOver
		{
			get { return m_animationManager.IsAnimationOver; }
		}

		public bool StateCancelable
		{
			get { return m_animationManager.IsCancelable; }
		}

		public float CurrentAnimationLength
		{
			get { return m_animationManager.CurrentLength; }
		}

		public float CurrentUnscaledAnimationLength
		{
			get { return m_animationManager.CurrentUnscaledLength; }
		}

		public void PlayAnimation(string animationName, bool restart = true, float cancelableAfter = 0f, bool crossFade = true, float normalizedTime = 0f, bool sendToMotion = true)
		{
			m_animationManager.PlayAnimation(animationName, restart, cancelableAfter, crossFade, normalizedTime, sendToMotion);
		}

		/// <summary>An emote a party member sent in the waiting room: its animation bears the emote's name.</summary>
		public void Activicon(ActiviconState state)
		{
			// The enum member's name is the animation name, so renaming an ActiviconState member
			// breaks its animation.
			PlayAnimation(state.ToString());
		}

		public void CrossFadeOffOnce()
		{
			m_animationManager.CrossFadeOffOnce();
		}

		/// <summary>Animates off screen for the first second, so a new creature settles into its pose.</summary>
		private void CreatePostponeAlwaysAnimation()
		{
			Handle handle = LockAlwaysAnimation();
			// The unlock is scheduled right away with a 1 second delay, so no later call is
			// needed.
			UnLockAlwaysAnimation(handle, 1f);
		}

		private void CreateMotionEffectInstance(MotionEffectScript motionEffectPrefab)
		{
			// An older instance is destroyed first, so the creature holds at most one.
			if (m_motionEffectInstance != null)
				Destroy(m_motionEffectInstance.gameObject);
			m_motionEffectInstance = Instantiate(motionEffectPrefab);
			// Parented at zero offset and rotation so the effects follow the creature.
			m_motionEffectInstance.transform.parent = transform;
			m_motionEffectInstance.transform.localPosition = Vector3.zero;
			m_motionEffectInstance.transform.localRotation = Quaternion.identity;
			m_motionEffectInstance.SetOwner(this);
		}

		private void CreateMotionSoundInstance(MotionSoundScript motionSoundPrefab)
		{
			if (m_motionSoundInstance != null)
				Destroy(m_motionSoundInstance.gameObject);
			m_motionSoundInstance = Instantiate(motionSoundPrefab);
			m_motionSoundInstance.transform.parent = transform;
			m_motionSoundInstance.transform.localPosition = Vector3.zero;
			m_motionSoundInstance.SetOwner(this);
		}

		private void CreateEternalEffect()
		{
			// The flag picks the extra set of eternal effects; both methods do nothing without a
			// motion effect instance.
			if (m_motionEffectInstance != null)
				m_motionEffectInstance.CreateEternalEffect(false);
		}

		private void CreateExtraEternalEffect()
		{
			if (m_motionEffectInstance != null)
				m_motionEffectInstance.CreateEternalEffect(true);
		}

		private void KillEternalEffectForMonster()
		{
			// Only monster types lose their eternal effects here.
			if (m_motionEffectInstance != null && CreatureTypeHelper.IsMonsterType(CreatureType))
				m_motionEffectInstance.KillEternalEffect();
		}

		private void ResetDust()
		{
			if (m_motionEffectInstance != null)
				m_motionEffectInstance.ResetDust();
		}

		private void PlayDieCameraAnimation()
		{
			// A boss going down slows the fight briefly for everyone watching.
			if (CreatureTypeHelper.IsBoss(CreatureType) && Engine.Instance.Camera != null)
				Engine.Instance.Camera.Slow(0f, 0.2f, 1f, 0.5f);
		}

		public Handle SetCameraAnimation(AnimationClip clip, float fadeInTime, float fadeOutTime)
		{
			// Returns null without a camera, so callers must check the handle.
			if (Engine.Instance.Camera == null)
				return null;
			return Engine.Instance.Camera.SetCameraAnimation(this, string.Empty, clip, 0f, fadeInTime, fadeOutTime, CameraAnimationPriority.Skill);
		}

		#endregion

		#region Visibility and effects

		public bool IsHide(CreatureHide checkState)
		{
			return m_hider.IsHide(checkState);
		}

		public void Hide(CreatureHide hideState, CreatureHidePriority priority = CreatureHidePriority.Neutral)
		{
			m_hider.Hide(hideState, priority);
		}

		public IEffectHandle AttachEffect(EffectAttachInfo attachInfo)
		{
			return m_effectAttacher.AttachEffect(attachInfo);
		}

		public void CreateCoopIndicator()
		{
			// Created once and then kept.
			if (m_coopIndicator == null)
				m_coopIndicator = new CoopIndicator(this);
		}

		public void CreateSpeechBubble(string speech, float delayTime, bool lookAtPlayer = false, bool overridePrevious = false)
		{
			if (m_markScript == null)
				return;
			// Turns toward the local player only when asked to and when this creature is not that
			// player.
			if (lookAtPlayer && !Util.IsNull(Engine.Instance.Player) && !ReferenceEquals(Engine.Instance.Player, this))
				RotationY = CommonMath.GetRotationY(this, Engine.Instance.Player);
			m_markScript.CreateSpeechBubble(speech, delayTime, overridePrevious);
		}

		#endregion

		#region Equipment

		public void EquipItems(InventoryItem[] items, LoadPolicy loadPolicy, bool noPet)
		{
			// This overload hides no slot and passes noPet on.
			EquipItems(items, loadPolicy, false, false, false, false, false, false, noPet);
		}

		public void EquipItems(InventoryItem[] items, LoadPolicy loadPolicy, bool invisibleHelmet, bool invisibleCloak,
			bool invisibleCostumeWeapon, bool invisibleCostumeArmor, bool invisibleCostumeUnderwear, bool invisiblePet, bool noPet = false)
		{
			if (m_equipScript == null || items == null)
				return;
			foreach (InventoryItem item in items)
			{
				if (item == null)
					continue;
				// Pets are skipped when suppressed or hidden, and the pet manager is then not
				// refreshed either.
				if (item.EquipIndex == EquipIndex.Pet && (noPet || invisiblePet))
					continue;
				// Only the helmet, cloak and three look costume slots can be hidden; other slots
				// always show.
				bool invisible = (item.EquipIndex == EquipIndex.Helmet && invisibleHelmet)
					|| (item.EquipIndex == EquipIndex.Cloak && invisibleCloak)
					|| (item.EquipIndex == EquipIndex.LookCostumeWeapon && invisibleCostumeWeapon)
					|| (item.EquipIndex == EquipIndex.LookCostumeArmor && invisibleCostumeArmor)
					|| (item.EquipIndex == EquipIndex.LookCostumeUnderwear && invisibleCostumeUnderwear);
				m_equipScript.Equip(item, invisible);
			}
			// Assets reload once, after every item is equipped, rather than once per item.
			m_equipScript.ReloadPartsAssets(loadPolicy);
			if (!noPet && !invisiblePet && m_petManager != null)
				m_petManager.Refresh(items);
		}

		public void EquipItem(InventoryItem item, LoadPolicy loadPolicy, bool invisible, bool reload)
		{
			if (m_equipScript == null || item == null)
				return;
			m_equipScript.Equip(item, invisible);
			// With reload false, a caller can equip several items and reload once at the end.
			if (reload)
				m_equipScript.ReloadPartsAssets(loadPolicy);
		}

		public void InvisibleEquip(InventoryItem item, bool invisible, bool reload)
		{
			if (m_equipScript == null || item == null)
				return;
			m_equipScript.SetInvisible(item.EquipIndex, invisible);
			if (reload)
				m_equipScript.ReloadPartsAssets(LoadPolicy.AsyncAsset);
		}

		public void UnEquipItem(EquipIndex index)
		{
			if (m_equipScript == null)
				return;
			m_equipScript.UnEquip(index);
			// Reloads asynchronously after each unequip; UnEquipAllItems below does no reload.
			m_equipScript.ReloadPartsAssets(LoadPolicy.AsyncAsset);
		}

		public void UnEquipAllItems()
		{
			if (m_equipScript != null)
				m_equipScript.UnEquipAll();
		}

		/// <summary>Whether the weapon is held in hand or put away; nothing here shows the difference.</summary>
		public void GrabWeapon(bool grab)
		{
		}

		public KingdomStoneOptionManager KingdomStoneOptionManager
		{
			get { return m_kingdomStoneOptionManager; }
		}

		public TitleOptionManager TitleOptionManager
		{
			get { return m_titleOptiomManager; }
		}

		public RoyalRankOptionManager RoyalRankOptionManager
		{
			get { return m_royalRankOptionManaer; }
		}

		#endregion

		#region Network

		/// <summary>Sends a creature packet, only from the client that drives this creature.</summary>
		public void SendPacket(IPacket packet)
		{
			// Show-window creatures never send, even when locally controlled.
			if (!IsUnderMyControl || m_isShowWindowCreature)
				return;
			Engine.Instance.SendCreaturePacket(packet);
		}

		#endregion
	}
}
