using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>An event part of a stage whose creatures wake when it is activated.</summary>
	public class EventStageScript : MonoBehaviour
	{
		public CreatureScript[] m_creatures = new CreatureScript[0];

		public void ActivateCreatures()
		{
			foreach (CreatureScript creature in m_creatures)
			{
				if (Util.IsNull(creature))
					continue;
				creature.gameObject.SetActive(true);
				creature.Activate = true;
				creature.PauseAI(false);
			}
		}
	}
}
