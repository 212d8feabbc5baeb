/*
 * Contract for an asset bundle back end: loading assets and levels, unloading bundles under a
 * DeleteMode, checking for and downloading patches, checking, validating and deleting bundles by
 * area, and clearing or destroying itself. Load and patch calls return operation objects, and
 * asset operations are handed back through ReleaseAssetOperation.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	public interface IAssetBundleManagerCore
	{
		AssetBundleLoadAssetOperation LoadAsset(string assetBundleName, string assetPath, System.Type type, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset);

		/// <summary>
		/// Takes the operation by ref, so an implementation can reset the caller's own variable.
		/// </summary>
		void ReleaseAssetOperation(ref AssetBundleLoadAssetOperation op, DeleteMode deleteMode);

		AssetBundleLoadLevelOperation LoadLevelAsset(bool managing, string levelName, string addLevelName = null);

		void UnloadSceneAssetBundles(DeleteMode deleteMode = DeleteMode.Delay);

		void UnloadLevelSceneAssetBundles(DeleteMode deleteMode = DeleteMode.Delay);

		void UnloadBgSceneAssetBundles(DeleteMode deleteMode = DeleteMode.Delay);

		void UnloadAssetBundle(string assetBundleName, DeleteMode deleteMode);

		AssetBundlePatchCheckOperation PatchCheckOperation(WWWQuery wwwQuery = null);

		AssetBundlePatchCheckOperation PatchCheckForAreaOperation(int[] checkAreas, WWWQuery wwwQuery = null);

		/// <summary>
		/// needDownloadBytes is a long, so totals beyond the int range fit.
		/// </summary>
		AssetBundlePatchOperation PatchAssetBundles(string[] downloadAssetBundles, long needDownloadBytes, WWWQuery wwwQuery = null);

		AreaAssetBundleDeleteCheckOperation DeleteCheckOperation(int[] deletableAreas);

		AreaAssetBundleDeleteOperation DeleteOperation(string[] targetAssetBundles);

		AreaAssetBundleValidateCheckOperation ValidateCheckOperation(int checkArea);

		AssetBundleManager.CoreType GetCoreType();

		void LoadAllAssetBundles();

		void ClearCore();

		void DestroyCore();

		void ForceUpdate();

		void FlushDeleteRequests(bool unloadAllLoadedAsset);
	}
}
