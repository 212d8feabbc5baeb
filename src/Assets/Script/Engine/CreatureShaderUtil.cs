/*
 * Turns two shader keywords on or off on every material under an object, so that one lighting
 * quality applies. OnlyVertexLight turns both keywords off. Each pixel-light quality turns its own
 * keyword on and the other one off.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>Switches the lighting quality of a creature's materials.</summary>
	public static class CreatureShaderUtil
	{
		public enum LightQuality
		{
			OnlyVertexLight,
			OnePixelLight,
			ManyPixelLight
		}

		public const string OnePixelLightKeyword = "ONE_PIXEL_LIGHT";
		public const string ManyPixelLightKeyword = "MANY_PIXEL_LIGHT";

		/// <summary>Sets the keyword of the quality on every material under the object.</summary>
		public static void ChangeLimitLightQuality(GameObject gameObject, LightQuality lightQuality)
		{
			if (gameObject == null)
				return;
			// Passing true includes inactive children. sharedMaterials are the material assets
			// themselves, so the change reaches every renderer that shares them, not only this
			// object.
			foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
			{
				foreach (Material material in renderer.sharedMaterials)
				{
					if (material == null)
						continue;
					SetKeyword(material, OnePixelLightKeyword, lightQuality == LightQuality.OnePixelLight);
					SetKeyword(material, ManyPixelLightKeyword, lightQuality == LightQuality.ManyPixelLight);
				}
			}
		}

		private static void SetKeyword(Material material, string keyword, bool enable)
		{
			if (enable)
				material.EnableKeyword(keyword);
			else
				material.DisableKeyword(keyword);
		}
	}
}
