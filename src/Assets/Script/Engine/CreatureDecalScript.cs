using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The shadow or team ring under a creature; it follows the creature on the ground.</summary>
	public class CreatureDecalScript : MonoBehaviour
	{
		private CreatureScript m_creature;

		public void Initialize(CreatureScript creature)
		{
			m_creature = creature;
			Follow();
		}

		public void Hide(bool hide)
		{
			foreach (Renderer decalRenderer in GetComponentsInChildren<Renderer>(true))
				decalRenderer.enabled = !hide;
		}

		private void LateUpdate()
		{
			Follow();
		}

		private void Follow()
		{
			if (Util.IsNull(m_creature))
				return;
			transform.position = m_creature.Position;
		}
	}
}
