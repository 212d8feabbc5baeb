/*
 * Handle to one bundled asset: reports load state, gives the asset as a UnityEngine.Object
 * subtype, and can be cloned or disposed.
 */
using UnityEngine;

namespace Assets.Script.Engine
{
	public interface IAssetHandle
	{
		bool IsLoaded { get; }

		float LoadProgress { get; }

		string AssetName { get; }

		string AssetBundleName { get; }

		void ReleaseLoadedAssetBundle(DeleteMode deleteMode);

		T GetAsset<T>() where T : Object;

		void Dispose(DeleteMode deleteMode = DeleteMode.Delay);

		IAssetHandle Clone();
	}
}
