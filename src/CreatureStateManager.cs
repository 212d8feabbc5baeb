/*
 * Keeps three slots for one creature: the running state, a waiting next state and a reserved
 * state, with a default state behind them. Update runs the current state, tries the waiting one,
 * and on Finished falls back from next to reserved to default. Requests reach a state in two ways:
 * SetNextState applies the priority test, while StartState swaps at once, as deaths, spawns,
 * falls, counters, sticks, riding and end-of-battle poses do. The release methods only mark the
 * matching current state finished, so the switch happens on a later Update.
 */
using System;
using Assets.Script.Engine;
using CreatureStates;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Runs the states of one creature. A requested state starts at once when its priority is at
/// least the current one's (or the current one has finished); otherwise it waits as the next
/// state until the current one finishes or ForceNextState is called. A finished state without a
/// successor gives way to the default state (standing).
/// </summary>
public class CreatureStateManager
{
	protected readonly CreatureScript m_creature;
	/// <summary>
	/// The same instance is restarted each time a finished state has no successor, so it goes
	/// through Start and End many times.
	/// </summary>
	protected readonly ICreatureState m_defaultState;
	protected ICreatureState m_state;
	/// <summary>
	/// Read after m_nextState when a state finishes or ForceNextState runs, and cleared whenever
	/// one of them uses it, and by Die and Revive.
	/// </summary>
	protected ICreatureState m_reservedState;
	protected ICreatureState m_nextState;

	public CreatureStateManager(CreatureScript creature, ICreatureState defaultState)
	{
		m_creature = creature;
		m_defaultState = defaultState ?? new StandState(creature);
		// A NullState keeps m_state non-null, so Update and the priority checks work before any
		// state has been requested.
		m_state = new NullState();
	}

	public ICreatureState CurrentState
	{
		get { return m_state; }
	}

	public CreatureStateType CurrentStateType
	{
		get { return m_state.Type; }
	}

	public bool IsDoingStateProgram
	{
		// True only for an ActingState above priority 0, such as a defeat reaction (10); an Acting
		// call with priority 0 does not count.
		get { return m_state is ActingState && ((ActingState)m_state).Priority > 0; }
	}

	public virtual void Update()
	{
		m_state.Update();
		// Runs after the current Update, so a state that finished this frame lets a waiting one
		// start now rather than a frame later.
		TryChangeNextState();
		if (m_state.Finished)
		{
			// With the base TryChangeNextState a waiting state has already started by this point,
			// so this usually picks the reserved or default state.
			ICreatureState next = m_nextState ?? m_reservedState ?? m_defaultState;
			m_reservedState = null;
			StartState(next);
		}
	}

	/// <summary>Starts the waiting next state once the current one allows it.</summary>
	protected virtual void TryChangeNextState()
	{
		if (m_nextState == null)
			return;
		// The same test as SetNextState, repeated each frame: a waiting Knockback (14) starts once
		// a Defeat (10) ends, or at once if the current state drops to StateCancelable (4).
		if (m_state.Finished || m_nextState.Priority >= m_state.Priority)
		{
			ICreatureState next = m_nextState;
			StartState(next);
		}
	}

	/// <summary>Ends the current state and starts the given one, whatever their priorities.</summary>
	protected void ForceSetNextState(ICreatureState nextState)
	{
		ICreatureState previous = m_state;
		// m_state changes before End and Start run, so code they trigger already sees the new
		// CurrentState; the old state always ends before the new one starts.
		m_state = nextState;
		previous.End();
		nextState.Start();
	}

	/// <summary>Drops the waiting next state and starts the given one at once.</summary>
	void StartState(ICreatureState state)
	{
		// Clearing first keeps a queued state from overriding the one just forced in on the next
		// TryChangeNextState.
		m_nextState = null;
		ForceSetNextState(state);
	}

	/// <summary>
	/// Starts the state now when its priority allows it, or keeps it as the next state; false
	/// when a waiting state of higher priority keeps it out.
	/// </summary>
	protected virtual bool SetNextState(ICreatureState nextState)
	{
		// Equal priority counts, so a new Attack (2) replaces a running Attack at once.
		if (m_state.Finished || nextState.Priority >= m_state.Priority)
		{
			StartState(nextState);
			return true;
		}
		// A waiting priority-0 move is dropped first, and && stops before reading the emptied
		// slot. Example: current Knockdown (20) with Defeat (10) waiting: a new Attack (2) is
		// refused, while a Knockback (14) or another Defeat takes the slot.
		if (m_nextState != null && !ClearNextStateIfOverridable() && m_nextState.Priority > nextState.Priority)
			return false;
		m_nextState = nextState;
		return true;
	}

	/// <summary>Drops a waiting next state that a normal move may replace.</summary>
	protected virtual bool ClearNextStateIfOverridable()
	{
		if (m_nextState != null && m_nextState.Priority == 0)
		{
			m_nextState = null;
			return true;
		}
		return false;
	}

	/// <summary>Starts the waiting next state now; with ignorePriority also over a stronger current state.</summary>
	public void ForceNextState(bool ignorePriority)
	{
		ICreatureState next = m_nextState ?? m_reservedState;
		if (next == null)
			return;
		// Without ignorePriority a weaker state keeps waiting: an Attack (2) queued under a Stun
		// (22) stays queued, not dropped.
		if (!ignorePriority && !m_state.Finished && next.Priority < m_state.Priority)
			return;
		// Cleared even when the state came from m_nextState, so the reserved state is discarded
		// too.
		m_reservedState = null;
		StartState(next);
	}

	#region Moves

	public void Stand(bool force)
	{
		var stand = new StandState(m_creature);
		// With force the stand skips the priority test; otherwise it goes through SetNextState
		// like any request.
		if (force)
		{
			StartState(stand);
		}
		else
			SetNextState(stand);
	}

	public void MoveToPosition(Vector3 destination)
	{
		SetNextState(new MoveState(m_creature, CreatureStateType.MoveToPosition, destination, 0f));
	}

	public void MoveDirection(float rotationY)
	{
		SetNextState(new MoveState(m_creature, CreatureStateType.MoveDirection, Vector3.zero, rotationY));
	}

	/// <summary>A few steps forward, as a threat.</summary>
	public void Advance()
	{
		// Turns world forward by the creature's yaw: at RotationY 90 this is (1,0,0), so the
		// target lies 2 units along +x.
		Vector3 forward = Quaternion.Euler(0f, m_creature.RotationY, 0f) * Vector3.forward;
		SetNextState(new MoveState(m_creature, CreatureStateType.Advance, m_creature.Position + forward * 2f, m_creature.RotationY));
	}

	public void Threaten()
	{
		SetNextState(new ThreatenState(m_creature));
	}

	public void Spawn(AttackTable.Deal[] deals, Action onSpawnEnd, bool playAnimation, bool sendPacket)
	{
		StartState(new SpawnState(m_creature, deals, onSpawnEnd, playAnimation, sendPacket));
	}

	public void Acting(string[] animationNames, bool loop, float maintainTime, int priority, bool invincible, bool lockUserControl, bool sendPacket, Action onEnd)
	{
		SetNextState(new ActingState(m_creature, animationNames, loop, maintainTime, priority, invincible, lockUserControl, sendPacket, onEnd));
	}

	public void Fall(NetID attackerNetID, Vector3 position, float rotationY)
	{
		StartState(new FallingState(m_creature, attackerNetID, position, rotationY));
	}

	#endregion

	#region Guard and attack

	public void GuardStart()
	{
		// Skipping here keeps repeated calls from restarting a running guard.
		if (m_state.Type == CreatureStateType.Guard)
			return;
		SetNextState(new GuardState(m_creature));
	}

	public void GuardEnd()
	{
		var guard = m_state as GuardState;
		// Only a running GuardState is released; a guard still waiting in m_nextState is left
		// queued.
		if (guard != null)
			guard.Release();
	}

	public void GuardCounter(CreatureScript attacker, float rotationY)
	{
		StartState(new GuardCounterState(m_creature, attacker, rotationY));
	}

	public void Blocked(float rotationY)
	{
		SetNextState(new ActingState(m_creature, new[] { "blocked" }, false, 0f, (int)StatePriority.Defeat, false, false, true, null, CreatureStateType.Blocked, rotationY));
	}

	public bool Attack(AttackState attackState)
	{
		// True both when the attack starts now and when it only waits; false only when a stronger
		// waiting state refuses it.
		return SetNextState(attackState);
	}

	public void GroggySkillFail()
	{
		SetNextState(new GroggySkillFailState(m_creature));
	}

	#endregion

	#region Hits

	/// <summary>
	/// Turns a hit's outcome into the reaction state: groggy results first, then the defeat
	/// kinds. A creature already down (dead or sleeping) does not react.
	/// </summary>
	public void OnDealResult(float rotationY, DefeatType defeatType, GroggyType groggyType, bool isLongRange,
		CreatureScript attacker, float flyingTimeRate, float flyingHeight, bool isFlyingSmash,
		float groundTime, bool standImmediate, bool freezeHighPriority, float knockdownDistance, float groggydownDistance)
	{
		// Dead and both sleep states ignore hits, so no reaction is queued behind them.
		if (m_state.Type == CreatureStateType.Dead || m_state.Type == CreatureStateType.DeepSleep || m_state.Type == CreatureStateType.TankDeepSleep)
			return;

		// A groggy result takes the hit; the defeat type of the same hit is ignored.
		if (groggyType != GroggyType.None)
		{
			if (groggyType == GroggyType.GroggyDown)
				SetNextState(new GroggyDownState(m_creature, attacker, rotationY, isLongRange, groundTime, groggydownDistance));
			else if (groggyType == GroggyType.Groggy && m_creature.GroggyInfo == GroggyInfo.Groggy2InsteadGroggy)
				SetNextState(new Groggy2State(m_creature, attacker, isLongRange, groundTime));
			else
				SetNextState(new GroggyState(m_creature, attacker, rotationY, groggyType, isLongRange, groundTime));
			return;
		}

		// A groggy creature stays groggy and only flinches.
		var groggy = m_state as GroggyState;
		if (groggy != null && defeatType != DefeatType.None)
		{
			groggy.OnDefeat();
			return;
		}

		var inTheAir = m_state as InTheAirState;
		// A creature in the air takes the hit through OnHit instead of a new state;
		// DefeatType.None passes both checks.
		if (inTheAir != null && defeatType != DefeatType.None)
		{
			inTheAir.OnHit();
			return;
		}

		// DefeatType.None and types without a case queue nothing.
		switch (defeatType)
		{
			case DefeatType.Defeat:
			case DefeatType.DefeatOverridable:
				SetNextState(new ActingState(m_creature, new[] { "defeat" }, false, 0f, (int)StatePriority.Defeat, false, false, false, null, CreatureStateType.Defeat, rotationY));
				break;
			case DefeatType.Knockback:
				SetNextState(new KnockbackState(m_creature, attacker, rotationY, isLongRange));
				break;
			case DefeatType.Knockdown:
				SetNextState(new KnockdownState(m_creature, attacker, rotationY, KnockdownGroundTime(groundTime), isLongRange, standImmediate, knockdownDistance));
				break;
			case DefeatType.FlyingDefeat:
				// Airborne only with a positive flying time, and a smash lands as a knockdown;
				// otherwise the hit becomes a knockdown on the ground.
				if (flyingTimeRate > 0f)
					SetNextState(new InTheAirState(m_creature, attacker, flyingTimeRate, flyingHeight, isFlyingSmash ? DefeatType.Knockdown : DefeatType.None, GroggyType.None));
				else
					SetNextState(new KnockdownState(m_creature, attacker, rotationY, KnockdownGroundTime(groundTime), isLongRange, standImmediate, knockdownDistance));
				break;
			case DefeatType.Freeze:
				// groundTime is the freeze length, and 0 freezes until ReleaseFreeze; the flag
				// raises its priority from Stun (22) to Groggy2 (28).
				SetNextState(new FreezeState(m_creature, groundTime, freezeHighPriority));
				break;
			case DefeatType.Stun:
				SetNextState(groundTime > 0f
					? new StunState(m_creature, rotationY, isLongRange, false, groundTime)
					: new StunState(m_creature, rotationY, isLongRange));
				break;
			case DefeatType.GuardDefeat:
				SetNextState(new GuardDefeatState(m_creature, rotationY, isLongRange));
				break;
		}
	}

	/// <summary>Ground time of a knockdown: the given one, else one second, plus IncKnockdownTime.</summary>
	private float KnockdownGroundTime(float groundTime)
	{
		// Example: groundTime 0 with IncKnockdownTime 0.5 gives 1.5 seconds; groundTime 2 gives
		// 2.5.
		float time = groundTime > 0f ? groundTime : 1f;
		return time + m_creature.Stat.IncKnockdownTime.Float;
	}

	public bool IsGroggyRidableState()
	{
		var groggy = m_state as GroggyState;
		return groggy != null && groggy.IsRidable;
	}

	public void ReleaseInTheAir()
	{
		var inTheAir = m_state as InTheAirState;
		if (inTheAir != null)
			inTheAir.Finish();
	}

	/// <summary>
	/// Release marks the freeze finished and Update then moves on; nothing happens when the
	/// creature is not frozen.
	/// </summary>
	public void ReleaseFreeze()
	{
		var freeze = m_state as FreezeState;
		if (freeze != null)
			freeze.Release();
	}

	#endregion

	#region Sticks

	public void Stick(Transform holder)
	{
		// StickedState also finishes on its own once its holder is destroyed.
		StartState(new StickedState(m_creature, holder));
	}

	public void ReleaseStick()
	{
		var sticked = m_state as StickedState;
		if (sticked != null)
			sticked.Release();
	}

	#endregion

	#region End of life

	public void Die(DefeatType defeatType, NetID attackerNetID, bool killRecording, bool playAnimation)
	{
		// Together with StartState clearing the next state, this leaves nothing queued to run
		// after death.
		m_reservedState = null;
		StartState(new DeadState(m_creature, defeatType, attackerNetID, killRecording, playAnimation));
	}

	public void DeepSleep(float rotationY, NetID attackerNetID)
	{
		StartState(new DeepSleepState(m_creature, rotationY, attackerNetID));
	}

	public void TankDeepSleep()
	{
		StartState(new TankDeepSleepState(m_creature));
	}

	public void Revive()
	{
		m_reservedState = null;
		// Priority Dead + 1 (41) puts the revival above every state up to Dead; through
		// SetNextState only Victory and Lose (43) can still replace it.
		StartState(new ActingState(m_creature, new[] { "revive" }, false, 0f, (int)StatePriority.Dead + 1, true, false, false, null, CreatureStateType.Revive, m_creature.RotationY));
	}

	public void Victory(bool playSound, float actionSpeedFactor)
	{
		StartState(new VictoryState(m_creature, playSound, actionSpeedFactor));
	}

	public void Lose()
	{
		StartState(new LoseState(m_creature));
	}

	#endregion

	#region Riding

	/// <summary>The rider sits on the mount until Unride.</summary>
	public void Ride(CreatureScript ridable)
	{
		StartState(new RidingState(m_creature, ridable));
	}

	public void Unride()
	{
		var riding = m_state as RidingState;
		if (riding != null)
			riding.Release();
	}

	public void RidableGetOn()
	{
		// Getting on and off use the Riding priority (30), so only requests of 30 or more cut them
		// short.
		SetNextState(new ActingState(m_creature, new[] { "get_on" }, false, 0f, (int)StatePriority.Riding, true, false, false, null, CreatureStateType.RidableGetOn, m_creature.RotationY));
	}

	public void RidableGetOff()
	{
		SetNextState(new ActingState(m_creature, new[] { "get_off" }, false, 0f, (int)StatePriority.Riding, true, false, false, null, CreatureStateType.RidableGetOff, m_creature.RotationY));
	}

	public void OnRidableRun()
	{
		// Plays only while the rider is in RidingState; otherwise the call is ignored.
		var riding = m_state as RidingState;
		if (riding != null)
			riding.Play("ride_run");
	}

	public void OnRidableStand()
	{
		var riding = m_state as RidingState;
		if (riding != null)
			riding.Play("ride_stand");
	}

	public void OnRidableAttack()
	{
		var riding = m_state as RidingState;
		if (riding != null)
			riding.Play("ride_attack");
	}

	#endregion
}
