using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// An effect made and kept by hand, by the path of its prefab: Create replaces the current
/// one, Release takes it away, and Update keeps it alive while its prefab is loading.
/// </summary>
public class ManualEffectHandle
{
	private IAssetHandle m_assetHandle;
	private Vector3 m_position;
	private GameObject m_instance;

	public GameObject EffectInstance
	{
		get { return m_instance; }
	}

	public void Create(string effectPath, Vector3 position)
	{
		Release();
		if (string.IsNullOrEmpty(effectPath))
			return;
		m_position = position;
		m_assetHandle = AssetBundleUtil.GetAssetHandle<GameObject>(effectPath, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
		Update();
	}

	public void Update()
	{
		if (m_instance != null || m_assetHandle == null || !m_assetHandle.IsLoaded)
			return;
		GameObject prefab = m_assetHandle.GetAsset<GameObject>();
		if (prefab != null)
			m_instance = GameObjectPool.Instantiate(prefab, m_position, Quaternion.identity, true);
	}

	public void Release()
	{
		if (m_instance != null)
			GameObjectPool.Destroy(m_instance);
		m_instance = null;
		if (m_assetHandle != null)
			m_assetHandle.Dispose(DeleteMode.Delay);
		m_assetHandle = null;
	}
}
