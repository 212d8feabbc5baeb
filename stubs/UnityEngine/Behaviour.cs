// Stand-in for the Unity engine: Behaviour, a component that can be switched on and off.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
					return;
				m_enabled = value;
				EngineLoop.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && (object)m_gameObject != null && m_gameObject.activeInHierarchy; }
		}
	}
}
