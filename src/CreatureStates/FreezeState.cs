using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// Frozen still: the animation stops until the time runs out or the freeze is released. A
	/// high-priority freeze cannot be broken by hits.
	/// </summary>
	public class FreezeState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly float m_freezeTime;
		private readonly bool m_highPriority;
		private float m_elapsedTime;

		public FreezeState(CreatureScript creature, float freezeTime, bool highPriority)
		{
			m_creature = creature;
			m_freezeTime = freezeTime;
			m_highPriority = highPriority;
		}

		public CreatureStateType Type { get { return CreatureStateType.Freeze; } }
		public int Priority { get { return m_highPriority ? (int)StatePriority.Groggy2 : (int)StatePriority.Stun; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return false; } }

		public void Release()
		{
			Finished = true;
		}

		public void Start()
		{
			m_creature.AnimationSpeed = 0f;
			m_creature.PauseAI(true);
		}

		public void Update()
		{
			m_elapsedTime += Engine.Instance.DeltaTime;
			// A zero time lasts until the freeze is released.
			if (m_freezeTime > 0f && m_elapsedTime >= m_freezeTime)
				Finished = true;
		}

		public void End()
		{
			m_creature.AnimationSpeed = 1f;
			m_creature.PauseAI(false);
		}
	}
}
