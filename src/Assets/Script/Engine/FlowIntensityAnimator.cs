using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Animates the flow intensity of a material over time while enabled.</summary>
	public class FlowIntensityAnimator : MonoBehaviour
	{
		public float m_speed = 1f;

		public float Time { get; private set; }

		private void Update()
		{
			Time += UnityEngine.Time.deltaTime * m_speed;
		}
	}
}
