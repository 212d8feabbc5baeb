using CreatureStates;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Starts a creature's attacks and combos, remembers which attack, skill and hit is running,
	/// and fires the deals of each hit with the creature's offence.
	/// </summary>
	public class AttackSequencer
	{
		private readonly CreatureScript m_creature;
		private AttackState m_current;
		private bool m_waiting;

		public AttackSequencer(CreatureScript creature)
		{
			m_creature = creature;
		}

		public AttackType CurrentAttackType
		{
			get { return m_current != null ? m_current.AttackType : AttackType.Normal; }
		}

		public CombatButtonType CurrentCombatButton
		{
			get { return m_current != null ? m_current.ButtonType : CombatButtonType.None; }
		}

		public int CurrentSkillIndex
		{
			get { return m_current != null ? m_current.SkillIndex : -1; }
		}

		public int CurrentHitIndex
		{
			get { return m_current != null ? m_current.HitIndex : -1; }
		}

		/// <summary>
		/// Starts the attack, or chains it as the combo follow-up of the running one; false while
		/// the creature waits for a Groggy2 result or the state cannot start.
		/// </summary>
		public bool Launch(AttackTable.Attack attack, int skillIndex, CombatButtonType buttonType, ITarget target, AttackType attackType)
		{
			if (attack == null || m_waiting || m_creature.IsDead)
				return false;
			var state = new AttackState(m_creature, this, attack, skillIndex, buttonType, target, attackType);
			if (m_current != null && m_creature.CurrentStateType == CreatureStateType.Attack && m_current.ContinueNextHit(state))
				return true;
			if (!m_creature.StartAttackState(state))
				return false;
			m_current = state;
			return true;
		}

		/// <summary>Attacks may start again after a Groggy2 wait (also when a continued skill is let go).</summary>
		public void WaitOver()
		{
			m_waiting = false;
		}

		public void OnAttackStateEnd(AttackState state)
		{
			if (ReferenceEquals(state, m_current))
				m_current = null;
		}

		public void FireHit(AttackTable.Attack attack, AttackTable.Hit hit, ITarget target)
		{
			if (hit.m_deals == null)
				return;
			float percent = Judge.GetTotalDamageAdjustPercent(attack.m_damageAdjustPercent, hit.m_damageAdjustPercent, 100f);
			var groggyTarget = target as CreatureScript;
			bool isGroggyAttack = !Util.IsNull(groggyTarget) && groggyTarget.GroggyType != GroggyType.None;
			// Hitting a Groggy2 boss registers the hit; the attacker then waits for the outcome.
			if (isGroggyAttack && groggyTarget.CurrentStateType == CreatureStateType.Groggy2)
			{
				groggyTarget.NotifyIamAttackingWaiting(m_creature);
				groggyTarget.NotifyIamAttackingMore(m_creature);
				m_waiting = true;
			}
			foreach (AttackTable.Deal deal in hit.m_deals)
				FireDeal(deal, hit, attack.m_attackPriority, percent * deal.m_damageAdjustPercent / 100f, target, isGroggyAttack, attack.m_nullifyTargetInvincible);
		}

		public void FireDeal(AttackTable.Deal deal, AttackTable.Hit hit, AttackTable.AttackPriority attackPriority, float damageAdjustPercent, ITarget target, bool isGroggyAttack)
		{
			FireDeal(deal, hit, attackPriority, damageAdjustPercent, target, isGroggyAttack, false);
		}

		private void FireDeal(AttackTable.Deal deal, AttackTable.Hit hit, AttackTable.AttackPriority attackPriority, float damageAdjustPercent, ITarget target, bool isGroggyAttack, bool nullifyTargetInvincible)
		{
			if (deal == null || deal.m_dealPrefab == null)
				return;
			Quaternion rotation = Quaternion.Euler(0f, m_creature.RotationY, 0f);
			Vector3 position = m_creature.Position + rotation * deal.PositionOffset;
			GameObject dealObject = GameObjectPool.Instantiate(deal.m_dealPrefab, position, rotation, true);
			DealDefineScript dealDefine = dealObject.GetComponent<DealDefineScript>();
			if (dealDefine == null)
				return;
			dealDefine.Initialize(m_creature, m_creature.Stat.TotalOffence.Int, damageAdjustPercent, attackPriority,
				nullifyTargetInvincible, hit, deal, target, isGroggyAttack, hit.DisableCounterAttack);
		}
	}
}
