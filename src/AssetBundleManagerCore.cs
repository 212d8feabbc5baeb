/*
 * Keeps a single persistent component that loads asset bundles by name, counts references to them,
 * and unloads them when released. Create sets the download URL, and Initialize fetches the
 * manifest bundle, which the dependency lookups, name resolution and patch operations all need.
 * Each load adds one reference to a bundle and one to each of its cached dependencies, and each
 * unload removes them again. Every frame, Update retires finished downloads, advances queued
 * operations until they report done, and then runs the delayed-delete queue. Bundles released with
 * a delay are only removed from all tables when that queue is flushed.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Engine;

public class AssetBundleManagerCore : SingletonMonoBehaviour<AssetBundleManagerCore>, IAssetBundleManagerCore
{
	/// <summary>
	/// Mutable holder for a countdown, so FlushDeleteQueue can change the remaining time through
	/// the object while it enumerates m_deleteRequests; assigning a dictionary value inside that
	/// foreach would invalidate the enumerator.
	/// </summary>
	private class BoxFloat
	{
		public float V;

		public BoxFloat(float v)
		{
			V = v;
		}
	}

	private const string SoundAssetBundle = "asset/sound.ab";

	/// <summary>
	/// LoadAssetBundleInternal and UnloadAssetBundleInternal compare against this same literal, so
	/// the UI atlas bundle is never reference-counted or unloaded once it is loaded.
	/// </summary>
	private const string UiAtlasAssetBundle = "assets/uiatlas.ab";

	private const string TableAssetBundle = "asset/table.ab";

	private const string SceneStartAssetBundle = "scene/scenestart.ab";

	private const float DeleteTime = 3f;

	private const float FlushTime = 5f;

	private AssetBundleManifest m_AssetBundleManifest;

	private AssetBundleFileInfos m_assetBundleFileInfos;

	private string m_levelAssetBundleName;

	private string m_addLevelAssetBundleName;

	/// <summary>
	/// Accumulates frame time only while delete requests exist, and is reset to zero at each flush.
	/// </summary>
	private float m_flushElapsedTime;

	/// <summary>
	/// Counts flushes that deleted something, wrapping through 0..3; FlushDeleteRequests resets it
	/// to 0.
	/// </summary>
	private int m_flushCount;

	private string m_BaseDownloadingURL = string.Empty;

	private string[] m_Variants = new string[0];

	/// <summary>
	/// Every bundle that is loading or loaded, keyed by name; an entry stays here until Delete
	/// runs, even while a delayed delete is pending.
	/// </summary>
	private readonly Dictionary<string, AssetBundleRef> m_assetBundleRefs = new Dictionary<string, AssetBundleRef>();

	/// <summary>
	/// The subset of m_assetBundleRefs whose load has not finished yet; Update drops each entry
	/// once CheckDownloadDone reports true.
	/// </summary>
	private readonly Dictionary<string, AssetBundleRef> m_downloadAssetBundles = new Dictionary<string, AssetBundleRef>();

	/// <summary>
	/// Filtered dependency lists cached by LoadDependencies; bundles without dependencies get no
	/// entry, and Delete removes the entry.
	/// </summary>
	private readonly Dictionary<string, string[]> m_dependencies = new Dictionary<string, string[]>();

	/// <summary>
	/// Operations polled by Update; an operation is removed as soon as its own Update returns
	/// false.
	/// </summary>
	private readonly List<AssetBundleLoadOperation> m_inProgressOperations = new List<AssetBundleLoadOperation>();

	/// <summary>
	/// Manifest bundle names used by GetValidAssetBundleName, rebuilt whenever a non-null manifest
	/// is assigned.
	/// </summary>
	private HashSet<string> m_allAssetBundles = new HashSet<string>();

	/// <summary>
	/// Bundles waiting for delayed deletion, with their remaining seconds.
	/// </summary>
	private readonly Dictionary<string, BoxFloat> m_deleteRequests = new Dictionary<string, BoxFloat>();

	/// <summary>
	/// Scratch list shared by Update, FlushDeleteQueue and FlushDeleteRequests; it is cleared
	/// before each use.
	/// </summary>
	private readonly List<string> m_removeList = new List<string>();

	public AssetBundleManifest AssetBundleManifestObject
	{
		get
		{
			return m_AssetBundleManifest;
		}
		set
		{
			m_AssetBundleManifest = value;
			// Assigning null keeps the previous name set.
			if (m_AssetBundleManifest != null)
			{
				m_allAssetBundles = new HashSet<string>(m_AssetBundleManifest.GetAllAssetBundles());
			}
		}
	}

	public AssetBundleFileInfos AssetBundleFileInfos
	{
		get
		{
			return m_assetBundleFileInfos;
		}
		set
		{
			m_assetBundleFileInfos = value;
		}
	}

	public string BaseDownloadingURL
	{
		get
		{
			return m_BaseDownloadingURL;
		}
		set
		{
			m_BaseDownloadingURL = value;
		}
	}

	/// <summary>
	/// Reuses the core already registered with AssetBundleManager, or builds a new GameObject that
	/// survives scene loads and registers it; in either case the base URL is overwritten.
	/// </summary>
	public static AssetBundleManagerCore Create(string downloadURL)
	{
		AssetBundleManagerCore assetBundleManagerCore;
		if (AssetBundleManager.Core != null)
		{
			assetBundleManagerCore = (AssetBundleManager.Core as AssetBundleManagerCore);
		}
		else
		{
			GameObject gameObject = new GameObject("AssetBundleManagerCore", typeof(AssetBundleManagerCore));
			assetBundleManagerCore = gameObject.GetComponent<AssetBundleManagerCore>();
			Object.DontDestroyOnLoad(gameObject);
			AssetBundleManager.SetCore(assetBundleManagerCore);
		}
		assetBundleManagerCore.BaseDownloadingURL = downloadURL;
		return assetBundleManagerCore;
	}

	/// <summary>
	/// Destroys any earlier manifest and unloads the manifest bundle immediately, so the load that
	/// follows creates a new WWW-backed entry. The operation is updated once here and is added to
	/// the poll list only if that first Update returns true, meaning it is still running.
	/// </summary>
	public AssetBundleLoadOperation Initialize(string manifestAssetBundleName)
	{
		if (m_AssetBundleManifest != null)
		{
			Object.Destroy(m_AssetBundleManifest);
			m_AssetBundleManifest = null;
		}
		UnloadAssetBundle(manifestAssetBundleName, DeleteMode.Immidiate);
		LoadAssetBundle(manifestAssetBundleName, isLoadingAssetBundleManifest: true, async: true);
		AssetBundleLoadManifestOperation assetBundleLoadManifestOperation = new AssetBundleLoadManifestOperation(manifestAssetBundleName, "AssetBundleManifest", typeof(AssetBundleManifest), this);
		if (assetBundleLoadManifestOperation.Update())
		{
			m_inProgressOperations.Add(assetBundleLoadManifestOperation);
		}
		return assetBundleLoadManifestOperation;
	}

	/// <summary>
	/// Requires an initialized manifest; each call adds one more reference to every bundle it
	/// lists.
	/// </summary>
	public void LoadAllAssetBundles()
	{
		string[] allAssetBundles = m_AssetBundleManifest.GetAllAssetBundles();
		foreach (string assetBundleName in allAssetBundles)
		{
			LoadAssetBundle(assetBundleName, isLoadingAssetBundleManifest: false, async: true);
		}
	}

	/// <summary>
	/// Force-destroys every tracked bundle and asks each running operation to abort, then empties
	/// the tables so later loads start from nothing.
	/// </summary>
	public void ClearCore()
	{
		foreach (AssetBundleRef value in m_assetBundleRefs.Values)
		{
			value.ForceDestroy();
		}
		foreach (AssetBundleRef value2 in m_downloadAssetBundles.Values)
		{
			value2.ForceDestroy();
		}
		foreach (AssetBundleLoadOperation inProgressOperation in m_inProgressOperations)
		{
			inProgressOperation.RequestAbort();
		}
		m_assetBundleRefs.Clear();
		m_downloadAssetBundles.Clear();
		m_inProgressOperations.Clear();
		m_deleteRequests.Clear();
	}

	protected override void OnDestroy()
	{
		ClearCore();
		base.OnDestroy();
	}

	public void DestroyCore()
	{
		Object.Destroy(base.gameObject);
	}

	private void AwakeSingleton()
	{
		Object.DontDestroyOnLoad(base.gameObject);
	}

	/// <summary>
	/// The name is first resolved to the nearest bundle that exists in the manifest. The bundle
	/// itself loads asynchronously only under AsyncAll, and the asset loads asynchronously unless
	/// the policy is Block, so the default AsyncAsset reads the bundle synchronously. Each call
	/// adds references that ReleaseAssetOperation must balance.
	/// </summary>
	public AssetBundleLoadAssetOperation LoadAsset(string assetBundleName, string assetPath, System.Type type, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset)
	{
		assetBundleName = GetValidAssetBundleName(assetBundleName);
		LoadAssetBundle(assetBundleName, isLoadingAssetBundleManifest: false, loadPolicy == LoadPolicy.AsyncAll);
		AssetBundleLoadAssetOperation assetBundleLoadAssetOperation = new AssetBundleLoadAssetOperationFull(assetBundleName, assetPath, type, this, loadPolicy != LoadPolicy.Block);
		if (assetBundleLoadAssetOperation.Update())
		{
			m_inProgressOperations.Add(assetBundleLoadAssetOperation);
		}
		return assetBundleLoadAssetOperation;
	}

	/// <summary>
	/// Releases the bundle under the operation's stored, already resolved name and clears the
	/// caller's variable; a null operation or one with an empty name is left untouched.
	/// </summary>
	public void ReleaseAssetOperation(ref AssetBundleLoadAssetOperation op, DeleteMode deleteMode)
	{
		if (op != null && !string.IsNullOrEmpty(op.AssetBundleName))
		{
			UnloadAssetBundle(op.AssetBundleName, deleteMode);
			op = null;
		}
	}

	/// <summary>
	/// Scene names are converted to bundle names. When managing is set, the scene bundles tracked
	/// so far are unloaded at once before loading, and the new names are recorded for
	/// UnloadSceneAssetBundles. The operation receives LoadAssetBundle as a delegate so it can load
	/// the bundles itself.
	/// </summary>
	public AssetBundleLoadLevelOperation LoadLevelAsset(bool managing, string levelName, string addLevelName = null)
	{
		AssetBundleLoadLevelOperation assetBundleLoadLevelOperation = null;
		string text = SceneToABTable.Convert(levelName);
		string text2 = SceneToABTable.Convert(addLevelName);
		if (managing)
		{
			UnloadSceneAssetBundles(DeleteMode.Immidiate);
		}
		assetBundleLoadLevelOperation = new AssetBundleLoadLevelOperationFull(text, text2, LoadAssetBundle, this);
		if (assetBundleLoadLevelOperation.Update())
		{
			m_inProgressOperations.Add(assetBundleLoadLevelOperation);
		}
		if (managing)
		{
			m_levelAssetBundleName = text;
			m_addLevelAssetBundleName = text2;
		}
		return assetBundleLoadLevelOperation;
	}

	public void UnloadSceneAssetBundles(DeleteMode deleteMode = DeleteMode.Delay)
	{
		UnloadLevelSceneAssetBundles(deleteMode);
		UnloadBgSceneAssetBundles(deleteMode);
	}

	/// <summary>
	/// Releases the additional level bundle (m_addLevelAssetBundleName) and forgets its name.
	/// </summary>
	public void UnloadLevelSceneAssetBundles(DeleteMode deleteMode = DeleteMode.Delay)
	{
		if (!string.IsNullOrEmpty(m_addLevelAssetBundleName))
		{
			UnloadAssetBundle(m_addLevelAssetBundleName, deleteMode);
			m_addLevelAssetBundleName = null;
		}
	}

	/// <summary>
	/// Releases the main level bundle (m_levelAssetBundleName) and forgets its name.
	/// </summary>
	public void UnloadBgSceneAssetBundles(DeleteMode deleteMode = DeleteMode.Delay)
	{
		if (!string.IsNullOrEmpty(m_levelAssetBundleName))
		{
			UnloadAssetBundle(m_levelAssetBundleName, deleteMode);
			m_levelAssetBundleName = null;
		}
	}

	/// <summary>
	/// Mirrors LoadAssetBundle: drops one reference from each cached dependency, then one from the
	/// bundle itself.
	/// </summary>
	public void UnloadAssetBundle(string assetBundleName, DeleteMode deleteMode)
	{
		UnloadDependencies(assetBundleName, deleteMode);
		UnloadAssetBundleInternal(assetBundleName, deleteMode);
	}

	/// <summary>
	/// Returns without doing anything when no list is cached, which covers bundles without
	/// dependencies and bundles already deleted.
	/// </summary>
	protected void UnloadDependencies(string assetBundleName, DeleteMode deleteMode)
	{
		if (!m_dependencies.ContainsKey(assetBundleName))
		{
			return;
		}
		string[] value = null;
		if (!m_dependencies.TryGetValue(assetBundleName, out value))
		{
			Debug.LogErrorFormat("{0} dependencies can't be null", assetBundleName);
			return;
		}
		foreach (string assetBundleName2 in value)
		{
			UnloadAssetBundleInternal(assetBundleName2, deleteMode);
		}
	}

	/// <summary>
	/// Names that are not tracked are ignored. When SubRef returns true, the Immidiate modes delete
	/// the bundle now (ImmidiateAndUnloadAll also unloads loaded assets), and any other mode queues
	/// it with a 3-second countdown.
	/// </summary>
	private void UnloadAssetBundleInternal(string assetBundleName, DeleteMode deleteMode)
	{
		if (!(assetBundleName == "assets/uiatlas.ab") && m_assetBundleRefs.TryGetValue(assetBundleName, out AssetBundleRef value) && value.SubRef())
		{
			if (deleteMode == DeleteMode.Immidiate || deleteMode == DeleteMode.ImmidiateAndUnloadAll)
			{
				bool unloadAllLoadedAsset = deleteMode == DeleteMode.ImmidiateAndUnloadAll;
				Delete(assetBundleName, unloadAllLoadedAsset);
			}
			else
			{
				m_deleteRequests.Add(assetBundleName, new BoxFloat(3f));
			}
		}
	}

	/// <summary>
	/// The manifest bundle skips remapping and dependency loading, because the manifest that lists
	/// dependencies is not available until it has loaded.
	/// </summary>
	private void LoadAssetBundle(string assetBundleName, bool isLoadingAssetBundleManifest, bool async)
	{
		if (!isLoadingAssetBundleManifest)
		{
			assetBundleName = RemapVariantName(assetBundleName);
		}
		LoadAssetBundleInternal(assetBundleName, isLoadingAssetBundleManifest, async);
		if (!isLoadingAssetBundleManifest)
		{
			LoadDependencies(assetBundleName, async);
		}
	}

	/// <summary>
	/// Returns the name unchanged, so no variant remapping takes place.
	/// </summary>
	private string RemapVariantName(string assetBundleName)
	{
		return assetBundleName;
	}

	/// <summary>
	/// For a bundle that is already tracked, this cancels any pending delayed delete, adds a
	/// reference and returns true; the UI atlas only returns true. Otherwise it creates a reference
	/// that reads from BaseDownloadingURL plus the name for the manifest, or from the local full
	/// path for other bundles, registers it in both tables and returns false.
	/// </summary>
	private bool LoadAssetBundleInternal(string assetBundleName, bool isLoadingAssetBundleManifest, bool async)
	{
		m_assetBundleRefs.TryGetValue(assetBundleName, out AssetBundleRef value);
		if (value != null)
		{
			if (assetBundleName == "assets/uiatlas.ab")
			{
				return true;
			}
			m_deleteRequests.Remove(assetBundleName);
			value.AddRef();
			return true;
		}
		AssetBundleRef value2;
		if (isLoadingAssetBundleManifest)
		{
			string url = m_BaseDownloadingURL + assetBundleName;
			WWW www = new WWW(url);
			value2 = new AssetBundleRef(assetBundleName, www);
		}
		else
		{
			string path = AssetBundleUtil.AssetBundleFullPath(assetBundleName);
			value2 = new AssetBundleRef(assetBundleName, path, async);
		}
		m_downloadAssetBundles.Add(assetBundleName, value2);
		m_assetBundleRefs.Add(assetBundleName, value2);
		return false;
	}

	private bool IgnoreTableAssetBundleDependency(string assetBundleName, string dependency)
	{
		return false;
	}

	/// <summary>
	/// On the first call, Unity's GetAllDependencies list (direct and indirect) is filtered of
	/// empty names and of the bundle itself and then cached. For example, ["b", "", "a"] for bundle
	/// "a" is cached as ["b"]. Each listed bundle then gets one reference through
	/// LoadAssetBundleInternal, with no recursion.
	/// </summary>
	private void LoadDependencies(string assetBundleName, bool async)
	{
		if (m_AssetBundleManifest == null)
		{
			Debug.LogError("Please initialize AssetBundleManifest by calling AssetBundleManager.Initialize()");
			return;
		}
		if (!m_dependencies.ContainsKey(assetBundleName))
		{
			string[] allDependencies = m_AssetBundleManifest.GetAllDependencies(assetBundleName);
			if (allDependencies.Length == 0)
			{
				return;
			}
			List<string> list = new List<string>();
			for (int i = 0; i < allDependencies.Length; i++)
			{
				string text = allDependencies[i];
				if (!string.IsNullOrEmpty(text) && !(text == assetBundleName) && !IgnoreTableAssetBundleDependency(assetBundleName, text))
				{
					list.Add(RemapVariantName(allDependencies[i]));
				}
			}
			m_dependencies.Add(assetBundleName, list.ToArray());
		}
		string[] array = m_dependencies[assetBundleName];
		for (int j = 0; j < array.Length; j++)
		{
			LoadAssetBundleInternal(array[j], isLoadingAssetBundleManifest: false, async);
		}
	}

	/// <summary>
	/// Returns null until the bundle and every cached dependency have loaded without error. If a
	/// dependency fails, error holds the last failing dependency's message. The bundle's own error
	/// is read only when all dependencies are ready.
	/// </summary>
	public AssetBundleRef GetLoadedAssetBundle(string assetBundleName, out string error)
	{
		error = null;
		m_assetBundleRefs.TryGetValue(assetBundleName, out AssetBundleRef value);
		if (value == null)
		{
			Util.DevLogFormat("GetLoadedAssetBundle [{0}] not loaded.", assetBundleName);
			return null;
		}
		if (!m_dependencies.TryGetValue(assetBundleName, out string[] value2))
		{
			return GetLoadedAssetBundleIfNoError(value, ref error);
		}
		bool flag = false;
		string[] array = value2;
		foreach (string text in array)
		{
			m_assetBundleRefs.TryGetValue(text, out AssetBundleRef value3);
			string depError = null;
			value3 = GetLoadedAssetBundleIfNoError(value3, ref depError);
			if (depError != null)
			{
				error = depError;
			}
			if (value3 == null)
			{
				flag = true;
				Util.EditorDebugModeLogFormat("GetLoadedAssetBundle [{0}]. {1} dependency not loaded", assetBundleName, text);
			}
		}
		if (flag)
		{
			return null;
		}
		return GetLoadedAssetBundleIfNoError(value, ref error);
	}

	/// <summary>
	/// A null reference gives null and leaves error alone. Otherwise error is set from the bundle,
	/// and a failed or still-loading bundle gives null.
	/// </summary>
	private AssetBundleRef GetLoadedAssetBundleIfNoError(AssetBundleRef bundleRef, ref string error)
	{
		if (bundleRef == null)
		{
			return null;
		}
		error = bundleRef.Error;
		if (error != null)
		{
			return null;
		}
		if (!bundleRef.Loaded)
		{
			return null;
		}
		return bundleRef;
	}

	public void ForceUpdate()
	{
		Update();
	}

	/// <summary>
	/// Finished downloads are collected first and removed afterwards, because a dictionary cannot
	/// be changed while it is being enumerated. The index is not advanced after RemoveAt, so the
	/// next operation is not skipped. Operations run after the download sweep, so they see loads
	/// that finished this frame.
	/// </summary>
	private void Update()
	{
		m_removeList.Clear();
		foreach (KeyValuePair<string, AssetBundleRef> downloadAssetBundle in m_downloadAssetBundles)
		{
			string key = downloadAssetBundle.Key;
			AssetBundleRef value = downloadAssetBundle.Value;
			if (value.CheckDownloadDone())
			{
				if (value.Error != null)
				{
					Debug.LogWarning("download fail " + key + " error: " + value.Error);
				}
				else
				{
					Util.DevLog("download success " + key);
				}
				m_removeList.Add(key);
			}
		}
		for (int i = 0; i < m_removeList.Count; i++)
		{
			m_downloadAssetBundles.Remove(m_removeList[i]);
		}
		int j = 0;
		while (j < m_inProgressOperations.Count)
		{
			if (!m_inProgressOperations[j].Update())
			{
				m_inProgressOperations.RemoveAt(j);
			}
			else
			{
				j++;
			}
		}
		FlushDeleteQueue();
	}

	/// <summary>
	/// Timers advance only once at least 5 seconds of frame time have built up, and the whole
	/// accumulated time is subtracted from each countdown. Every request starts at 3, so 3 - 5 = -2
	/// at the first flush: every queued bundle is deleted at the first flush after it was queued,
	/// however recently it joined the queue.
	/// </summary>
	private void FlushDeleteQueue()
	{
		if (m_deleteRequests.Count == 0)
		{
			return;
		}
		float deltaTime = Time.deltaTime;
		m_flushElapsedTime += deltaTime;
		if (!(m_flushElapsedTime < 5f))
		{
			m_removeList.Clear();
			foreach (KeyValuePair<string, BoxFloat> deleteRequest in m_deleteRequests)
			{
				float num = deleteRequest.Value.V - m_flushElapsedTime;
				if (num <= 0f)
				{
					m_removeList.Add(deleteRequest.Key);
				}
				else
				{
					deleteRequest.Value.V = num;
				}
			}
			m_flushElapsedTime = 0f;
			if (m_removeList.Count != 0)
			{
				for (int i = 0; i < m_removeList.Count; i++)
				{
					string text = m_removeList[i];
					Delete(text, unloadAllLoadedAsset: false);
					m_deleteRequests.Remove(text);
				}
				if (m_flushCount % 4 == 3)
				{
					m_flushCount = 0;
				}
				else
				{
					m_flushCount++;
				}
			}
		}
	}

	/// <summary>
	/// The name must be tracked, because the indexer throws otherwise. Removing the dependency
	/// entry makes the next load recompute it from the manifest.
	/// </summary>
	private void Delete(string deleteName, bool unloadAllLoadedAsset)
	{
		m_assetBundleRefs[deleteName].Destroy(unloadAllLoadedAsset);
		m_assetBundleRefs.Remove(deleteName);
		m_downloadAssetBundles.Remove(deleteName);
		m_dependencies.Remove(deleteName);
	}

	/// <summary>
	/// Like the other patch and area operations, this returns null until a manifest is loaded, and
	/// it is queued without an initial Update, so its first step runs on the next frame.
	/// </summary>
	public AssetBundlePatchOperation PatchAssetBundles(string[] downloadAssetBundles, long needDownloadBytes, WWWQuery wwwQuery = null)
	{
		if (m_AssetBundleManifest == null)
		{
			return null;
		}
		AssetBundlePatchOperationFull assetBundlePatchOperationFull = new AssetBundlePatchOperationFull(m_BaseDownloadingURL, downloadAssetBundles, needDownloadBytes, this, wwwQuery);
		m_inProgressOperations.Add(assetBundlePatchOperationFull);
		return assetBundlePatchOperationFull;
	}

	public AssetBundlePatchCheckOperation PatchCheckOperation(WWWQuery wwwQuery = null)
	{
		if (m_AssetBundleManifest == null)
		{
			return null;
		}
		string[] allAssetBundles = m_AssetBundleManifest.GetAllAssetBundles();
		AssetBundlePatchCheckOperationFull assetBundlePatchCheckOperationFull = new AssetBundlePatchCheckOperationFull(m_BaseDownloadingURL, allAssetBundles, this, wwwQuery);
		m_inProgressOperations.Add(assetBundlePatchCheckOperationFull);
		return assetBundlePatchCheckOperationFull;
	}

	public AssetBundlePatchCheckOperation PatchCheckForAreaOperation(int[] checkAreas, WWWQuery wwwQuery = null)
	{
		if (m_AssetBundleManifest == null)
		{
			return null;
		}
		string[] allAssetBundles = m_AssetBundleManifest.GetAllAssetBundles();
		AssetBundlePatchCheckOperationFull assetBundlePatchCheckOperationFull = new AssetBundlePatchCheckOperationFull(m_BaseDownloadingURL, allAssetBundles, this, checkAreas, wwwQuery);
		m_inProgressOperations.Add(assetBundlePatchCheckOperationFull);
		return assetBundlePatchCheckOperationFull;
	}

	public AreaAssetBundleDeleteCheckOperation DeleteCheckOperation(int[] deletableAreas)
	{
		if (m_AssetBundleManifest == null)
		{
			return null;
		}
		// Uses the file infos that the last non-area patch check stored on this core.
		AreaAssetBundleDeleteCheckOperationFull areaAssetBundleDeleteCheckOperationFull = new AreaAssetBundleDeleteCheckOperationFull(m_assetBundleFileInfos, deletableAreas);
		m_inProgressOperations.Add(areaAssetBundleDeleteCheckOperationFull);
		return areaAssetBundleDeleteCheckOperationFull;
	}

	public AreaAssetBundleDeleteOperation DeleteOperation(string[] targetAssetBundles)
	{
		if (m_AssetBundleManifest == null)
		{
			return null;
		}
		AreaAssetBundleDeleteOperationFull areaAssetBundleDeleteOperationFull = new AreaAssetBundleDeleteOperationFull(targetAssetBundles);
		m_inProgressOperations.Add(areaAssetBundleDeleteOperationFull);
		return areaAssetBundleDeleteOperationFull;
	}

	public AreaAssetBundleValidateCheckOperation ValidateCheckOperation(int checkArea)
	{
		if (m_AssetBundleManifest == null)
		{
			return null;
		}
		AssetBundleValidateCheckOperationFull assetBundleValidateCheckOperationFull = new AssetBundleValidateCheckOperationFull(m_assetBundleFileInfos, checkArea, m_AssetBundleManifest);
		m_inProgressOperations.Add(assetBundleValidateCheckOperationFull);
		return assetBundleValidateCheckOperationFull;
	}

	public AssetBundleManager.CoreType GetCoreType()
	{
		return AssetBundleManager.CoreType.Full;
	}

	/// <summary>
	/// Deletes every queued bundle at once, whatever its remaining time, with the given unload
	/// flag.
	/// </summary>
	public void FlushDeleteRequests(bool unloadAllLoadedAsset)
	{
		if (m_deleteRequests.Count != 0)
		{
			m_removeList.Clear();
			m_removeList.AddRange(m_deleteRequests.Keys);
			for (int i = 0; i < m_removeList.Count; i++)
			{
				string deleteName = m_removeList[i];
				Delete(deleteName, unloadAllLoadedAsset);
			}
			m_removeList.Clear();
			m_deleteRequests.Clear();
			m_flushCount = 0;
		}
	}

	/// <summary>
	/// Without a manifest the name is returned as given. Otherwise it tries the name and then each
	/// name that ParentDirectoryAssetBundleName yields, and returns the first one the manifest
	/// contains. If the chain ends in an empty name, the original name is returned.
	/// </summary>
	public string GetValidAssetBundleName(string assetBundleName)
	{
		if (m_AssetBundleManifest == null)
		{
			return assetBundleName;
		}
		string text = assetBundleName;
		while (true)
		{
			if (string.IsNullOrEmpty(text))
			{
				break;
			}
			if (m_allAssetBundles.Contains(text))
			{
				return text;
			}
			text = AssetBundleUtil.ParentDirectoryAssetBundleName(text);
		}
		return assetBundleName;
	}
}
