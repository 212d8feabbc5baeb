/*
 * Keeps asset handles for player creature classes, keyed by class ID, so that their assets stay
 * loaded. Hold loads motion and skill assets for every class from 0 up to PcCreatureCount, then
 * tells every handle to release its loaded bundle and flushes the asset heap. UnHoldUnUsed
 * disposes the handles of classes outside a given set, and UnHold disposes all of them; both then
 * flush the heap. Unhold calls do nothing for a class with no stored handles.
 */
using Assets.Script;
using Assets.Script.Engine;

using System.Collections.Generic;

/// <summary>
/// プレイヤー用のアセットを保持.
/// </summary>
public class AllPlayerAssetHolder {
    // classIDキーでアセットハンドルを保持する。
    // ハンドル内に含まれるアセットの読み込みを維持し、アセットバンドルのアンロードを防ぎます。
    readonly Dictionary<int, List<IAssetHandle>> m_assetHandles = new Dictionary<int, List<IAssetHandle>>();

    public AllPlayerAssetHolder() {
    }

    public void Hold() {
        // Class IDs are taken as the dense range 0 to PcCreatureCount - 1. Calling Hold twice
        // appends a second set of handles to each class list rather than replacing the first.
        for (int i = 0; i < Engine.Instance.DataManager.PcCreatureCount; ++i) {
            Hold( i );
        }
		
		// ロードが終わったアセットバンドルを解放
		ReleaseLoadedAssetBundles();
		AssetBundleUtil.FlushAssetsHeap();
    }
	
	/// <summary>
	/// Runs only after every class has loaded under LoadPolicy.Block, so each handle drops its
	/// bundle immediately while the handle itself is kept in the dictionary.
	/// </summary>
	private void ReleaseLoadedAssetBundles() {
		foreach ( List<IAssetHandle> list in m_assetHandles.Values ) {
			for ( int j = 0; j < list.Count; ++j ) {
				IAssetHandle assetHandle = list[j];
				assetHandle.ReleaseLoadedAssetBundle(DeleteMode.Immidiate);
			}
		}
	}

    void Hold(int classID) {
        // Each prefab name is resolved by the engine from the class's replacement data and script
        // prefab. A null handle for a name just means nothing is stored for that asset.
        var replacement = Engine.Instance.GetCreatureContentsReplacement(classID);
        var script = Engine.Instance.DataManager.GetCreatureScriptPrefab(classID);

		// モーション系
		string motionEffectPrefabName		= Engine.Instance.GetMotionEffectPrefabName(replacement, script);
		string motionSoundPrefabName		= Engine.Instance.GetMotionSoundPrefabName(replacement, script);
		string cameraAttachmentPrefabName	= Engine.Instance.GetCameraAttachmentPrefabName(replacement, script);
		string animatorPrefabName			= Engine.Instance.GetAnimatorPrefabName(replacement, script);

		// スキル系
		string skillScriptPrefabName		= Engine.Instance.GetSkillScriptPrefabName(replacement, script);
		string giveBirthPrefabName			= Engine.Instance.GetGiveBirthPrefabName(replacement, script);
        string archmageOrbScriptPrefabName  = Engine.Instance.GetArchmageOrbScriptPrefabName(replacement, script);

		// モーション系を取得
        AddHandle<MotionEffectScript>   (classID, motionEffectPrefabName);
        AddHandle<MotionSoundScript>    (classID, motionSoundPrefabName);
        AddHandle<CameraAttachmentScript>(classID, cameraAttachmentPrefabName);
        AddHandle<UnityEngine.RuntimeAnimatorController>(classID, animatorPrefabName);

		// スキルに必要なアセットバンドルを取得
        AddHandle<CreatureSkillScript>(classID, skillScriptPrefabName);
        AddHandle<GiveBirthScript>	  (classID, giveBirthPrefabName);
        AddHandle<ArchmageOrbScript>  (classID, archmageOrbScriptPrefabName);
    }
	
    /// <summary>
    /// Creates the class's list on first use. A class whose assets all fail to load gets no
    /// dictionary entry, and UnHold then skips it.
    /// </summary>
    void AddHandle<T>(int classID, string prefabName) where T : UnityEngine.Object {
        IAssetHandle handle = AssetBundleUtil.GetAssetHandle<T>(
                prefabName, LoadPolicy.Block, false, false, DeleteMode.Immidiate);
        if (handle != null) {
            List<IAssetHandle> list;
            if (!m_assetHandles.TryGetValue(classID, out list)) {
                list = new List<IAssetHandle>();
                m_assetHandles.Add(classID, list);
            }
            list.Add( handle );
        }
    }

    /// <summary>
    /// 指定したクラスidだけもつ。
    /// </summary>
    public void UnHoldUnUsed( HashSet<int> classIDs ) {
        for ( int i = 0; i < Engine.Instance.DataManager.PcCreatureCount; ++i ) {
            if ( !classIDs.Contains( i ) ) {
                UnHold( i );
            }
        }
        AssetBundleUtil.FlushAssetsHeap();
    }
    void UnHold( int classID ) {
        List<IAssetHandle> handles;
        if ( !m_assetHandles.TryGetValue( classID, out handles ) ) {
            return;
        }
        for ( int i = 0; i < handles.Count; ++i ) {
            handles[i].Dispose( DeleteMode.Immidiate );
        }
        // Removing the entry after disposal lets a later Hold build the list from scratch.
        m_assetHandles.Remove( classID );
    }

    public void UnHold() {
        for ( int i = 0; i < Engine.Instance.DataManager.PcCreatureCount; ++i ) {
            UnHold( i );
        }
        AssetBundleUtil.FlushAssetsHeap();
    }
}
