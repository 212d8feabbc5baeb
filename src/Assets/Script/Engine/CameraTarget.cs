/*
 * Adapts a creature to the camera's target interface by forwarding its camera target position and
 * transform, and exposes the creature itself.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Lets the camera follow a creature.</summary>
	public class CameraTarget : ICameraTarget
	{
		private readonly CreatureScript m_creature;

		public CameraTarget(CreatureScript creature)
		{
			m_creature = creature;
		}

		public CreatureScript Creature
		{
			get { return m_creature; }
		}

		public Vector3 CameraTargetPosition
		{
			get { return m_creature.CameraTargetPosition; }
		}

		public Transform Transform
		{
			get { return m_creature.Transform; }
		}
	}
}
