using System.Collections.Generic;

namespace Assets.Script.Engine.WeaponTrail
{
	/// <summary>The trail of all emitters on one weapon bone, shown or hidden together.</summary>
	public class WeaponTrailDrawer : IWeaponTrailDrawer
	{
		private readonly List<WeaponTrailEmitter> m_emitters;

		public WeaponTrailDrawer(List<WeaponTrailEmitter> emitters)
		{
			m_emitters = emitters;
		}

		public void Hide(bool hide)
		{
			foreach (WeaponTrailEmitter emitter in m_emitters)
			{
				if (emitter != null)
					emitter.enabled = !hide;
			}
		}
	}
}
