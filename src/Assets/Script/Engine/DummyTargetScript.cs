using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// A marked place in the scene (a stage-clear spot, a goal for a group of monsters): a
	/// creature walking into it tells its group.
	/// </summary>
	public class DummyTargetScript : MonoBehaviour
	{
		private void OnTriggerEnter(Collider other)
		{
			CreatureScript creature = other.GetComponent<CreatureScript>();
			if (creature != null)
				creature.OnTriggerEnterMonster(creature.NetID, this);
		}
	}
}
