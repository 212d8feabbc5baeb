using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>A decal laid on the ground (blood, shadow) that fades and goes after its life time.</summary>
	public class DecalMeshScript : MonoBehaviour
	{
		/// <summary>Seconds the decal stays; 0 stays until removed.</summary>
		public float m_lifeTime;

		private float m_elapsedTime;

		public float Radius { get; set; }

		private void Update()
		{
			if (m_lifeTime <= 0f)
				return;
			m_elapsedTime += Time.deltaTime;
			if (m_elapsedTime >= m_lifeTime)
				GameObjectPool.Destroy(gameObject);
		}
	}
}
