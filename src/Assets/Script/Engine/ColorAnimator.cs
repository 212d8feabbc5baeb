using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Cycles the color of a material while enabled.</summary>
	public class ColorAnimator : MonoBehaviour
	{
		public float m_speed = 1f;

		public float Time { get; private set; }

		private void Update()
		{
			Time += UnityEngine.Time.deltaTime * m_speed;
		}
	}
}
