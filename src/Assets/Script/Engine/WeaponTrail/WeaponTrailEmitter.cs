using UnityEngine;

namespace Assets.Script.Engine.WeaponTrail
{
	/// <summary>A point on a weapon that leaves a trail while the weapon swings.</summary>
	public class WeaponTrailEmitter : MonoBehaviour
	{
		public WeaponBoneType m_weaponBone;
		public float m_width = 0.2f;

		public WeaponBoneType WeaponBone
		{
			get { return m_weaponBone; }
		}
	}
}
