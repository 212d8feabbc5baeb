using UnityEngine;

/// <summary>
/// The full map of the zone being explored.
/// </summary>
public class ExplorationMapDialog : DialogComponent
{
	public UITextureLoaderFromAssetBundle m_mapTexture;

	public void SetMapTextureName(string mapTextureName)
	{
		m_mapTexture.SetTextureName(mapTextureName);
	}

	public void OnButtonClick(GameObject target)
	{
		fadeOutEffect(0f);
	}
}
