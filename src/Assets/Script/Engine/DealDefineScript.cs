/*
 * Turns a prefab into a live attack "deal": inspector fields configure it, and Initialize binds it
 * to an attacker and attack tables and builds the matching IDeal behaviour object that the Unity
 * Update, LateUpdate and FixedUpdate messages then drive. Trigger contacts pass through
 * GetHitTarget's filters into ProcessHit. ProcessHit resolves each hit into damage on the locally
 * controlled target (ProcessTargetDealDamage), feedback for the attacker
 * (ProcessAttackerDealDamage, which also sends a packet), hit effects and camera shake. Per-deal
 * state such as the current on-hit result, damage and kill counters and the pause flag lives in
 * fields that Initialize resets, so Initialize must run before the first frame update. Destroy,
 * sub and multi deals are spawned from the pool at this deal's transform and initialised with this
 * deal's attacker, tables and a scaled damage percent.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine;
using Assets.Script.Engine.Deals;
using Assets.Script.Engine.Effect;
using Assets.Script.Engine.Option;
using Assets.Script.Logic;
using ServerLibrary.Packets;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Script.Engine
{
	public class DealDefineScript : MonoBehaviour
	{
		#region Variables Definitions

		/// <summary>
		/// Chooses which IDeal class CreateDeal builds. It also switches several behaviours in this
		/// class: Donut hit areas, Explosion batching, DamageZone guard handling and which types
		/// skip the attacker-side camera quake.
		/// </summary>
		public DealType m_dealType;
		/// <summary>
		/// Read by GetHitTarget. ToEnemy keeps only creatures the attacker treats as enemies, ToAll
		/// keeps every creature, and ToAllExceptMe drops only the creature whose NetID equals the
		/// attacker's.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public AffectType m_affcetType;
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public RangeType m_rangeType;
		/// <summary>
		/// Notified once from Initialize through OnDealInitialize and again on every hit that
		/// passes ProcessHit's checks through OnHit, each time with the attacker.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public AttackTable.CameraQuake m_cameraQuake;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public float m_chaseTargetAfter;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public float m_chasingSpeed;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public float m_chasingTime;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public float m_stopTimeBeforeChasing;
		/// <summary>
		/// Passed as the travel limit to BulletDeal and RandomBulletDeal.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.RandomBulletDeal)]
		public float m_maxDistance;
		/// <summary>
		/// Starting yaw for BulletDeal and RandomBulletDeal. For bullets it is replaced by a random
		/// angle when m_randomRotateY is set.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.RandomBulletDeal)]
		public float m_rotateY;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public bool m_firstHitKeepGoing;
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.MeleeAreaAttached)]
		public float m_rotateSpeed;
		/// <summary>
		/// Only takes effect when m_dealType is Explosion (see ShouldBatchProcess). Entering
		/// creatures are then queued and resolved together in FixedUpdate with the offence divided
		/// among them.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Explosion)]
		public bool m_splitExplosionDamage;
		/// <summary>
		/// Handed to Bullet, Explosion, ExplosionGrowing, MeleeArea and RandomBulletDeal as their
		/// hit limit, and to StickDealMulti in the same argument slot that the Stick conversion
		/// fills from the attacker's ChangeStickToMulti stat.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.ExplosionGrowing, DealType.Bullet, DealType.StickMulti, DealType.MeleeArea, DealType.RandomBulletDeal)]
		public int m_maxHitCount;
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.ChasingBullet, DealType.Pull, DealType.Circle, DealType.Throw, DealType.BlackHole, DealType.KineticPull, DealType.ThrowMemorizeDeal, DealType.RandomBulletDeal)]
		public float m_speed;
		[ApplyingDealTypeAttribute(DealType.KineticPull, DealType.MoveDeal)]
		public float m_moveSpeed;
		[ApplyingDealTypeAttribute(DealType.KineticPull)]
		public float m_maxHeight;
		/// <summary>
		/// When set, CreateDeal ignores m_speed for a Bullet and draws the speed from
		/// m_randomSpeedRange, using x as the minimum and y as the maximum.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public bool m_randomSpeed;
		/// <summary>
		/// When set, a Bullet's yaw comes from the integer overload of Random.Range(0, 360), so it
		/// is a whole degree from 0 to 359 and never 360.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public bool m_randomRotateY;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public Vector2 m_randomSpeedRange;
		[ApplyingDealTypeAttribute(DealType.Throw, DealType.Bullet, DealType.ThrowMemorizeDeal)]
		public float m_verticalSpeed;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public bool m_verticalLock;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public float m_acceleration;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public bool m_boomerang;
		[ApplyingDealTypeAttribute(DealType.Bullet)]
		public float m_acceleration2;
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.ChasingBullet, DealType.Circle, DealType.Throw, DealType.BlackHole, DealType.KineticPull, DealType.BeamDeal, DealType.ThrowMemorizeDeal, DealType.MeleeAreaAttached, DealType.StickMulti, DealType.RandomBulletDeal, DealType.MoveDeal)]
		public GameObject m_bulletEffect;
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.Throw, DealType.BlackHole, DealType.KineticPull)]
		public GameObject m_bulletDestroyEffect;
		[ApplyingDealTypeAttribute(DealType.Throw, DealType.ThrowMemorizeDeal)]
		public GameObject m_shadow;
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.ExplosionGrowing, DealType.Throw, DealType.ThrowMemorizeDeal, DealType.RandomGroundDeal)]
		public GameObject m_preExplosionEffect;
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.ExplosionGrowing, DealType.MeleeArea, DealType.DamageZone, DealType.Donut, DealType.ThrowMemorizeDeal, DealType.BoxDeal)]
		public GameObject m_explosionEffect;
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.ExplosionGrowing, DealType.KineticPull, DealType.BlackHole, DealType.MoveDeal, DealType.RandomGroundDeal)]
		public float m_explosionDelay;
		[ApplyingDealTypeAttribute(DealType.KineticPull, DealType.BlackHole, DealType.RandomGroundDeal)]
		public float m_interval;
		[ApplyingDealTypeAttribute(DealType.KineticPull, DealType.BlackHole)]
		public int m_count;
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.Throw, DealType.ThrowMemorizeDeal)]
		public float m_randomRadius;
		/// <summary>
		/// Per the header, damage starts after the explosion delay plus this extra delay. Both
		/// values are handed to ExplosionDeal or ExplosionGrowingDeal, which do the timing.
		/// </summary>
		[Header("Do Damage After (Explosion Delay + Explosion Damage Delay)")]
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.ExplosionGrowing)]
		public float m_explosionDamageDelay;
		/// <summary>
		/// Inspector half of the spawn offset. Most deal types receive the Offset property, which
		/// adds the table's PositionOffset, but Throw, ThrowMemorizeDeal and BeamDeal are given
		/// this raw value.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Bullet, DealType.Explosion, DealType.ExplosionGrowing, DealType.MeleeArea, DealType.MeleeAreaAttached, DealType.ChasingBullet, DealType.Pull, DealType.BlackHole, DealType.Circle, DealType.DamageZone, DealType.Throw, DealType.KineticPull, DealType.BeamDeal, DealType.ThrowMemorizeDeal, DealType.BoxDeal, DealType.RandomBulletDeal)]
		public Vector3 m_offset;
		[ApplyingDealTypeAttribute(DealType.Throw, DealType.ThrowMemorizeDeal)]
		public float m_throwDestRandomRadius;
		[ApplyingDealTypeAttribute(DealType.Throw, DealType.ThrowMemorizeDeal)]
		public ThrowDealOption m_throwDealOption;
		/// <summary>
		/// Checked by CheckWeaponBone before a Melee, MeleeOrb or Stick deal is built. A missing
		/// bone for the chosen slot makes CreateDeal fall back to a NullDeal.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Melee, DealType.MeleeOrb, DealType.Stick)]
		public WeaponBoneType m_weaponBoneType;
		[ApplyingDealTypeAttribute(DealType.Melee, DealType.StickMulti, DealType.MeleeOrb)]
		public bool m_keepMaintainTime;
		[ApplyingDealTypeAttribute(DealType.Melee, DealType.MeleeAreaAttached, DealType.Bullet, DealType.Circle, DealType.MeleeOrb, DealType.ExplosionGrowing, DealType.Donut, DealType.RandomBulletDeal)]
		public bool m_meleeMultiHit;
		/// <summary>
		/// Repeat-hit interval handed to most deal classes. Whether and how repeat hits happen is
		/// decided inside each IDeal.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Melee, DealType.MeleeAreaAttached, DealType.DamageZone, DealType.Bullet, DealType.Circle, DealType.MeleeOrb, DealType.ChainLightning, DealType.BlackHole, DealType.KineticPull, DealType.ExplosionGrowing, DealType.Donut, DealType.BeamDeal, DealType.RandomBulletDeal, DealType.MoveDeal, DealType.OneForAll)]
		public float m_dealInterval;
		/// <summary>
		/// Deal-specific hit effect. GetHitEffectsPrefabs adds it after the attacker's weapon hit
		/// effect, so both can play on one hit.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public GameObject m_hitEffect;
		[ApplyingDealTypeAttribute(DealType.RandomGroundDeal)]
		public GameObject m_eternalHitEffect;
		[ApplyingDealTypeAttribute(DealType.RandomGroundDeal)]
		public GameObject m_destroyHitEffect;
		/// <summary>
		/// Chooses the OtherTransform given to each attached hit effect: this deal's transform or
		/// the attacker's. Any other value leaves OtherTransform unset.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public DealHitEffectSrc m_hitEffectSrc;
		/// <summary>
		/// Audio played at GetHitPosition on every non-guarded hit, with the attacker's creature
		/// volume. The same ID is also handed to CrashScript.Hit.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public string m_hitAudioID;
		/// <summary>
		/// In Pull, the push direction toward the pull point is rotated by this many degrees when
		/// the target is at least 1.2 units away. It is also passed to CircleDeal.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Pull, DealType.Circle, DealType.BlackHole, DealType.KineticPull)]
		public float m_angle;
		[ApplyingDealTypeAttribute(DealType.ExplosionGrowing, DealType.Circle)]
		public float m_maxRadius;
		[ApplyingDealTypeAttribute(DealType.ExplosionGrowing)]
		public float m_radiusGrowingSpeed;
		/// <summary>
		/// Distance bands for Explosion and ExplosionGrowing. ProcessHit adopts whatever result the
		/// deal returns from OnHit, including its knockdown and groggy-down distances, for that hit
		/// and the hits after it.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.ExplosionGrowing)]
		public DealResultOnHitWithDistance[] m_dealResultWithDistance;
		[ApplyingDealTypeAttribute(DealType.Explosion, DealType.Throw, DealType.ThrowMemorizeDeal)]
		public bool m_attachToTarget;
		[ApplyingDealTypeAttribute(DealType.Stick)]
		public float m_stickEnableDistance;
		[ApplyingDealTypeAttribute(DealType.DamageZone)]
		public int m_colliderCount;
		[ApplyingDealTypeAttribute(DealType.DamageZone)]
		public float m_colliderSpawnInterval;
		/// <summary>
		/// Fraction of the target's height added to the hit point's y in GetHitPosition and
		/// GetHitLocalPosition. For example, 0.5 on a 2-unit-tall creature lifts the effect 1 unit
		/// above the creature's centre.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]
		public float m_hitEffectHeightRatio;
		[ApplyingDealTypeAttribute(DealType.KineticPull)]
		public float m_chasingBossAfter;
		[ApplyingDealTypeAttribute(DealType.KineticPull)]
		public float m_chasingAngle;
		/// <summary>
		/// Prefab spawned by FireSubDeal. Its damage percent is scaled by
		/// m_subDealDamageAdjustPercent.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.BlackHole, DealType.KineticPull)]
		public GameObject m_subDeal;
		/// <summary>
		/// Prefab spawned by FireDestroyDeal and FireDestroyDealWithDoNotKill. Both do nothing when
		/// this is null.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.BlackHole, DealType.KineticPull, DealType.Bullet, DealType.Explosion, DealType.MeleeArea, DealType.ThrowMemorizeDeal, DealType.StickMulti, DealType.RandomGroundDeal)]
		public GameObject m_destroyDeal;
		/// <summary>
		/// Each prefab here is spawned and initialised by FireMultiDeal, all at this deal's
		/// position and rotation.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Multi)]
		public GameObject[] m_multiDeals;
		/// <summary>
		/// For Donut deals, CheckHitPossibleArea rejects creatures whose horizontal distance from
		/// the sphere collider's centre is below this radius, which leaves a ring-shaped hit area.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Donut)]
		public float m_InnerCircleRadius;
		[ApplyingDealTypeAttribute(DealType.Stick, DealType.StickMulti)]
		public bool m_weakStick;
		/// <summary>
		/// Knockdown distance passed to StickDeal or StickDealMulti alongside m_stickDefeatResult.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Stick, DealType.StickMulti)]
		public float m_stickDefeatResultKnockdownDistance;
		[ApplyingDealTypeAttribute(DealType.Stick, DealType.StickMulti)]
		public bool m_doNotStickBoss;
		[ApplyingDealTypeAttribute(DealType.StickMulti)]
		public bool m_doExplodeToBoss;
		[ApplyingDealTypeAttribute(DealType.BeamDeal, DealType.MoveDeal)]
		public float m_accumulatePowerValue;
		[ApplyingDealTypeAttribute(DealType.MoveDeal)]
		public float m_accDamageApplyTime;
		[ApplyingDealTypeAttribute(DealType.BeamDeal)]
		public float m_maxPowerValue;
		[ApplyingDealTypeAttribute(DealType.BeamDeal)]
		public float m_minAccDamageApplyTime;
		[ApplyingDealTypeAttribute(DealType.BeamDeal)]
		public BeamMezeType m_mezeType;
		[ApplyingDealTypeAttribute(DealType.BeamDeal)]
		public int m_mezeHitCount;
		[ApplyingDealTypeAttribute(DealType.StickMulti)]
		public bool m_explosionStick;
		[ApplyingDealTypeAttribute(DealType.StickMulti)]
		public float m_bulletTypeTime;
		[ApplyingDealTypeAttribute(DealType.BoxDeal)]
		public Vector3 m_safeZoneOffest;
		[ApplyingDealTypeAttribute(DealType.BoxDeal)]
		public Vector3 m_safeZoneSize;
		[ApplyingDealTypeAttribute(DealType.RandomBulletDeal)]
		public RandomBulletType m_randomBulletType;
		/// <summary>
		/// Passed to RandomGroundDeal together with m_interval and the table's RandomSeed.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.RandomGroundDeal)]
		public int m_lastDealExplosionTime;
		/// <summary>
		/// Passed to StickDealMulti for StickMulti deals. The Stick-to-multi conversion in
		/// CreateDeal passes it as well.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.StickMulti)]
		public bool m_releaseDoNotKill;

		// Common

		private int m_offence;
		/// <summary>
		/// Damage percent handed to OnDamaged after AccumulatePowerValue is added to it. Child
		/// deals receive it scaled by their own adjust percent.
		/// </summary>
		private float m_totalDamageAdjustPercent;
		/// <summary>
		/// Per-hit rules from the attack table: guard handling, animation pause, stiffness, hit
		/// quake, target rotation and the default counter-attack flag for destroy and multi deals.
		/// </summary>
		private AttackTable.Hit m_hitinfo;
		/// <summary>
		/// Deal table row from Initialize. It supplies defeat, groggy, buff and flight values,
		/// MaintainTime, PositionOffset and RandomSeed, and CreateDeal reads it, so it must be set
		/// before CreateDeal runs.
		/// </summary>
		private AttackTable.Deal m_dealInfo;
		/// <summary>
		/// Behaviour object built by CreateDeal. Every frame message and every hit check goes
		/// through it, so it is only usable after Initialize.
		/// </summary>
		private IDeal m_deal;
		/// <summary>
		/// Target handed in by the caller and passed to the deal types that aim or stick, and to
		/// every spawned child deal.
		/// </summary>
		private ITarget m_target;
		private bool m_isGroggyAttack;
		private AttackTable.AttackPriority m_attackPriority;
		/// <summary>
		/// Defeat, groggy and buff outcome used by ProcessTargetDamaged. It starts from the deal
		/// table and is replaced whenever m_deal.OnHit returns a distance-based result; later hits
		/// reuse the last one.
		/// </summary>
		private DealResultOnHitWithDistance m_dealResultOnHit;
		/// <summary>
		/// Creatures queued by OnTriggerEnter for a split-damage explosion. FixedUpdate drains and
		/// clears the list.
		/// </summary>
		readonly private List<CreatureScript> m_explosionTargets = new List<CreatureScript>();
        /// <summary>
        /// Once set, ProcessDealDamage stops pausing the attacker's animation. It is only set when
        /// the hit info asks for a single pause.
        /// </summary>
        private bool m_oncePaused;
		/// <summary>
		/// Number of ProcessTargetDamaged calls on this deal since Initialize. It decides first-hit
		/// bonuses and caps per-target buff application.
		/// </summary>
		private int m_damageCount;
		/// <summary>
		/// Kills by this deal since Initialize. Only the first kill triggers the attacker's Kill
		/// ApplyFrom option buffs.
		/// </summary>
		private int m_killCount;
		private bool m_nullifyTargetInvincible;
		private bool m_disableCounterAttack;
		/// <summary>
		/// These start from the deal table and are overwritten with a distance-based hit result's
		/// values. They are then passed to OnDamaged in ProcessTargetDamaged.
		/// </summary>
		private float m_knockdownDistance;
		private float m_groggydownDistance;

		/// <summary>
		/// Starting chain step and timings, passed straight to ChainLightningDeal.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.ChainLightning)]
        public Deals.ChainLightningDeal.ChainLightningStep m_chainLightningStep = Deals.ChainLightningDeal.ChainLightningStep.FirstStep;
		[ApplyingDealTypeAttribute(DealType.ChainLightning)]	
        public float m_chainTransmissionDelay = 0.1f;
		[ApplyingDealTypeAttribute(DealType.ChainLightning)]	
        public float m_chaingLightningMaintainTime = 1.0f;
		/// <summary>
		/// Fraction of the target's radius by which the hit point is moved from the target's centre
		/// toward the attacker. With radius 1.5 and the default 0.8 the point sits 1.2 units from
		/// the centre.
		/// </summary>
		[ApplyingDealTypeAttribute(false, DealType.Multi)]			
        public float m_hitEffectWidthRatio = 0.8f;

		/// <summary>
		/// Percent applied to this deal's damage percent for a sub deal: total 150 with 50 gives
		/// the sub deal 150 * 50 / 100 = 75. The arithmetic is float, so nothing is truncated.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.BlackHole, DealType.KineticPull)]
        public int m_subDealDamageAdjustPercent = 100;

		/// <summary>
		/// Same scaling for destroy deals, and FireMultiDeal uses this value for every multi deal
		/// too. The default of 100 passes the damage percent unchanged.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.BlackHole, DealType.KineticPull, DealType.Bullet, DealType.Explosion, DealType.MeleeArea, DealType.StickMulti, DealType.RandomGroundDeal)]
        public int m_destroyDealDamageAdjustPercent = 100;

		/// <summary>
		/// Defeat result given to the stick deals. GetStickDefeatType shows how these values map
		/// onto DefeatType.
		/// </summary>
		[ApplyingDealTypeAttribute(DealType.Stick, DealType.StickMulti)]
        public StickDefeatType m_stickDefeatResult = StickDefeatType.KnockDown;
		
        /// <summary>
        /// Passed to MoveDeal together with m_subEffectID. The -1 defaults are handed through
        /// unchanged.
        /// </summary>
        [ApplyingDealTypeAttribute(DealType.MoveDeal)]
        public int m_preSubEffectID = -1;
		[ApplyingDealTypeAttribute(DealType.MoveDeal)]
        public int m_subEffectID = -1;

        #endregion

        #region Properties

        /// <summary>
        /// Added to m_totalDamageAdjustPercent in both OnDamaged calls. This class never sets it,
        /// so it stays at its current value unless something else writes it.
        /// </summary>
        public float AccumulatePowerValue { get; set; }
		
        public CreatureScript Attacker { get; private set; }

        public int Offence { get { return m_offence; } }

        /// <summary>
        /// Write-only switch for every Collider on this object, not only the first one, so
        /// multi-collider deals turn on and off together.
        /// </summary>
        public bool CollisionEnabled
        {
            set
            {
                Collider[] colliders = GetComponents<Collider>();
                foreach (Collider col in colliders)
                {
                    col.enabled = value;
                }
            }
        }

        public GroggyType DealGroggyType
        {
            get
            {
                return m_dealInfo.m_groggyType;
            }
        }

        public DefeatType DealDefeatType
        {
            get { return m_dealInfo.m_defeat; }
        }

        /// <summary>
        /// Starts from the deal table in Initialize and is passed to OnDamaged on every damaging
        /// hit. It can be changed afterwards.
        /// </summary>
        public bool DoNotKill { get; set; }

        #endregion

        #region MonoBehaviour Messages

        /// <summary>
        /// Puts every deal on the "Deal" layer as soon as it is created, so layer-based physics
        /// rules apply before Initialize runs.
        /// </summary>
        private void Awake()
        {
            gameObject.layer = LayerMask.NameToLayer("Deal");
        }

        /// <summary>
        /// Binds a pooled or freshly spawned deal to its attacker and tables. Fields must be
        /// assigned before CreateDeal, because the deal constructors receive this object and read
        /// Attacker, m_dealInfo and Offset. Counters and the pause flag are reset here so each
        /// initialisation starts counting from zero.
        /// </summary>
        public void Initialize(CreatureScript attacker, int offence, float damageAdjustPercent,
                               AttackTable.AttackPriority attackPriority, bool nullifyTargetInvincible, AttackTable.Hit hitInfo,
                               AttackTable.Deal dealInfo, ITarget target, bool isGroggyAttack, bool disableCounterAttack)
        {
            Attacker = attacker;
            m_offence = offence;
            m_totalDamageAdjustPercent = damageAdjustPercent;
            m_attackPriority = attackPriority;
            m_nullifyTargetInvincible = nullifyTargetInvincible;
            m_hitinfo = hitInfo;
            m_dealInfo = dealInfo;
			DoNotKill = dealInfo.DoNotKill;
            m_disableCounterAttack = disableCounterAttack;
			
			m_knockdownDistance = dealInfo.m_knockdownDistance;
			m_groggydownDistance = dealInfo.m_groggydownDistance;

            // Gathers the table's buff settings into one BuffInfo. It becomes the buff of the
            // initial on-hit result and is also used right away for the InitializeOnce case below.
            var buffInfo = new AttackTable.BuffInfo()
                               {
                                   m_buffTypeID = dealInfo.m_buffTypeID,
                                   m_buffLevelPerTT = dealInfo.m_buffLevelPerTT,
                                   m_buffProbabilityPerTT = dealInfo.m_buffProbabilityPerTT,
                                   m_buffTarget = dealInfo.m_buffTarget,
                                   m_buffTargetMask = dealInfo.m_buffTargetMask,
                                   m_fromBuffCondition = dealInfo.m_fromBuffCondition,
                                   m_buffRange = dealInfo.m_buffRange,
                               };

            m_dealResultOnHit = new DealResultOnHitWithDistance(dealInfo.m_defeat, dealInfo.m_groggyType, buffInfo, dealInfo.m_additionalGroggyPercent, dealInfo.m_knockdownDistance, dealInfo.m_groggydownDistance);

            m_target = target;
            m_isGroggyAttack = isGroggyAttack;
            m_deal = CreateDeal();

            m_oncePaused = false;
			m_damageCount = 0;
			m_killCount = 0;
			
            m_cameraQuake.OnDealInitialize(Attacker);

            // InitializeOnce buffs are applied to the attacker once, here, with damage 0, and only
            // on the client that controls the attacker. CheckDealFromBuffOnHit returns false for
            // this condition, so hits never apply it again.
            if (Attacker.IsUnderMyControl &&
                buffInfo.m_fromBuffCondition == AttackTable.BuffInfo.DealFromBuffCondition.InitializeOnce)
            {
                BuffApplyer.CombinateStart();
                ApplyDealBuffFrom(buffInfo, 0);
                BuffApplyer.CombinateEnd();
            }

            // Hits arrive only through OnTriggerEnter and OnTriggerStay, so a non-trigger collider
            // on the deal is reported as an editor error.
            Collider col = GetComponent<Collider>();
            if (!Util.IsNull(col) && !col.isTrigger)
            {
                string attackerName = Util.IsNull(attacker) ? string.Empty : attacker.name;
                Util.EditorLogError(string.Format("Collider in Deal is not IsTrigger {0} {1} ", attackerName, name));
            }
        }

        /// <summary>
        /// Maps the stick-specific result onto DefeatType. Any value other than Defeat, KnockBack
        /// or KnockDown yields DefeatType.None.
        /// </summary>
        public DefeatType GetStickDefeatType(StickDefeatType stickDefeatType)
        {
            DefeatType returnValue = DefeatType.None;
            switch (stickDefeatType)
            {
                case StickDefeatType.Defeat:
                    returnValue = DefeatType.Defeat;
                    break;
                case StickDefeatType.KnockBack:
                    returnValue = DefeatType.Knockback;
                    break;
                case StickDefeatType.KnockDown:
                    returnValue = DefeatType.Knockdown;
                    break;
            }
            return returnValue;
        }

        /// <summary>
        /// Uses the hit table's DisableCounterAttack flag for the spawned deal.
        /// </summary>
        public void FireDestroyDeal()
        {
            FireDestroyDeal(m_hitinfo.DisableCounterAttack);
        }

        /// <summary>
        /// Spawns the destroy-deal prefab from the pool at this deal's current position and
        /// rotation. It shares attacker, offence, priority, tables and target, and its damage
        /// percent is scaled by m_destroyDealDamageAdjustPercent.
        /// </summary>
        public void FireDestroyDeal(bool disableCounterAttack)
        {
            if (null == m_destroyDeal)
            {
                return;
            }

            GameObject obj = GameObjectPool.Instantiate(m_destroyDeal, transform.position,
                                                        transform.rotation, true);

            DealDefineScript dealDefine = obj.GetComponent<DealDefineScript>();
            dealDefine.Initialize(Attacker, m_offence, m_totalDamageAdjustPercent * m_destroyDealDamageAdjustPercent / 100,
                                  m_attackPriority, m_nullifyTargetInvincible, m_hitinfo, m_dealInfo, m_target, m_isGroggyAttack, disableCounterAttack);
        }

		/// <summary>
		/// Like FireDestroyDeal, except it first stores doNotKill in m_dealInfo. The spawned deal's
		/// Initialize reads that value as its own DoNotKill.
		/// </summary>
		public void FireDestroyDealWithDoNotKill(bool doNotKill)
		{
			if (null == m_destroyDeal)
			{
				return;
			}

			GameObject obj = GameObjectPool.Instantiate(m_destroyDeal, transform.position,
														transform.rotation, true);

			m_dealInfo.DoNotKill = doNotKill;

			DealDefineScript dealDefine = obj.GetComponent<DealDefineScript>();
			dealDefine.Initialize(Attacker, m_offence, m_totalDamageAdjustPercent * m_destroyDealDamageAdjustPercent / 100,
								  m_attackPriority, m_nullifyTargetInvincible, m_hitinfo, m_dealInfo, m_target, m_isGroggyAttack, m_hitinfo.DisableCounterAttack);
		}


        /// <summary>
        /// Spawns m_subDeal with damage scaled by m_subDealDamageAdjustPercent. It always passes
        /// true for disableCounterAttack, whatever the hit table says.
        /// </summary>
        public void FireSubDeal()
        {
            if (null == m_subDeal)
            {
                return;
            }

            GameObject obj = GameObjectPool.Instantiate(m_subDeal, transform.position,
                                                        transform.rotation, true);

            DealDefineScript dealDefine = obj.GetComponent<DealDefineScript>();
            dealDefine.Initialize(Attacker, m_offence, m_totalDamageAdjustPercent * m_subDealDamageAdjustPercent / 100,
                                  m_attackPriority, m_nullifyTargetInvincible, m_hitinfo, m_dealInfo, m_target, m_isGroggyAttack, true);
        }

        /// <summary>
        /// Spawns every prefab in m_multiDeals at this transform. Each one is scaled by
        /// m_destroyDealDamageAdjustPercent and uses the hit table's counter-attack flag.
        /// </summary>
        public void FireMultiDeal()
        {
            foreach (GameObject multiDeal in m_multiDeals)
            {
                GameObject obj = GameObjectPool.Instantiate(multiDeal, transform.position,
                                                            transform.rotation, true);

                DealDefineScript dealDefine = obj.GetComponent<DealDefineScript>();
                dealDefine.Initialize(Attacker, m_offence,
                                      m_totalDamageAdjustPercent * m_destroyDealDamageAdjustPercent / 100,
                                      m_attackPriority, m_nullifyTargetInvincible, m_hitinfo, m_dealInfo, m_target, m_isGroggyAttack, m_hitinfo.DisableCounterAttack);
            }
        }

        private void Update()
        {
            m_deal.Update();
        }

        private void LateUpdate()
        {
            m_deal.LateUpdate();
        }

        /// <summary>
        /// Destroys the deal as soon as its attacker no longer exists, before the deal logic or any
        /// queued explosion hits run.
        /// </summary>
        private void FixedUpdate()
        {
            if (!AttackerExists)
            {
                DestroyGameObject();
                return;
            }

            m_deal.FixedUpdate();

            // Split explosions resolve their queued creatures here rather than on contact, so the
            // divisor is the number of contacts gathered since the last drain. Duplicate entries
            // are kept and count toward the divisor. Creatures that ProcessHit then rejects still
            // count as well.
            if (ShouldBatchProcess)
            {
                int count = m_explosionTargets.Count;
                if (count > 0)
                {
                    Util.EditorDebugModeLog("original explosion offence point : " + m_offence);
                    // Splits the deal's offence evenly across every creature gathered this physics
                    // step, using integer division. For example, offence 100 with 3 targets gives
                    // 33 per target and drops the remainder. The field is restored after the batch,
                    // so a later batch in the same deal divides the original value again.
                    int originalOffence = m_offence;
                    m_offence = m_offence / count;
                    Util.EditorDebugModeLog("splited explosion offence point : " + m_offence);

                    foreach (CreatureScript target in m_explosionTargets)
                    {
                        ProcessHit(target);
                    }
                    m_offence = originalOffence;

                    // The list is cleared after the batch, so each queued contact is processed
                    // once.
                    m_explosionTargets.Clear();
                }
            }
        }

        #endregion

        #region Private Methods

        #region Hit

        /// <summary>
        /// Only Donut deals limit the area. The target is raised to the collider's height so only
        /// horizontal distance counts: with an inner radius of 3, a creature 2 units away
        /// horizontally is refused, whatever its height.
        /// </summary>
        private bool CheckHitPossibleArea(CreatureScript target)
        {
            if (m_dealType != DealType.Donut)
            {
                return true;
            }

            SphereCollider sphereCollider = gameObject.GetComponent<SphereCollider>();

            Vector3 targetHeightAppliedVec = new Vector3(target.Position.x, sphereCollider.transform.position.y, target.Position.z);

            if (Vector3.Distance(sphereCollider.transform.position, targetHeightAppliedVec) < m_InnerCircleRadius)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Central hit routine, called from the trigger callbacks and the split-explosion batch. It
        /// leaves without effect when the attacker is gone, the target is null or dead, the deal
        /// refuses the target, the target can't be damaged, or a Donut's inner circle excludes it.
        /// </summary>
        public void ProcessHit(CreatureScript target)
        {
            if (!AttackerExists)
            {
                return;
            }

            if (Util.IsNull(target) || target.IsDead)
            {
                return;
            }

            if (!m_deal.CanHit(target))
            {
                return;
            }

            if (!target.CanBeDamaged())
            {
                return;
            }

            if (!CheckHitPossibleArea(target))
            {
                return;
            }

            DealResultOnHitWithDistance dealResultOnHitWithDist;

            // The deal may return a distance-based result for this hit. It is null when the deal
            // has nothing to override.
            m_deal.OnHit(target, out dealResultOnHitWithDist);
            m_cameraQuake.OnHit(Attacker);

            if (dealResultOnHitWithDist != null)
            {
                // A distance result with no buff or an invalid one keeps the previous result's
                // buff, so distance bands can change defeat and groggy without dropping the
                // table's buff.
                if (DealWithDistanceHasInvalidBuff(dealResultOnHitWithDist))
                {
                    dealResultOnHitWithDist.BuffInfo = m_dealResultOnHit.BuffInfo;
                }

                m_dealResultOnHit = dealResultOnHitWithDist;
				m_knockdownDistance = dealResultOnHitWithDist.KnockdownDistance;
				m_groggydownDistance = dealResultOnHitWithDist.GroggydownDistance;
            }

            // Damage is optional per deal. Hit effects, sound and camera shake below still run
            // when CanDamage is false.
            if (m_deal.CanDamage())
            {
                ProcessDealDamage(target);
            }

            // Guarding targets get no hit effects or hit sound. Each prefab is attached to the
            // target with a local offset on the attacker's side and marked to detach.
            if (!target.IsGuarding)
            {
                List<GameObject> hitEffectPrefabs = GetHitEffectsPrefabs();

                foreach (GameObject hitEffectPrefab in hitEffectPrefabs)
                {
                    EffectAttachInfo effectInfo = new EffectAttachInfo(hitEffectPrefab);
                    effectInfo.SetLocalCoordTransform(GetHitLocalPosition(target), false);

                    switch (m_hitEffectSrc)
                    {
                        case DealHitEffectSrc.Deal:
                            effectInfo.OtherTransform = transform;
                            break;
                        case DealHitEffectSrc.Attacker:
                            effectInfo.OtherTransform = Attacker.Transform;
                            break;
                    }

                    effectInfo.Dettach = true;

                    target.AttachEffect(effectInfo);
                }

                EffectCreator.CreateStandAloneAudio(m_hitAudioID, GetHitPosition(target), Attacker.AudioVolumeForCreature);
            }

            // Records whether the boss-kill quake and flash played, so the ordinary hit quake
            // below is skipped for that hit.
            bool temp = false;
            if (Attacker.IsMySelf && target.Hp.IsZero())
            {
                // A boss kill counts semi-bosses and every type that CreatureTypeHelper.IsBoss
                // accepts. Targets in a deep-sleep state never trigger the kill flash.
                bool bossKill = target.CreatureType == CreatureType.SemiBossMonster || CreatureTypeHelper.IsBoss(target.CreatureType);
                if (!CreatureStateTypeHelper.IsDeepSleepState(target.CurrentStateType) && bossKill)
                {
                    Engine.Instance.Camera.QuakeAndFlashForKill();
                    temp = true;
                }
            }

            // When this client is the attacker (or the attacker has a rider on), the shake depends
            // on the target's type, except for the projectile- and pull-style deal types listed.
            // When this client is the target, the shake depends on the attacker's type.
            if (!temp && !m_hitinfo.DisableHitQuake)
            {
                if (Attacker.IsMySelf || Attacker.IsRiderOn)
                {
                    switch(m_dealType)
                    {
                        case DealType.Bullet:
                        case DealType.ChasingBullet:
                        case DealType.Circle:
                        case DealType.BlackHole:
                        case DealType.Pull:
                        case DealType.ChainLightning:
                            break;
                        default:
                            Engine.Instance.Camera.Quake(target.CreatureType);
                            break;
                    }
                }
                else if (target.IsMySelf  || target.IsRiderOn)
                {
                    Engine.Instance.Camera.Quake(Attacker.CreatureType);
                }
            }
        }

        /// <summary>
        /// With no current result to inherit from, a distance result is kept as it is, even if its
        /// buff is missing.
        /// </summary>
        private bool DealWithDistanceHasInvalidBuff(DealResultOnHitWithDistance dealResultOnHitWithDist)
        {
            if (m_dealResultOnHit == null)
            {
                return false;
            }

            return dealResultOnHitWithDist.BuffInfo == null || dealResultOnHitWithDist.BuffInfo.InvalidBuff;
        }

        /// <summary>
        /// The blocked state is decided before damage, because it suppresses the attacker's hit
        /// pause and is reported to the attacker. Damage itself is resolved only on the client that
        /// controls the target.
        /// </summary>
        private void ProcessDealDamage(CreatureScript target)
        {
            bool attackerBlocked = IsAttackerBlocked(target);

            // Stiffness only stops root motion while the attacker is in the Attack state, so a hit
            // landing during other states doesn't freeze movement.
            if (m_hitinfo.StiffTiming > 0.0f && Attacker.CurrentStateType == CreatureStateType.Attack)
            {
                Attacker.StopRootMotion(m_hitinfo.StiffTiming);
            }

            // With AnimationPauseOnce, only the first unblocked hit of this deal pauses the
            // attacker. Without it, the flag stays false and every unblocked hit pauses.
            if (attackerBlocked == false && m_hitinfo.AnimationPause && !m_oncePaused)
            {
                Attacker.PauseAnimation(m_hitinfo.PauseTime);
                m_oncePaused = m_hitinfo.AnimationPauseOnce;
            }

            if (target.IsUnderMyControl)
            {
                bool attackMiss;
                bool targetCounterAttacked = ProcessTargetDealDamage(target, out attackMiss);

                // An avoided hit gives the attacker no result and sends no packet. deadNow is true
                // when HP has reached zero but the creature is not yet flagged dead or
                // deep-asleep.
                if (!attackMiss)
                {
                    bool deadNow = !target.IsDead && !target.IsDeepSleep && target.Hp.IsZero();
                    ProcessAttackerDealDamage(target, Attacker, attackerBlocked, targetCounterAttacked,
                                              m_deal.IsLongRange, m_attackPriority, m_isGroggyAttack, deadNow);
                }
            }
        }

        /// <summary>
        /// The attacker is treated as blocked only when all of these hold: the attacker isn't
        /// massive, the deal isn't a DamageZone, invincibility isn't nullified, the hit is set to
        /// BlockedByGuard, and the target is guarding.
        /// </summary>
        private bool IsAttackerBlocked(CreatureScript target)
        {
            if (CreatureTypeHelper.IsMassive(Attacker.CreatureType))
            {
                return false;
            }

            if (m_dealType == DealType.DamageZone)
            {
                return false;
            }

            if (m_nullifyTargetInvincible)
            {
                return false;
            }

            if (m_hitinfo.WhenEnemyGuard != AttackTable.WhenEnemyGuard.BlockedByGuard)
            {
                return false;
            }

            if (!target.IsGuarding)
            {
                return false;
            }

            return true;
        }

        #region Attacker Result

        /// <summary>
        /// Applies the attacker-side outcome using only its parameters. When blocked, a
        /// counter-attack knocks the attacker back and otherwise plays Blocked, but only on the
        /// attacker's controlling client; when not blocked, OnHitSuccess runs. In both cases a
        /// packet is sent through the target.
        /// </summary>
        public static void ProcessAttackerDealDamage(CreatureScript target, CreatureScript attacker,
                                                     bool attackerBlocked, bool targetCounterAttacked, bool isLongRange,
                                                     AttackTable.AttackPriority attackPriority, bool isGroggyAttack, bool deadNow)
        {
            if (attackerBlocked)
            {
                if (attacker.IsUnderMyControl)
                {
                    float degree = CommonMath.GetRotationY(attacker, target);
                    if (targetCounterAttacked)
                    {
                        attacker.OnDealResult(degree, DefeatType.Knockback, GroggyType.None, isLongRange, attacker, 0f, 0f, false, 0.0f, false, false, 0f, 0f);
                    }
                    else
                    {
                        attacker.Blocked(degree);
                    }
                }
            }
            else
            {
                attacker.OnHitSuccess(attackPriority, isGroggyAttack, deadNow);
            }

            AttackerDealDamagePacket packet = new AttackerDealDamagePacket(target.NetID, attacker.NetID, attackerBlocked, targetCounterAttacked, isLongRange, attackPriority, isGroggyAttack, deadNow);
            target.SendPacket(packet);
        }

        #endregion

        #region Target Result

        /// <summary>
        /// Resolves what the target suffers and reports whether it counter-attacked. Evasion is
        /// checked first and sets attackMiss. Absolute invincibility ends the hit with no damage
        /// but without a miss, so the attacker result still follows.
        /// </summary>
        private bool ProcessTargetDealDamage(CreatureScript target, out bool attackMiss)
        {
            attackMiss = false;
            bool targetCounterAttacked = false;

            if (target.CanAvoid(Attacker))
            {
                target.ShowMiss(Attacker);
                m_deal.OnAvoid(target);
                attackMiss = true;

                return false;
            }

            if (target.AbsoluteInvincible.IsLocked)
            {
                return false;
            }

            // Nullified invincibility goes straight to full damage and bypasses both the
            // invincible and the guard branches.
            if (m_nullifyTargetInvincible)
            {
                ProcessTargetDamaged(target);
            }
            else
            {
                if (target.IsInvincible) // Target Invincible State
                {
                    ProcessTargetGuardOrInvalidDamage(target);
                }
                else if (target.IsGuarding) // Target Guard
                {
                    // BlockedByGuard and BlockingButNoBlocked always let the target block.
                    // BreakGuard blocks only when a counter is possible and otherwise knocks the
                    // target back. IgnoreGuard blocks when a counter is possible and otherwise
                    // deals full damage. Any branch without a counter falls through to guard
                    // damage.
                    switch (m_hitinfo.WhenEnemyGuard)
                    {
                        case AttackTable.WhenEnemyGuard.BlockedByGuard:
                        case AttackTable.WhenEnemyGuard.BlockingButNoBlocked:
                            targetCounterAttacked = ProcessTargetBlocking(target);
                            if (!targetCounterAttacked)
                            {
                                ProcessTargetGuardOrInvalidDamage(target);
                            }
                            break;
                        case AttackTable.WhenEnemyGuard.BreakGuard:
                            if (IsCounterAttackPossible(target))
                            {
                                targetCounterAttacked = ProcessTargetBlocking(target);
                            }
                            else
                            {
                                ProcessTargetGuardBreak(target);
                            }

                            if (!targetCounterAttacked)
                            {
                                ProcessTargetGuardOrInvalidDamage(target);
                            }
                            break;
                        case AttackTable.WhenEnemyGuard.IgnoreGuard:
                            if (IsCounterAttackPossible(target))
                            {
                                targetCounterAttacked = ProcessTargetBlocking(target);
                                if (!targetCounterAttacked)
                                {
                                    ProcessTargetGuardOrInvalidDamage(target);
                                }
                            }
                            else
                            {
                                ProcessTargetDamaged(target);
                            }
                            break;
                        default:
                            Debug.LogError("Unexpected Guard Process Option : " + m_hitinfo.WhenEnemyGuard);
                            break;
                    }
                }
                else // Not Guard
                {
                    ProcessTargetDamaged(target);
                }
            }

            return targetCounterAttacked;
        }

        /// <summary>
        /// Reduced-damage path for guarded or invincible hits. It only affects Player targets and
        /// skips zero offence, and it applies no defeat or groggy. The target's own invincible
        /// damage rate fills the slot where ProcessTargetDamaged passes 1f.
        /// </summary>
        private void ProcessTargetGuardOrInvalidDamage(CreatureScript target)
        {
            CreatureScript creature = target;
            if (creature == null)
                return ;

            if (creature.CreatureType != CreatureType.Player)
                return ;

            if (m_offence == 0)
            {
                return;
            }

            bool dead;
            bool disableCounterAttack = m_disableCounterAttack;
            float damageRateFromOtherPlayerWhenInvincible = creature.DamageRateFromOtherPlayerWhenInvincible;

            int damage =
                target.OnDamaged(Attacker, m_offence, m_totalDamageAdjustPercent + AccumulatePowerValue, m_attackPriority, DefeatType.None,
                                 GroggyType.None, m_dealInfo.m_additionalGroggyPercent, m_deal.IsLongRange,
				                 m_hitinfo.TargetDefeatByAttackerDir, DoNotKill, out dead, m_isGroggyAttack, m_dealInfo.m_flyingTimeRate, m_dealInfo.m_flyingMaxHeight, m_dealInfo.m_isFlyingSmash, true, false, disableCounterAttack, damageRateFromOtherPlayerWhenInvincible, false, 0.0f, 0.0f);

            Util.ShowDamageLog(Attacker, target, m_attackPriority, false, damage, dead);
        }

        private bool IsPlayerOrFriend
        {
            get { return Attacker.CreatureType == CreatureType.Player || Attacker.CreatureType == CreatureType.Friend; }
        }

        /// <summary>
        /// DamageZone deals never allow counters. Other deals allow them only if this deal's
        /// counter flag permits it and the target reports it can counter.
        /// </summary>
        private bool IsCounterAttackPossible(CreatureScript target)
        {
            if (m_dealType == DealType.DamageZone)
            {
                return false;
            }

            return !m_disableCounterAttack && target.IsCounterAttackPossible();
        }

        /// <summary>
        /// Knocks the guarding target back, with the direction taken from the target toward the
        /// attacker.
        /// </summary>
        private void ProcessTargetGuardBreak(CreatureScript target)
        {
            if (!Util.IsNull(target))
            {
                float degree = CommonMath.GetRotationY(target, Attacker);
                target.OnDealResult(degree, DefeatType.Knockback, GroggyType.None, m_deal.IsLongRange, Attacker, 0f, 0f, false, 0.0f, false, false, 0f, 0f);
            }
        }

        /// <summary>
        /// The value from target.Blocking is treated as "counter-attacked" by the callers, and a
        /// null target counts as no counter.
        /// </summary>
        private bool ProcessTargetBlocking(CreatureScript target)
        {
            if (!Util.IsNull(target))
            {
                float degree = CommonMath.GetRotationY(target, Attacker);

                return target.Blocking(Attacker, degree, m_disableCounterAttack);
            }

            return false;
        }

        /// <summary>
        /// Full damage path. OnDamaged uses the current on-hit result's defeat and groggy plus the
        /// latest knockdown distances. The returned damage then drives healing, events, option
        /// buffs, buffs on the target, kill rewards and cooldown cuts, all inside one BuffApplyer
        /// combination bracket.
        /// </summary>
        private void ProcessTargetDamaged(CreatureScript target)
        {
            bool dead;
            bool disableCounterAttack = m_disableCounterAttack;
            bool rorateSynchronization = m_hitinfo.RotateToDealPosition;
            float groggydownDistance = m_groggydownDistance;

            int damage =
                target.OnDamaged(Attacker, m_offence, m_totalDamageAdjustPercent + AccumulatePowerValue, m_attackPriority, m_dealResultOnHit.DefeatType,
                                 m_dealResultOnHit.GroggyType, m_dealResultOnHit.AdditionalGroggyPercent, m_deal.IsLongRange,
                                 m_hitinfo.TargetDefeatByAttackerDir, DoNotKill, out dead, m_isGroggyAttack, m_dealInfo.m_flyingTimeRate,
				                 m_dealInfo.m_flyingMaxHeight, m_dealInfo.m_isFlyingSmash, true, false, disableCounterAttack, 1f, rorateSynchronization, m_knockdownDistance, groggydownDistance);

            Util.ShowDamageLog(Attacker, target, m_attackPriority, false, damage, dead, m_dealResultOnHit.DefeatType);

			target.CallSpecificDefeatEvent(Attacker);
			Attacker.CallSpecificAttackEvent(target);

            Attacker.CureHpWithAttackDamage(damage, target);

            BuffApplyer.CombinateStart();
            var attackerSealAttribute = Attacker.GetSealAttribute();
            // The counter is bumped before the buff checks, so the first damaging hit sees 1 in
            // CheckDealFromBuffOnHit and in the first-hit block below.
            m_damageCount++;
            if (CheckDealFromBuffOnHit(m_dealResultOnHit.BuffInfo))
            {
                ApplyDealBuffFrom(m_dealResultOnHit.BuffInfo, damage);
            }

            // Bonuses applied once per deal, on its first damaging hit only: seal-based and Attack
            // option buffs on the attacker, the attack counter, the command cooldown cut and the
            // hit-once event.
            if (m_damageCount == 1)
            {
                ApplyBuffFromWithSeal(attackerSealAttribute, damage);
                Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.Attack, damage, false);
				Attacker.BuffManager.CountingAttack();
                DecCommandSkillCooltimeOnHit();

				Attacker.CallSpecificAttackEventHitOnce();
            }

            if (target.CreatureType == CreatureType.BossMonster)
            {
                Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.AttackToBoss, damage, false);
                Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.AttackToBoss, target, damage, false);
            }
            else if (target.CreatureType == CreatureType.RaidBossMonster)
            {
                Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.AttackToRaidBoss, damage, false);
                Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.AttackToRaidBoss, target, damage, false);
            }

            if (Attacker.CreatureType == CreatureType.BossMonster)
            {
                target.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.DefeatFromBoss, damage, false);
            }
            else if (Attacker.CreatureType == CreatureType.RaidBossMonster)
            {
                target.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.DefeatFromRaidBoss, damage, false);
            }

            // Buffs on the target stop after a data-driven number of damaging hits. With a limit
            // of 3, the first three hits apply them and the fourth onward don't. The Defeat option
            // below still runs on every hit.
            if (m_damageCount <= Engine.Instance.DataManager.m_buffApplyCountOfDeal)
            {
                var buffInfo = m_dealResultOnHit.BuffInfo;
                BuffApplyer.ApplyTo(new BuffTypeID(buffInfo.m_buffTypeID), buffInfo.m_buffLevelPerTT,
                                    buffInfo.m_buffProbabilityPerTT, buffInfo.m_buffTarget,
                                    buffInfo.m_buffTargetMask, Attacker, target, damage, false);

                ApplyBuffToWithSeal(attackerSealAttribute, target, damage);
                Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.Attack, target, damage, false);
            }
            target.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.Defeat, Attacker, damage, false);

            // Kill rewards. Kill ApplyFrom fires on the first kill only, while per-target Kill and
            // Die run for each kill. Semi-boss bonuses apply only on conquest maps.
            if (target.Hp.IsZero())
            {
                m_killCount++;
                if (m_killCount == 1)
                {
                    Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.Kill, damage, false);
                }

                Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.Kill, target, damage, false);
				target.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.Die, Attacker, damage, false);

                if (target.CreatureType == CreatureType.SemiBossMonster && Engine.Instance.IsConquestMap)
                {
                    Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.KillSemiBoss, damage, false);
                    Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.KillSemiBoss, target, damage, false);
                }

                var coolManager = Attacker.CooltimeManager;
                if (null != coolManager)
	            {
                    // Skill 1 and Skill 2 share one reduction. For example, a per-kill value of
                    // 0.5 plus a semi-boss bonus of 1.0 cuts both by 1.5. A total of zero skips
                    // the calls, and the command skill uses its own stat.
                    float decreaseCoolingTime = Attacker.Stat.ReduceSkillCoolTimePerKill.Float;
                    if (target.CreatureType == CreatureType.SemiBossMonster)
                    {
                        decreaseCoolingTime += Attacker.Stat.ReduceSkillCoolTimePerKillSemiBoss.Float;
                    }

                    if (decreaseCoolingTime != 0f)
                    {
                        coolManager.DecreaseCoolingTime(CombatButtonType.Skill1, decreaseCoolingTime);
                        coolManager.DecreaseCoolingTime(CombatButtonType.Skill2, decreaseCoolingTime);
                    }

                    float decCommandTime = Attacker.Stat.ReduceCommandSkillCoolTimePerKill.Float;
                    if (decCommandTime != 0f)
                    {
                        coolManager.DecreaseCoolingTime(CombatButtonType.Command, decCommandTime);
                    }
                }

                Attacker.Stat.KillAndCureHp();
            }

            BuffApplyer.CombinateEnd();
        }

        /// <summary>
        /// Maps the attacker's seal attribute onto the matching ApplyFrom condition. Any other
        /// attribute applies nothing.
        /// </summary>
        private void ApplyBuffFromWithSeal(BuffAttribute attackerSealAttribute, int damage)
        {
            switch (attackerSealAttribute)
            {
                case BuffAttribute.Flame:
                    Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.AttackWithFlameSeal, damage, false);
                    break;

                case BuffAttribute.Freezing:
                    Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.AttackWithFrostSeal, damage, false);
                    break;

                case BuffAttribute.Electric:
                    Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.AttackWithElectricSeal, damage, false);
                    break;

                case BuffAttribute.Poisoning:
                    Attacker.OptionBuffContainer.ApplyFrom(OptionBuff.ApplyCondition.AttackWithPoisoningSeal, damage, false);
                    break;
            }
        }

        /// <summary>
        /// Same mapping as ApplyBuffFromWithSeal, but applies the condition to the target through
        /// ApplyTo.
        /// </summary>
        private void ApplyBuffToWithSeal(BuffAttribute attackerSealAttribute, CreatureScript target, int damage)
        {
            switch (attackerSealAttribute)
            {
                case BuffAttribute.Flame:
                    Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.AttackWithFlameSeal, target, damage, false);
                    break;

                case BuffAttribute.Freezing:
                    Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.AttackWithFrostSeal, target, damage, false);
                    break;

                case BuffAttribute.Electric:
                    Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.AttackWithElectricSeal, target, damage, false);
                    break;

                case BuffAttribute.Poisoning:
                    Attacker.OptionBuffContainer.ApplyTo(OptionBuff.ApplyCondition.AttackWithPoisoningSeal, target, damage, false);
                    break;
            }
        }

        /// <summary>
        /// Applies the deal buff through ApplyFrom with its range, on behalf of the attacker.
        /// Callers pass 0 damage at initialisation and the hit's damage on hits.
        /// </summary>
        private void ApplyDealBuffFrom(AttackTable.BuffInfo buffInfo, int damage)
        {
            BuffApplyer.ApplyFrom(new BuffTypeID(buffInfo.m_buffTypeID), buffInfo.m_buffLevelPerTT,
                                  buffInfo.m_buffProbabilityPerTT,
                                  buffInfo.m_buffTarget, buffInfo.m_buffTargetMask, buffInfo.m_buffRange, Attacker, damage, false);
        }

        /// <summary>
        /// FirstHit passes only when m_damageCount is 1. EveryHit passes whenever the count is
        /// positive, which is always true after the increment in ProcessTargetDamaged. Every other
        /// condition, including InitializeOnce, returns false here.
        /// </summary>
        private bool CheckDealFromBuffOnHit(AttackTable.BuffInfo buffInfo)
        {
            switch (buffInfo.m_fromBuffCondition)
            {
                case AttackTable.BuffInfo.DealFromBuffCondition.FirstHit:
                    return (m_damageCount == 1);

                case AttackTable.BuffInfo.DealFromBuffCondition.EveryHit:
                    return (m_damageCount > 0);

                default:
                    return false;
            }
        }

        /// <summary>
        /// Cuts the command skill's cooldown by the attacker's on-hit percent stat. It does nothing
        /// without a cooldown manager or when the percent is 0.
        /// </summary>
        private void DecCommandSkillCooltimeOnHit()
        {
            if (Attacker.CooltimeManager == null)
            {
                return;
            }

            float decPercent = Attacker.Stat.ReduceCommandSkillCooltimeOnHitPercent.Float;

            if (decPercent == 0f)
            {
                return;
            }

            Attacker.CooltimeManager.DecreaseCoolingTimePercent(CombatButtonType.Command, decPercent);
        }

        public bool AttackerExists
        {
            get { return !Util.IsNull(Attacker); }
        }

        #endregion

        #endregion

        #region Hit Effect

        /// <summary>
        /// World-space hit point on the target's side facing the attacker. With radius 1, width
        /// ratio 0.8, height 2 and height ratio 0.5, it lies 0.8 units from the centre toward the
        /// attacker and 1 unit above. If the attacker stands at the centre, Normalize yields a zero
        /// vector, which leaves only the height lift.
        /// </summary>
        private Vector3 GetHitPosition(CreatureScript target)
        {
            Vector3 center = target.Center;
            Vector3 vecDir = Attacker.Position - center;
            vecDir.Normalize();
            Vector3 pos = center + vecDir * target.Radius * m_hitEffectWidthRatio;
            pos.y += target.Height * m_hitEffectHeightRatio;

            return pos;
        }

        /// <summary>
        /// Same offset as GetHitPosition but relative to the target's centre. It is used as the
        /// local coordinate of attached hit effects.
        /// </summary>
        private Vector3 GetHitLocalPosition(CreatureScript target)
        {
            Vector3 center = target.Center;
            Vector3 vecDir = Attacker.Position - center;
            vecDir.Normalize();
            Vector3 pos = vecDir * target.Radius * m_hitEffectWidthRatio;
            pos.y += target.Height * m_hitEffectHeightRatio;

            return pos;
        }

        /// <summary>
        /// Spawns the shared invalid-hit effect at the hit point, rotated to the target's yaw. It
        /// does nothing when no effect is configured or the target is guarding.
        /// </summary>
        private void CreateInvalidHitEffect(CreatureScript target)
        {
            if (null == Engine.Instance.DataManager.m_invalidHitEffect)
            {
                return;
            }

            if (target.IsGuarding)
            {
                return;
            }

            Vector3 pos = GetHitPosition(target);
            Quaternion rot = Quaternion.Euler(0, target.RotationY, 0);
            GameObjectPool.Instantiate(Engine.Instance.DataManager.m_invalidHitEffect, pos, rot, true);
        }

        private Vector3 Offset
        {
            get { return m_offset + m_dealInfo.PositionOffset; }
        }

        #endregion

        #region Deal

        /// <summary>
        /// Only the WeaponBone1 and WeaponBone2 slots are checked; any other bone type passes. A
        /// missing bone is logged with the attacker's name.
        /// </summary>
        private bool CheckWeaponBone()
        {
            if (m_weaponBoneType == WeaponBoneType.WeaponBone1 &&
                Attacker.m_weaponBoneInfo1.m_bone == null)
            {
                Debug.LogError("Weapon Bone1 is not set, Cannot use MeleeDeal : " + Attacker.name);
                return false;
            }

            if (m_weaponBoneType == WeaponBoneType.WeaponBone2 &&
                Attacker.m_weaponBoneInfo2.m_bone == null)
            {
                Debug.LogError("Weapon Bone2 is not set, Cannot use MeleeDeal : " + Attacker.name);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds the IDeal for m_dealType from the inspector fields and table values. Melee,
        /// MeleeOrb and Stick fall back to a NullDeal when their weapon bone is missing, and an
        /// unknown type throws.
        /// </summary>
        private IDeal CreateDeal()
        {
            switch (m_dealType)
            {
                case DealType.Bullet:
                    {
                        float speed = m_speed;
                        if (m_randomSpeed)
                        {
                            speed = Random.Range(m_randomSpeedRange.x, m_randomSpeedRange.y);
                        }

                        float rotate = m_rotateY;

                        if(m_randomRotateY)
                        {
                            rotate = Random.Range(0, 360);
                        }

                        return new BulletDeal(this, m_maxDistance, speed, m_acceleration, m_rotateSpeed,
                                              Offset, rotate, m_bulletEffect, m_bulletDestroyEffect, m_meleeMultiHit, m_dealInterval, m_chaseTargetAfter, m_maxHitCount, m_chasingSpeed,
                                              m_stopTimeBeforeChasing, m_boomerang, m_acceleration2, m_chasingTime, m_verticalSpeed, m_verticalLock, m_target, m_firstHitKeepGoing);
                    }
                case DealType.Explosion:
                    return new ExplosionDeal(this, m_maxHitCount, m_preExplosionEffect,
                                             m_explosionEffect, Offset, m_randomRadius, m_explosionDelay, m_explosionDamageDelay, m_dealResultWithDistance, m_attachToTarget, m_target);
                case DealType.BoxDeal:
                    return new BoxDeal(this, m_explosionEffect, Offset, m_safeZoneOffest, m_safeZoneSize);
                case DealType.RandomBulletDeal:
                    return new RandomBulletDeal(this, m_bulletEffect, Offset, m_rotateY, m_speed, m_maxDistance, m_meleeMultiHit, m_dealInterval, m_maxHitCount, m_randomBulletType, m_dealInfo.RandomSeed);
                case DealType.RandomGroundDeal:
                    return new RandomGroundDeal(this, m_interval, m_preExplosionEffect, m_explosionEffect, m_explosionDelay, m_lastDealExplosionTime, m_dealInfo.RandomSeed, m_eternalHitEffect, m_destroyHitEffect);
                case DealType.ExplosionGrowing:
                    return new ExplosionGrowingDeal(this, m_maxHitCount,
                                                    m_preExplosionEffect, m_explosionEffect, Offset, m_explosionDelay, m_explosionDamageDelay,
                                                    m_maxRadius, m_radiusGrowingSpeed, m_dealResultWithDistance,
                                                    m_meleeMultiHit, m_dealInterval);
                case DealType.Melee:
                    if (!CheckWeaponBone())
                    {
                        return new NullDeal();
                    }

                    return new MeleeDeal(this, m_dealInfo.MaintainTime, m_keepMaintainTime, m_meleeMultiHit, m_dealInterval);
                case DealType.MeleeOrb:
                    if (!CheckWeaponBone())
                    {
                        return new NullDeal();
                    }

                    return new MeleeOrbDeal(this, m_dealInfo.MaintainTime, m_keepMaintainTime, m_meleeMultiHit, m_dealInterval);
                case DealType.MeleeArea:
                    return new MeleeAreaDeal(this, m_explosionEffect, Offset, m_maxHitCount);
                case DealType.MeleeAreaAttached:
                    return new MeleeAreaAttachedDeal(this, Offset, m_dealInfo.MaintainTime, m_meleeMultiHit, m_dealInterval, m_rotateSpeed, m_bulletEffect);
                case DealType.Stick:
                    if (!CheckWeaponBone())
                    {
                        return new NullDeal();
                    }

                    // A positive ChangeStickToMulti stat turns a Stick into a StickDealMulti,
                    // using that stat in the argument slot where StickMulti passes m_maxHitCount.
                    if(Attacker.Stat.ChangeStickToMulti.Int > 0)
                    {
                        return new StickDealMulti(this, m_dealInfo.MaintainTime, Attacker.Stat.ChangeStickToMulti.Int, false, m_weakStick, m_stickDefeatResult, 
							false, false, null, m_doExplodeToBoss, 0.0f, m_releaseDoNotKill, m_stickDefeatResultKnockdownDistance, (CreatureScript)m_target, true);
                    }
                    else
			        {
						return new StickDeal(this, m_target, m_dealInfo.MaintainTime, m_stickEnableDistance, m_weakStick, m_stickDefeatResult, m_stickDefeatResultKnockdownDistance);
					} 			        
		        case DealType.StickMulti:
					return new StickDealMulti(this, m_dealInfo.MaintainTime, m_maxHitCount, m_keepMaintainTime, m_weakStick, m_stickDefeatResult, m_doNotStickBoss, m_explosionStick, m_bulletEffect,
						m_doExplodeToBoss, m_bulletTypeTime, m_releaseDoNotKill, m_stickDefeatResultKnockdownDistance, null, false);
                case DealType.ChasingBullet:
                    return new ChasingBulletDeal(this, m_target, m_speed, Offset, m_bulletEffect);
                case DealType.Pull:
                    return new PullDeal(this, m_dealInfo.MaintainTime, m_speed, Offset);
                case DealType.BlackHole:
                    return new BlackHoleDeal(this, m_dealInfo.MaintainTime, m_speed, Offset, m_bulletEffect, m_bulletDestroyEffect, m_dealInterval, m_explosionDelay, m_interval, m_count);
                case DealType.KineticPull:
                    return new KineticPullDeal(this, m_dealInfo.MaintainTime, m_speed, m_moveSpeed, Offset, m_bulletEffect, m_dealInterval, m_maxHeight, m_explosionDelay, m_interval, m_count, m_chasingBossAfter, m_chasingAngle);
		        case DealType.MoveDeal:
			        return new MoveDeal(this, m_dealInfo.MaintainTime, m_moveSpeed, m_bulletEffect, m_dealInterval, m_preSubEffectID, m_subEffectID, m_explosionDelay, m_accumulatePowerValue, m_accDamageApplyTime);
                case DealType.Multi:
                    return new MultiDeal(this);
                case DealType.Donut:
                    return new DonutDeal(this, m_dealInfo.MaintainTime, m_explosionEffect, m_InnerCircleRadius, m_meleeMultiHit, m_dealInterval);
                case DealType.DamageZone:
                    return new DamageZoneDeal(this, m_explosionEffect, m_dealInfo.MaintainTime, m_dealInterval, m_colliderCount, m_colliderSpawnInterval, Offset);
                case DealType.Circle:
                    return new CircleDeal(this, m_dealInfo.MaintainTime, m_speed, m_bulletEffect, m_maxRadius, m_angle, m_meleeMultiHit, m_dealInterval, Offset);
                case DealType.Throw:
                    return new ThrowDeal(this, m_preExplosionEffect, m_bulletEffect, m_bulletDestroyEffect, m_shadow, m_offset, m_speed, m_verticalSpeed, m_target, m_throwDestRandomRadius, m_throwDealOption, m_attachToTarget, m_randomRadius);
                case DealType.ThrowMemorizeDeal:
                    return new ThrowMemorizedDeal(this, m_preExplosionEffect, m_bulletEffect, m_explosionEffect, m_shadow, m_offset, m_speed, m_target, m_throwDestRandomRadius, m_throwDealOption, m_attachToTarget, m_randomRadius);
                case DealType.ChainLightning:
                    return new ChainLightningDeal(this, m_chaingLightningMaintainTime, m_dealInterval, m_chainLightningStep, m_chainTransmissionDelay);
                case DealType.BeamDeal:
                    return new BeamDeal(this, m_bulletEffect, m_offset, m_dealInterval, m_dealInfo.MaintainTime, m_accumulatePowerValue, m_maxPowerValue, m_minAccDamageApplyTime, m_mezeType, m_mezeHitCount );
                case DealType.OneForAll:
                    return new OneForAllDeal(this, m_dealInterval);
                default:
                    throw new System.Exception("Invalid Deal Type : " + m_dealType);
            }
        }

        /// <summary>
        /// Returns the attacker's weapon hit effect first, then this deal's own hit effect,
        /// skipping nulls. The list may be empty.
        /// </summary>
        private List<GameObject> GetHitEffectsPrefabs()
        {
            List<GameObject> prefabs = new List<GameObject>();

            GameObject weaponHitEffectPrefab = Attacker.GetWeaponHitEffect();
            if (weaponHitEffectPrefab != null)
            {
                prefabs.Add(weaponHitEffectPrefab);
            }

            if (m_hitEffect != null)
            {
                prefabs.Add(m_hitEffect);
            }

            return prefabs;
        }

        /// <summary>
        /// CharacterController contacts are ignored by both trigger callbacks, so only other
        /// collider types can register a hit.
        /// </summary>
        private bool IgnoreCharacterController(Collider other)
        {
            if (other is CharacterController)
            {
                return true;
            }

            return false;
        }

        private bool ShouldBatchProcess
        {
            get { return m_dealType == DealType.Explosion && m_splitExplosionDamage; }
        }

        /// <summary>
        /// On contact, a destructible CrashScript on the other object is hit if the attacker may
        /// break it, whether or not a creature is found. A valid creature is then queued for a
        /// split explosion or hit at once.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            if (IgnoreCharacterController(other))
            {
                return ;
            }

            if (!AttackerExists)
            {
                return ;
            }

            if (!Attacker.Activate)
            {
                return ;
            }

            // check if the hit target has something that can be destroyed
            CrashScript crashScript = GetCrashScript(other);

            if (crashScript != null && crashScript.IsCrashAgent(Attacker.CreatureType, Attacker.IsMyTeam))
            {
                crashScript.Hit(Attacker, m_hitinfo.AnimationPause, m_hitinfo.PauseTime, GetHitEffectsPrefabs(), m_hitAudioID);
            }

            CreatureScript target = GetHitTarget(other);

            if (!Util.IsNull(target))
            {
                if (ShouldBatchProcess)
                {
                    m_explosionTargets.Add(target);
                }
                else
                {
                    ProcessHit(target);
                }
            }
        }

        /// <summary>
        /// Repeated contact counts only for deal types whose CanHitOnTriggerStay is true. These
        /// hits always go straight to ProcessHit and are never queued, even when ShouldBatchProcess
        /// is true.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (IgnoreCharacterController(other))
            {
                return ;
            }

            if (!AttackerExists)
            {
                return ;
            }

            if (!Attacker.Activate)
            {
                return ;
            }

            if (m_deal.CanHitOnTriggerStay)
            {
                // check if the hit target has something that can be destroyed
                CrashScript crashScript = GetCrashScript(other);

                if (crashScript != null && crashScript.IsCrashAgent(Attacker.CreatureType, Attacker.IsMyTeam))
                {
                    crashScript.Hit(Attacker, m_hitinfo.AnimationPause, m_hitinfo.PauseTime, GetHitEffectsPrefabs(), m_hitAudioID);
                }

                CreatureScript target = GetHitTarget(other);
                if (!Util.IsNull(target))
                {
                    ProcessHit(target);
                }
            }
        }

        /// <summary>
        /// A collider counts only if it is tagged "Creature", carries a CreatureScript and is not
        /// marked NoBeHit, and it must also pass m_affcetType. A non-empty HitPossibleTargets list
        /// further restricts hits to the attackers it contains.
        /// </summary>
        private CreatureScript GetHitTarget(Collider other)
        {
            CreatureScript target = null;

            if (other.CompareTag("Creature"))
            {
                target = other.gameObject.GetComponent<CreatureScript>();
            }

            if (Util.IsNull(target))
            {
                return null;
            }

            if (target.NoBeHit)
            {
                return null;
            }

            switch (m_affcetType)
            {
                case AffectType.ToEnemy:
                    if (!Attacker.IsEnemy(target))
                    {
                        return null;
                    }
                    break;
                case AffectType.ToAll:
                    break;
                case AffectType.ToAllExceptMe:
                    if (Attacker.NetID == target.NetID)
                    {
                        return null;
                    }
                    break;
            }

            if (target.HitPossibleTargets.Count > 0)
            {
                if (!target.HitPossibleTargets.Exists(it => it == Attacker))
                {
                    return null;
                }
            }

            return target;
        }

        #region Object Destroy On Hitting

        private CrashScript GetCrashScript(Collider other)
        {
            CrashScript crashScript = null;
            crashScript = other.gameObject.GetComponent<CrashScript>();

            return crashScript;
        }

        #endregion

        /// <summary>
        /// The deal object is told first, then child objects are removed, and the object is
        /// returned to the pool.
        /// </summary>
        public void DestroyGameObject()
        {
            m_deal.OnDestroy();
            RemoveDrawCollider();
            GameObjectPool.Destroy(gameObject, true, true);
        }

        /// <summary>
        /// Object.Destroy is deferred until the end of the frame, so childCount stays the same
        /// during the loop and every child is visited.
        /// </summary>
        private void RemoveDrawCollider()
        {
            if (transform.childCount == 0)
            {
                return ;
            }

            for (int i = 0; i < transform.childCount; ++i)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Pushes a pullable target along the horizontal direction toward position, rotated by
        /// m_angle. Within 1.2 units it rotates by 90 degrees instead, or stops if isRotate is
        /// false. The push length is distance, because the direction is normalised first.
        /// </summary>
        public void Pull(CreatureScript target, float distance, Vector3 position, bool isRotate = true)
        {
            if (Util.IsNull(target))
            {
                return ;
            }

            if (target.CanBePulled())
            {
                Vector3 vecDir = position - target.Position;
                Vector2 toCreature = new Vector2(vecDir.x, vecDir.z);

                if (toCreature.magnitude < 1.2f)
                {
                    if (isRotate)
                    {
                        CommonMath.Rotate(ref toCreature, 90f);
                    }
                    else
                    {
                        return ;
                    }
                }
                else
                {
                    CommonMath.Rotate(ref toCreature, m_angle);
                }

                toCreature.Normalize();
                target.ToCenter = toCreature;
                target.Push(toCreature * distance);
            }
        }

        #endregion

        #endregion

        #region Enums

        /// <summary>
        /// Target filter values read in GetHitTarget. Unity stores enum fields by their integer
        /// values, so these numbers must stay stable.
        /// </summary>
        public enum AffectType
        {
            ToEnemy = 0,
            ToAll = 1,
            ToAllExceptMe = 2,
        }

        /// <summary>
        /// Source transform for attached hit effects, chosen in ProcessHit.
        /// </summary>
        public enum DealHitEffectSrc
        {
            Deal = 0,
            Attacker = 1,
        }

        /// <summary>
        /// Every value has its own case in CreateDeal. The explicit numbers are what serialized
        /// prefabs hold, so renumbering an entry changes which deal existing prefabs build.
        /// </summary>
        public enum DealType
        {
            Bullet = 0,
            Explosion = 1,
            Melee = 2,
            MeleeArea = 3,
            MeleeAreaAttached = 4,
            Stick = 5,
            ChasingBullet = 6,
            Pull = 7,
            StickMulti = 8,
            ExplosionGrowing = 9,
            DamageZone = 10,
            Circle = 11,
            Throw = 12,
            MeleeOrb = 13,
            BlackHole = 14,
            ChainLightning = 15,
            KineticPull = 16,
            Multi = 17,
            Donut = 18,
            BeamDeal = 19,
            ThrowMemorizeDeal = 20,
            BoxDeal = 21,
            RandomBulletDeal = 22,
            MoveDeal = 23,
            RandomGroundDeal = 24,
            OneForAll = 25,
        }

        #endregion
    }
}
