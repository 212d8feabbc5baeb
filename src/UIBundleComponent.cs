using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// Loads the dialogs that live in asset bundles, one instance a UIBundleType, and keeps each while
/// it exists: asking again for a loaded dialog shows that same instance. The dialogs are put under
/// this object's parent, the UI container.
/// </summary>
public class UIBundleComponent : MonoBehaviour
{
	readonly Dictionary<UIBundleType, GameObject> m_dialogs = new Dictionary<UIBundleType, GameObject>();

	/// <summary>
	/// The callbacks waiting for a dialog that is loading.
	/// </summary>
	readonly Dictionary<UIBundleType, List<Action<GameObject>>> m_loading = new Dictionary<UIBundleType, List<Action<GameObject>>>();

	/// <summary>
	/// Shows the dialog of that type and hands its T to onLoaded: at once when it is loaded, else
	/// when the load ends.
	/// </summary>
	public void OnLoadFromAssetBundle<T>(UIBundleType bundleType, Action<T> onLoaded) where T : Component
	{
		Action<GameObject> deliver = dialog =>
		{
			dialog.SetActive(true);
			if (onLoaded != null)
			{
				onLoaded(dialog.GetComponent<T>());
			}
		};

		GameObject cached;
		if (GetCashedDialog(bundleType, out cached))
		{
			deliver(cached);
			return;
		}

		List<Action<GameObject>> waiting;
		if (m_loading.TryGetValue(bundleType, out waiting))
		{
			waiting.Add(deliver);
			return;
		}

		m_loading.Add(bundleType, new List<Action<GameObject>> { deliver });
		StartCoroutine(Load<T>(bundleType));
	}

	IEnumerator Load<T>(UIBundleType bundleType) where T : Component
	{
		IAssetHandle handle = AssetBundleUtil.GetAssetHandle<GameObject>(AssetPath(bundleType), LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
		while (!handle.IsLoaded)
		{
			yield return null;
		}

		// A bundle gives the prefab's GameObject; the dialog is its script.
		GameObject prefab = handle.GetAsset<GameObject>();
		List<Action<GameObject>> waiting = m_loading[bundleType];
		m_loading.Remove(bundleType);
		if (prefab == null || prefab.GetComponent<T>() == null)
		{
			Debug.LogError("UI bundle not found: " + bundleType);
			handle.Dispose();
			yield break;
		}

		GameObject dialog = NGUITools.AddChild(transform.parent.gameObject, prefab);
		handle.Dispose();
		m_dialogs[bundleType] = dialog;
		foreach (Action<GameObject> deliver in waiting)
		{
			deliver(dialog);
		}
	}

	/// <summary>
	/// "MissionDialogs_QuestDialog" is the asset UI/MissionDialogs/QuestDialog.
	/// </summary>
	static string AssetPath(UIBundleType bundleType)
	{
		string name = bundleType.ToString();
		int separator = name.IndexOf('_');
		if (separator >= 0)
		{
			name = name.Substring(0, separator) + "/" + name.Substring(separator + 1);
		}
		return "UI/" + name;
	}

	/// <summary>
	/// False when that dialog is not loaded or was destroyed.
	/// </summary>
	public bool GetCashedDialog<T>(UIBundleType bundleType, out T dialog) where T : UnityEngine.Object
	{
		dialog = null;
		GameObject cached;
		if (!m_dialogs.TryGetValue(bundleType, out cached))
		{
			return false;
		}
		if (cached == null)
		{
			m_dialogs.Remove(bundleType);
			return false;
		}

		dialog = typeof(T) == typeof(GameObject) ? cached as T : cached.GetComponent<T>();
		return dialog != null;
	}

	/// <summary>
	/// Destroys the dialog of that type if it is loaded.
	/// </summary>
	public void Clear(UIBundleType bundleType)
	{
		GameObject cached;
		if (m_dialogs.TryGetValue(bundleType, out cached))
		{
			m_dialogs.Remove(bundleType);
			if (cached != null)
			{
				Destroy(cached);
			}
		}
	}
}
