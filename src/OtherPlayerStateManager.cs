/*
 * Drives state changes for a creature whose states are fed in from outside rather than picked by
 * this manager. Update runs the current state; once it finishes, it switches to a held
 * priority-zero state, or to the default state after more than 0.5 seconds with nothing held.
 * SetNextState continues attack chains, applies non-zero-priority states at once, and holds
 * priority-zero states that cannot yet interrupt the current one.
 */
using Assets.Script.Engine;

public class OtherPlayerStateManager : CreatureStateManager
{
    /// <summary>
    /// Seconds spent finished with nothing held; reset while a state is still running.
    /// </summary>
    private float m_elapsedFinishedTime;
    /// <summary>
    /// Priority-zero state deferred because the current state outranks it; a non-zero-priority
    /// request discards it.
    /// </summary>
    private CreatureStates.ICreatureState m_normalMovePriorityState;

    public OtherPlayerStateManager(Assets.Script.Engine.CreatureScript creature) : base(creature, null) { }

    public override void Update()
    {
        m_state.Update();

        if (m_state.Finished)
        {
            if (m_normalMovePriorityState == null)
            {
                m_elapsedFinishedTime += Assets.Script.Engine.Engine.Instance.DeltaTime;
                // At 0.016 seconds per frame this waits about 32 frames before falling back.
                if (m_elapsedFinishedTime > 0.5f)
                {
                    ForceSetNextState(m_defaultState);
                    m_elapsedFinishedTime = 0;
                }
            }
            else
            {
                ForceSetNextState(m_normalMovePriorityState);
                m_normalMovePriorityState = null;
            }
        }
        else
        {
            // The reserved state is promoted only over a running priority-zero state when nothing
            // is held.
            if (m_normalMovePriorityState == null && m_state.Priority == 0 && m_reservedState != null)
            {
                ForceSetNextState(m_reservedState);
                m_reservedState = null;
            }

            m_elapsedFinishedTime = 0;
        }
    }

    bool ContinueNextHit(CreatureStates.ICreatureState nextState)
    {
        var state = m_state as CreatureStates.AttackState;
        var next = nextState as CreatureStates.AttackState;
        if (state != null && next != null
                && state.ContinueNextHit(next))
        {
            return true;
        }
        return false;
    }

    protected override void TryChangeNextState()
    {
    }

    protected override bool SetNextState(CreatureStates.ICreatureState nextState)
    {
        // An attack continuation returns before any priority checks run.
        if (ContinueNextHit(nextState))
        {
            return true;
        }

        // Only logs; the change below still happens.
        if (m_state.Type == CreatureStateType.Groggy2 && !m_state.Finished)
        {
            UnityEngine.Debug.LogWarning("Try To change Groggy2 State : " + nextState.Type);
        }

        if (nextState.Priority == 0)
        {
            // With nextState at priority zero, this passes only when the current priority is zero
            // or lower, or the current state is Guard or ElectricShock.
            if (nextState.Priority >= m_state.Priority || StateChangableFromNormalMove)
            {
                ForceSetNextState(nextState);
            }
            else
            {
                m_normalMovePriorityState = nextState;
            }
        }
        else
        {
            m_normalMovePriorityState = null;
            ForceSetNextState(nextState);
        }

        return true;
    }

    bool StateChangableFromNormalMove
    {
        get
        {
            return m_state.Type == CreatureStateType.Guard
                || m_state.Type == CreatureStateType.ElectricShock;
        }
    }

    protected override bool ClearNextStateIfOverridable()
    {
        return false;
    }
}
