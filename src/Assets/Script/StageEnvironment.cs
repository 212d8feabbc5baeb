using System;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>The lighting settings a stage gives its creatures (the rim light).</summary>
	[Serializable]
	public class StageEnvironment
	{
		public Color CreatureRimLightColor = Color.white;
		public float CreatureRimLightRange = 1f;
		public float CreatureRimLightIntensity = 1f;
		public Vector3 CreatureRimLightDirection = Vector3.forward;
	}
}
