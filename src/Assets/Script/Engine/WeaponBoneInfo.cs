using System;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The bone a weapon hangs on, set on the creature prefab.</summary>
	[Serializable]
	public class WeaponBoneInfo
	{
		public Transform m_bone;
	}
}
