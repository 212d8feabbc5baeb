using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The data that describes attacks: an Attack plays one animation and fires Hits at set
	/// times; every Hit spawns Deals (the objects that actually hurt), and Deals may carry a buff.
	/// </summary>
	public static class AttackTable
	{
		/// <summary>
		/// How strong an attack is against reactions and bosses. The numbers go over the network.
		/// </summary>
		public enum AttackPriority
		{
			Normal = 0,
			Rare = 1,
			Skill = 2,
			Groggy = 3,
			Avoid = 4
		}

		/// <summary>What a hit does to a guarding target.</summary>
		public enum WhenEnemyGuard
		{
			BlockedByGuard,
			BlockingButNoBlocked,
			BreakGuard,
			IgnoreGuard
		}

		[Serializable]
		public class Attack
		{
			public string m_animationName = "attack";
			public AttackPriority m_attackPriority = AttackPriority.Normal;
			public AttackType m_attackType = AttackType.Normal;
			public CombatButtonType m_combatButtonType = CombatButtonType.NormalAttack;
			/// <summary>Damage of the whole attack in percent of the attacker's offence.</summary>
			public float m_damageAdjustPercent = 100f;
			public bool m_nullifyTargetInvincible;
			/// <summary>Range in which an AI starts this attack.</summary>
			public float m_range = 2f;
			public Hit[] m_hits = new Hit[0];
			/// <summary>The attack that may follow this one while it plays (a combo), or null.</summary>
			public Attack m_nextAttack;
			public bool HasDetachHit;
		}

		[Serializable]
		public class Hit
		{
			/// <summary>Seconds after the attack starts at which the deals are spawned.</summary>
			public float m_timing;
			public float m_damageAdjustPercent = 100f;
			public Deal[] m_deals = new Deal[0];
			public bool AnimationPause;
			public bool AnimationPauseOnce;
			public float PauseTime;
			public bool DisableCounterAttack;
			public bool DisableHitQuake;
			public bool RotateToDealPosition;
			public float StiffTiming;
			public bool TargetDefeatByAttackerDir;
			public WhenEnemyGuard WhenEnemyGuard = WhenEnemyGuard.BlockedByGuard;
		}

		[Serializable]
		public class Deal
		{
			public GameObject m_dealPrefab;
			public float m_damageAdjustPercent = 100f;
			public float MaintainTime = 0.1f;
			public Vector3 PositionOffset;
			public int RandomSeed;
			public bool DoNotKill;
			public DefeatType m_defeat = DefeatType.Defeat;
			public GroggyType m_groggyType = GroggyType.None;
			public int m_additionalGroggyPercent;
			public float m_knockdownDistance;
			public float m_groggydownDistance;
			public float m_flyingTimeRate;
			public float m_flyingMaxHeight;
			public bool m_isFlyingSmash;
			public int m_buffTypeID;
			public int m_buffLevelPerTT;
			public int m_buffProbabilityPerTT;
			public BuffTarget m_buffTarget;
			public BuffTargetMask m_buffTargetMask;
			public BuffInfo.DealFromBuffCondition m_fromBuffCondition;
			public float m_buffRange;
		}

		/// <summary>The buff a deal gives; a buff type id of 0 or less means none.</summary>
		[Serializable]
		public class BuffInfo
		{
			public enum DealFromBuffCondition
			{
				None,
				InitializeOnce,
				FirstHit,
				EveryHit
			}

			public int m_buffTypeID;
			public int m_buffLevelPerTT;
			public int m_buffProbabilityPerTT;
			public BuffTarget m_buffTarget;
			public BuffTargetMask m_buffTargetMask;
			public DealFromBuffCondition m_fromBuffCondition;
			public float m_buffRange;

			public bool InvalidBuff
			{
				get { return m_buffTypeID <= 0; }
			}
		}

		[Serializable]
		public class CommandSkillCondition
		{
			public int CommandSkillID = -1;
			public Attack m_attack;
			/// <summary>Seconds the command button stays lit once the condition is met.</summary>
			public float m_buttonEnableTime = 2f;
		}

		/// <summary>Skill indexes behind the buttons of a class.</summary>
		[Serializable]
		public class ButtonMapping
		{
			public int Skill1 = -1;
			public int Skill2 = -1;
			public int AvoidSkill = -1;
			public int RidableDead = -1;
			public int StrikerInSkill = -1;
			public int StrikerOutSkill = -1;
			public Vector3 StrikerInPositionOffset;
			public float StrikerInRotationYOffset;
		}

		/// <summary>How the camera shakes for a deal: once when it starts and on every hit.</summary>
		[Serializable]
		public class CameraQuake
		{
			public bool m_onInitialize;
			public bool m_onHit;
			public float m_time = 0.2f;
			public float m_power = 0.1f;

			public void OnDealInitialize(CreatureScript attacker)
			{
				if (m_onInitialize)
					Quake(attacker);
			}

			public void OnHit(CreatureScript attacker)
			{
				if (m_onHit)
					Quake(attacker);
			}

			private void Quake(CreatureScript attacker)
			{
				// Only the local player's own attacks shake the camera.
				if (Util.IsNull(attacker) || !attacker.IsMySelf || Engine.Instance.Camera == null)
					return;
				Engine.Instance.Camera.Quake(this);
			}
		}
	}
}
