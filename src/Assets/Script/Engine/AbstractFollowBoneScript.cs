using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Keeps an object on a bone of its owner: once linked, every frame the object takes the
	/// bone's place with the local offset it had when it was made, raised by a y offset.
	/// </summary>
	public abstract class AbstractFollowBoneScript : MonoBehaviour
	{
		protected Vector3 m_snapLocalPosition;
		protected Quaternion m_snapLocalRotation = Quaternion.identity;
		protected Vector3 m_snapLocalScale = Vector3.one;
		protected bool m_linked;
		protected Transform m_linkBone;
		private float m_yOffset;

		public abstract string FollowBoneName { get; }

		protected abstract void TransformGameObject();

		protected void TransformGameObject(GameObject target)
		{
			if (target == null || m_linkBone == null)
				return;
			Transform targetTransform = target.transform;
			targetTransform.position = m_linkBone.position + m_linkBone.rotation * m_snapLocalPosition + Vector3.up * m_yOffset;
			targetTransform.rotation = m_linkBone.rotation * m_snapLocalRotation;
		}

		protected void SetYOffset(float yOffset)
		{
			m_yOffset = yOffset;
		}

		protected virtual void LateUpdate()
		{
			if (m_linked)
				TransformGameObject();
		}
	}
}
