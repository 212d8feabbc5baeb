/*
 * Keeps a tank in deep sleep: it is invincible, untargetable and unhittable, and moves at its
 * stored speed times a formula-table factor. A PathDriver is rebuilt whenever TheTargetScript's
 * target changes outside siege mode and sets the tank's facing each update. After the revive time
 * from the formula table has elapsed, the tank revives in place and the state finishes. End
 * releases the invincibility handle, clears the flags, restores the stored move speed and clears
 * IsDeepSleep.
 */
using Assets.Script.Common;
using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
	public class TankDeepSleepState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly TheTargetScript m_theTargetScript;
		private PathDriver m_pathDriver;
		private float m_elpasedTime;
		private float m_moveSpeed;
		private float m_destRotationY;
		private ITarget m_target;
		private Handle m_invincibleHandle;
		public TankDeepSleepState(CreatureScript creature)
		{
			m_creature = creature;
			m_theTargetScript = m_creature.GetComponent<TheTargetScript>();
		}
		public CreatureStateType Type { get { return CreatureStateType.TankDeepSleep; } }
		public int Priority { get { return 36; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return false; } }
		public void Start()
		{
			// Invincibility lasts until End releases this handle.
			m_invincibleHandle = m_creature.LockInvincible(float.MaxValue, false);
			m_creature.ExcludeToBeTarget = true;
			m_creature.NoBeHit = true;
			// The speed is saved before clearing so End can rebuild it. Example: speed 4 with a
			// factor of 0.5 stacks 2.
			m_moveSpeed = m_creature.Stat.MoveSpeed.Float;
			m_creature.Stat.MoveSpeed.Clear();
			m_creature.Stat.MoveSpeed.StackFloatBase(m_moveSpeed * FormulaTable.Get(FormulaDataTitle.GuildWarFare_TankDeepSleep_MoveSpeedFactor).Value);
			m_elpasedTime = 0f;
			// Falls back to the current facing while no path driver exists yet.
			m_destRotationY = m_pathDriver != null ? m_pathDriver.GetRotationY() : m_creature.RotationY;
		}
		public void Update()
		{
			if(Finished) return;
			SetTarget();
			UpdatePathDreiver();
			m_elpasedTime += Engine.Instance.DeltaTime;
			// Measured in engine delta time. Finishing is set before Revive, so later updates
			// return early.
			if(m_elpasedTime > FormulaTable.Get(FormulaDataTitle.GuildWarFare_TankRevive_Time).Value)
			{
				Finished = true;
				m_creature.Revive(m_creature.Position, m_creature.RotationY, 10000);
			}
		}
		/// <summary>
		/// Animation speed follows the reduced move speed. Driver states other than Moving and
		/// TurningPoint keep the last rotation, and that rotation is applied to both actual and
		/// input rotation.
		/// </summary>
		private void UpdatePathDreiver()
		{
			if(m_pathDriver != null)
			{
				m_creature.AnimationSpeed = m_creature.Stat.MoveSpeed.Float;
				PathDriverState state = m_pathDriver.Update();
				switch(state)
				{
				case PathDriverState.Moving:
					{
						m_destRotationY = m_pathDriver.GetRotationY();
						break;
					}
				case PathDriverState.TurningPoint:
					{
						m_destRotationY = m_pathDriver.GetRotationY();
						SendPacket();
						break;
					}
				}
				m_creature.RotationY = m_destRotationY;
				m_creature.InputRotationY = m_destRotationY;
			}
		}
		private void SendPacket()
		{}
		public void End()
		{
			m_creature.UnlockInvincible(m_invincibleHandle);
			m_creature.ExcludeToBeTarget = false;
			m_creature.NoBeHit = false;
			m_creature.Stat.MoveSpeed.Clear();
			m_creature.Stat.MoveSpeed.StackFloatBase(m_moveSpeed);
			m_creature.IsDeepSleep = false;
		}
		/// <summary>
		/// A new driver is built only when the target reference changes; the same target keeps its
		/// driver and its progress.
		/// </summary>
		private void SetTarget()
		{
			if(m_creature.IsTankSiegeMode) return;
			if(m_theTargetScript.Target == null) return;
			if(m_target == m_theTargetScript.Target) return;
			m_target = m_theTargetScript.Target;
			m_pathDriver = new PathDriver(m_creature);
		}
	}
}
