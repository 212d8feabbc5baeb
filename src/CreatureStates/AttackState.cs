/*
 * Start flags the creature as attacking and sets the option group for the button, then Begin plays
 * the animation, faces the target and sends the start packet. Update turns frame time into attack
 * time and fires each hit whose timing has passed, through the sequencer. ContinueNextHit can swap
 * in the combo's next attack and restart the timeline. End restores speed and option group, then
 * informs the sequencer and the creature.
 */
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// One attack being played: its animation runs at the attack speed and each hit fires its
	/// deals when its timing comes. It finishes when the animation is over and every hit has
	/// fired; a combo's next attack can take over before that.
	/// </summary>
	public class AttackState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly AttackSequencer m_sequencer;
		/// <summary>
		/// Not readonly, because ContinueNextHit replaces it with the combo's next attack.
		/// </summary>
		private AttackTable.Attack m_attack;
		private readonly int m_skillIndex;
		private readonly CombatButtonType m_buttonType;
		private readonly ITarget m_target;
		private readonly AttackType m_attackType;
		private float m_elapsedTime;
		private int m_nextHitIndex;

		public AttackState(CreatureScript creature, AttackSequencer sequencer, AttackTable.Attack attack, int skillIndex,
			CombatButtonType buttonType, ITarget target, AttackType attackType)
		{
			m_creature = creature;
			m_sequencer = sequencer;
			m_attack = attack;
			m_skillIndex = skillIndex;
			m_buttonType = buttonType;
			m_target = target;
			m_attackType = attackType;
		}

		public AttackTable.Attack AttackInfo
		{
			get { return m_attack; }
		}

		public int SkillIndex
		{
			get { return m_skillIndex; }
		}

		public int HitIndex
		{
			// The index of the last hit fired, or -1 before any hit.
			get { return m_nextHitIndex - 1; }
		}

		public CombatButtonType ButtonType
		{
			get { return m_buttonType; }
		}

		public AttackType AttackType
		{
			get { return m_attackType; }
		}

		public CreatureStateType Type { get { return CreatureStateType.Attack; } }

		public int Priority
		{
			// Normal attacks take the attack priority and every other type takes the skill
			// priority.
			get { return m_attackType == AttackType.Normal ? (int)StatePriority.Attack : (int)StatePriority.Skill; }
		}

		public bool Finished { get; private set; }
		public bool CanWarp { get { return false; } }

		/// <summary>
		/// Takes over the next attack of the combo without leaving the state; false when the
		/// other attack is not this one's follow-up.
		/// </summary>
		public bool ContinueNextHit(AttackState next)
		{
			// Only the exact object named as this attack's next attack is accepted.
			if (next == null || m_attack.m_nextAttack == null || !ReferenceEquals(next.m_attack, m_attack.m_nextAttack))
				return false;
			m_attack = next.m_attack;
			// Begin restarts the timer and hit index and sends a fresh start packet for the new
			// attack.
			Begin();
			return true;
		}

		public void Start()
		{
			m_creature.IsNormalAttacking = m_attackType == AttackType.Normal;
			m_creature.IsSkilling = m_attackType != AttackType.Normal;
			m_creature.CurrentOptionGroup = OptionGroupOf(m_buttonType);
			Begin();
		}

		private void Begin()
		{
			m_elapsedTime = 0f;
			m_nextHitIndex = 0;
			Finished = false;
			// The creature turns to the target only when the target is alive.
			if (m_target != null && !m_target.IsDead)
				m_creature.RotationY = CommonMath.GetRotationY(m_creature.Position, m_target.Position);
			// The animation plays at the attack speed, which Update applies again each frame.
			m_creature.AnimationSpeed = m_creature.Stat.AttackSpeed.Float;
			m_creature.PlayAnimation(m_attack.m_animationName, true);
			m_creature.SendPacket(new AttackStartPacket
			{
				NetID = m_creature.NetID,
				Position = m_creature.Position,
				RotationY = m_creature.RotationY,
				AttackType = m_attackType,
				SkillIndex = m_skillIndex,
				HitIndex = 0,
				TargetNetID = m_target != null ? m_target.NetID : NetID.Invalid,
			});
		}

		private static OptionGroup OptionGroupOf(CombatButtonType buttonType)
		{
			switch (buttonType)
			{
				case CombatButtonType.NormalAttack: return OptionGroup.NormalAttack;
				case CombatButtonType.Skill1: return OptionGroup.Skill1;
				case CombatButtonType.Skill2: return OptionGroup.Skill2;
				case CombatButtonType.Command: return OptionGroup.Command;
				default: return OptionGroup.None;
			}
		}

		public void Update()
		{
			if (Finished)
				return;
			m_creature.AnimationSpeed = m_creature.Stat.AttackSpeed.Float;
			// Time is scaled by attack speed, so hit timings are in unscaled animation time; at
			// speed 1.5 and a 0.02 s frame the timer gains 0.03, and a hit timed at 0.3 fires
			// after 10 frames, 0.2 s.
			m_elapsedTime += Engine.Instance.DeltaTime * m_creature.Stat.AttackSpeed.Float;
			AttackTable.Hit[] hits = m_attack.m_hits ?? new AttackTable.Hit[0];
			// Several hits can fire in one frame when a long frame passes more than one timing.
			while (m_nextHitIndex < hits.Length && hits[m_nextHitIndex].m_timing <= m_elapsedTime)
			{
				AttackTable.Hit hit = hits[m_nextHitIndex];
				m_nextHitIndex++;
				// Only the controlling client fires hits; others just move the index on so the
				// state can finish.
				if (m_creature.IsUnderMyControl)
					m_sequencer.FireHit(m_attack, hit, m_target);
			}
			// The state finishes only when every hit has passed and the animation is over.
			if (m_nextHitIndex >= hits.Length && m_creature.IsAnimationOver)
				Finished = true;
		}

		public void End()
		{
			// The speed is reset before the sequencer and the creature are told, so they see the
			// creature at normal speed.
			m_creature.AnimationSpeed = 1f;
			m_creature.CurrentOptionGroup = OptionGroup.None;
			m_sequencer.OnAttackStateEnd(this);
			m_creature.OnAttackEnd(m_skillIndex, m_buttonType, m_attack.m_attackPriority);
		}
	}
}
