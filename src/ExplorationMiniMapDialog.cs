using UnityEngine;

/// <summary>
/// The small map of the zone being explored, in a corner of the combat HUD.
/// </summary>
public class ExplorationMiniMapDialog : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_mapTexture;

	public void SetMapTextureName(string textureName)
	{
		m_mapTexture.SetTextureName(textureName);
	}
}
