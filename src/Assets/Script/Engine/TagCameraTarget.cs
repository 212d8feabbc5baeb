using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The camera target of a tag battle: whichever of the pair is fighting now.</summary>
	public class TagCameraTarget : ICameraTarget
	{
		private CreatureScript m_active;

		public TagCameraTarget(CreatureScript active)
		{
			m_active = active;
		}

		public void SetActiveTarget(CreatureScript active)
		{
			m_active = active;
		}

		public Vector3 CameraTargetPosition
		{
			get { return m_active.CameraTargetPosition; }
		}

		public Transform Transform
		{
			get { return m_active.Transform; }
		}
	}
}
