using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The place a creature heads for (a siege tank's goal), set in the scene or by events.</summary>
	public class TheTargetScript : MonoBehaviour
	{
		public CrashScript m_target;

		private ITarget m_overrideTarget;

		public ITarget Target
		{
			get { return m_overrideTarget ?? m_target; }
			set { m_overrideTarget = value; }
		}
	}
}
