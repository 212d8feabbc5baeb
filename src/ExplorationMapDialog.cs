/// <summary>
/// The full map of the zone being explored.
/// </summary>
public class ExplorationMapDialog : CloseOnClickDialog
{
	public UITextureLoaderFromAssetBundle m_mapTexture;

	public void SetMapTextureName(string mapTextureName)
	{
		m_mapTexture.SetTextureName(mapTextureName);
	}
}
