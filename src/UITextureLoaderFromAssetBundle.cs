using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Puts a texture from the asset bundles, chosen by name, on the UITexture of this object. The load
/// ends in Update, so a texture asked for while the object is hidden shows once it is shown.
/// </summary>
public class UITextureLoaderFromAssetBundle : MonoBehaviour
{
	static readonly Color DarkColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	string m_assetName = string.Empty;

	IAssetHandle m_handle;

	bool m_applied;

	/// <summary>
	/// The name of the texture asked for last; empty when none.
	/// </summary>
	public string assetName
	{
		get { return m_assetName; }
	}

	public UITexture GetTexture()
	{
		return GetComponent<UITexture>();
	}

	/// <summary>
	/// Loads that texture; a null or empty name clears it.
	/// </summary>
	public void SetTextureName(string textureName)
	{
		m_assetName = textureName ?? string.Empty;
		ReleaseHandle();
		GetTexture().mainTexture = null;
		if (m_assetName.Length == 0)
		{
			return;
		}

		m_handle = AssetBundleUtil.GetAssetHandle<Texture>(m_assetName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
		m_applied = false;
		Update();
	}

	public void SetDeapth(int depth)
	{
		GetTexture().depth = depth;
	}

	/// <summary>
	/// Full colour when isActive, darkened otherwise.
	/// </summary>
	public void SwitcSethDarkImage(bool isActive)
	{
		GetTexture().color = isActive ? Color.white : DarkColor;
	}

	void Update()
	{
		if (m_handle != null && !m_applied && m_handle.IsLoaded)
		{
			GetTexture().mainTexture = m_handle.GetAsset<Texture>();
			m_applied = true;
		}
	}

	void OnDestroy()
	{
		ReleaseHandle();
	}

	void ReleaseHandle()
	{
		if (m_handle != null)
		{
			m_handle.Dispose();
			m_handle = null;
		}
	}
}
