using UnityEngine;

namespace Assets.Script.Engine.AI
{
	/// <summary>
	/// The combat AI of a creature that nobody steers: every think interval it picks the nearest
	/// enemy in sight (or whoever hit it), walks up to it and attacks with a ready skill or its
	/// normal attack; without an enemy it walks back to where it started.
	/// </summary>
	public class CreatureAI
	{
		public const float ThinkInterval = 0.3f;
		public const float SightRange = 15f;
		public const float AttackRange = 2f;

		private readonly CreatureScript m_creature;
		private CreatureScript m_target;
		private float m_thinkTimer;
		private int m_nextSkill;

		public CreatureAI(CreatureScript creature)
		{
			m_creature = creature;
		}

		public bool Paused { get; set; }

		public CreatureScript Target
		{
			get { return m_target; }
		}

		public void Update()
		{
			if (Paused || m_creature.IsDead || !m_creature.Activate)
				return;
			m_thinkTimer -= Engine.Instance.DeltaTime;
			if (m_thinkTimer > 0f)
				return;
			m_thinkTimer = ThinkInterval;
			Think();
		}

		private void Think()
		{
			CreatureStateType state = m_creature.CurrentStateType;
			bool free = state == CreatureStateType.Stand || CreatureStateTypeHelper.IsMoveState(state);
			if (!free)
				return;

			if (m_target == null || !m_creature.IsAttackable(m_target))
				m_target = TargetFinder.FindNearestEnemy(m_creature, SightRange);

			if (m_target == null)
			{
				if (Vector3.Distance(m_creature.Position, m_creature.StartPosition) > 1f)
					m_creature.MoveToPosition(m_creature.StartPosition);
				return;
			}

			float distance = Vector3.Distance(m_creature.Position, m_target.Position) - m_target.Radius - m_creature.Radius;
			if (distance > AttackRange)
			{
				m_creature.MoveToPosition(m_target.Position);
				return;
			}

			m_creature.RotationY = CommonMath.GetRotationY(m_creature.Position, m_target.Position);
			if (!TrySkill())
				m_creature.NormalAttack(m_target);
		}

		/// <summary>Tries the creature's skills in turn; false when none could start.</summary>
		private bool TrySkill()
		{
			for (int i = 0; i < 4; i++)
			{
				int skillIndex = m_nextSkill++;
				AttackTable.Attack skill = m_creature.GetSkill(skillIndex);
				if (skill == null)
				{
					m_nextSkill = 0;
					return false;
				}
				if (m_creature.Skill(skillIndex, CombatButtonType.Skill1, -1, m_target))
					return true;
			}
			return false;
		}

		public void OnAttackEnd(int skillIndex, bool isAvoid)
		{
			m_thinkTimer = 0f;
		}

		/// <summary>Turns to whoever hit it when it had no one; returns whether the hit was dodged (never).</summary>
		public bool OnDamaged(CreatureScript attacker, int damage, bool disableCounterAttack)
		{
			if (m_target == null && !Util.IsNull(attacker) && m_creature.IsEnemy(attacker))
				m_target = attacker;
			return false;
		}

		public void ClearPreviousTarget(ITarget target)
		{
			if (ReferenceEquals(m_target, target))
				m_target = null;
		}

		public void CreateDefaultTargetFinder()
		{
			m_target = null;
		}
	}
}
