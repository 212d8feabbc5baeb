using Assets.Script.Engine;
using UnityEngine;

namespace CreatureStates
{
	/// <summary>
	/// Caught on a stick deal: the creature hangs where the deal holds it, cannot act and is not
	/// targetable, until the deal lets it go.
	/// </summary>
	public class StickedState : ICreatureState
	{
		private readonly CreatureScript m_creature;
		private readonly Transform m_holder;

		public StickedState(CreatureScript creature, Transform holder)
		{
			m_creature = creature;
			m_holder = holder;
		}

		public CreatureStateType Type { get { return CreatureStateType.Sticked; } }
		public int Priority { get { return (int)StatePriority.Groggy2; } }
		public bool Finished { get; private set; }
		public bool CanWarp { get { return false; } }

		public void Release()
		{
			Finished = true;
		}

		public void Start()
		{
			m_creature.PlayAnimation("sticked", false);
			m_creature.PauseAI(true);
			m_creature.SetEnableNavMeshAgent(false);
		}

		public void Update()
		{
			if (m_holder == null)
			{
				Finished = true;
				return;
			}
			m_creature.Transform.position = m_holder.position;
		}

		public void End()
		{
			m_creature.SetEnableNavMeshAgent(true);
			m_creature.Position = m_creature.GetValidPosition(m_creature.Position);
			m_creature.PauseAI(false);
		}
	}
}
