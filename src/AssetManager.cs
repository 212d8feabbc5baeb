/*
 * Caches assets loaded from asset bundles and counts the references to each one, keyed by the
 * asset path and the bundle name derived from it. Get reuses or creates an AssetRef, raises its
 * count and returns an AssetHandle whose Dispose calls Return. When a count reaches zero, Return
 * either queues the asset in m_deleteRequests or destroys it at once. Each Update call polls
 * pending loads through m_loadingAssetRefs and then sweeps the delete queue, so Get can still
 * revive a queued asset until a sweep removes it. All the maps share AssetNameSet keys, and
 * Update, FlushDeleteQueue and FlushDeleteRequests all reuse m_removeList as scratch space.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.Script.Engine;

public class AssetManager
{
    /// <summary>
    /// One cached asset, holding its load operation, the extracted object and the number of
    /// outstanding handles. Loading starts in the constructor and completes through UpdateLoadOp.
    /// </summary>
    private class AssetRef
    {
        private readonly AssetNameSet m_assetNameSet;
        private int m_refCount;
        private UnityEngine.Object m_asset;
        private bool m_loaded;
        private bool m_releaseAssetBundleAfterExtractAsset;
        private DeleteMode m_assetBundleDeleteMode;

        private AssetBundleLoadAssetOperation m_loadOp;
        public AssetRef(AssetNameSet nameSet, Type type, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset, bool releaseAssetBundleAfterExtractAsset = true, DeleteMode assetBundleDeleteMode = DeleteMode.Delay)
        {
            m_releaseAssetBundleAfterExtractAsset = releaseAssetBundleAfterExtractAsset;
            m_assetBundleDeleteMode = assetBundleDeleteMode;
            m_assetNameSet = nameSet;
            // A null operation marks the ref as loaded with no asset, so GetAsset returns null. An
            // operation that is already done is extracted here instead of waiting for the next
            // UpdateLoadOp.
            m_loadOp = AssetBundleManager.LoadAsset(m_assetNameSet.AssetBundleName, m_assetNameSet.AssetPath, type, loadPolicy);
            if (m_loadOp == null)
            {
                m_loaded = true;
            }
            else if (m_loadOp.IsDone())
            {
                ExtractAsset();
            }
        }
        /// <summary>
        /// Runs once the operation is done. m_loaded is set before the optional release, so
        /// afterwards LoadProgress and UpdateLoadOp no longer touch m_loadOp.
        /// </summary>
        private void ExtractAsset()
        {
            m_asset = m_loadOp.GetAsset();
            m_loaded = true;
            if (m_releaseAssetBundleAfterExtractAsset)
            {
                AssetBundleManager.ReleaseAssetOperation(ref m_loadOp, m_assetBundleDeleteMode);
                Util.EditorDebugModeLogFormat("[ReleaseAssetOperation From ExtractAsset] {0}", m_assetNameSet);
            }
        }
        public bool IsLoaded
        {
            get
            {
                return m_loaded;
            }
        }

        public AssetNameSet AssetNameSet
        {
            get
            {
                return m_assetNameSet;
            }
        }
        public int RefCount
        {
            get
            {
                return m_refCount;
            }
        }
        public float LoadProgress
        {
            get
            {
                if (IsLoaded)
                {
                    return 1.0f;
                }
                else
                {
                    // Only reached while the ref is not loaded, which means the constructor got a
                    // non-null operation and nothing has released it yet.
                    return m_loadOp.Progress;
                }
            }
        }

        public T GetAsset<T>() where T : UnityEngine.Object
        {
            // Returns null until loading finishes. It also returns null when the stored object is
            // not a T, because of the as cast.
            if (m_asset == null || !IsLoaded)
            {
                return null;
            }
            return m_asset as T;
        }

        /// <summary>
        /// Reports true only on the step from one to zero. A further SubRef makes the count
        /// negative and returns false, so the zero case is handled once.
        /// </summary>
        public bool SubRef()
        {
            m_refCount--;
            if (m_refCount == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Marking the ref as loaded stops UpdateLoadOp from polling the released operation and
        /// makes LoadProgress report 1.
        /// </summary>
        public void Destroy(DeleteMode deleteMode = DeleteMode.Delay)
        {
            Util.EditorDebugModeLogFormat("[Destroy AssetRef] {0}", m_assetNameSet);
            m_asset = null;
            m_loaded = true;
            if (m_loadOp != null)
            {
                Util.EditorDebugModeLogFormat("[ReleaseAssetOperation From Destroy] {0}", m_assetNameSet);
                AssetBundleManager.ReleaseAssetOperation(ref m_loadOp, deleteMode);
            }
        }
        public void AddRef()
        {
            m_refCount++;
        }

        public void UpdateLoadOp()
        {
            if (IsLoaded)
            {
                return;
            }
            if (m_loadOp.IsDone())
            {
                ExtractAsset();
            }
        }

        /// <summary>
        /// If the load is still running, only the flag and the mode are set, and ExtractAsset
        /// releases the bundle later. If it is already loaded and the operation is still held, the
        /// bundle is released now.
        /// </summary>
        public void ReleaseLoadedAssetBundle(DeleteMode deleteMode = DeleteMode.Delay)
        {
            m_releaseAssetBundleAfterExtractAsset = true;
            m_assetBundleDeleteMode = deleteMode;
            if (m_loaded && m_loadOp != null)
            {
                Util.EditorDebugModeLogFormat("[ReleaseAssetOperation From ReleaseLoadedAssetBundle] {0}", m_assetNameSet);
                AssetBundleManager.ReleaseAssetOperation(ref m_loadOp, m_assetBundleDeleteMode);
            }
        }

        /// <summary>
        /// Get calls this every time, so ExtractAsset uses the mode passed by the most recent
        /// caller.
        /// </summary>
        public void ChangeAssetBundleDeleteMode(DeleteMode deleteMode = DeleteMode.Delay)
        {
            m_assetBundleDeleteMode = deleteMode;
        }
    }

    /// <summary>
    /// Cache key. The bundle name is derived from the path, and both the equality check and the
    /// hash use both strings.
    /// </summary>
    private struct AssetNameSet
    {
        public readonly string AssetBundleName;
        public readonly string AssetPath;
        public AssetNameSet(string assetPath)
        {
            AssetBundleName = AssetBundleUtil.AssetPathToAssetBundleName(assetPath);
            AssetPath = assetPath;
        }
        public override bool Equals(object obj)
        {
            AssetNameSet other = (AssetNameSet)obj;
            return this == other;
        }
        public override int GetHashCode()
        {
            // Multiplication binds before XOR, so this computes (bundle hash * 397) XOR path hash,
            // which separates paths that share a bundle.
            return AssetBundleName.GetHashCode() * 397 ^ AssetPath.GetHashCode();
        }
        public override string ToString()
        {
            return string.Format("Path[{0}] Bundle[{1}]", AssetPath, AssetBundleName);
        }

        public static bool operator ==(AssetNameSet lhs, AssetNameSet rhs)
        {
            return lhs.AssetBundleName == rhs.AssetBundleName && lhs.AssetPath == rhs.AssetPath;
        }
        public static bool operator !=(AssetNameSet lhs, AssetNameSet rhs)
        {
            return !(lhs == rhs);
        }
    }

    /// <summary>
    /// Caller-facing handle. m_handle is its key in m_assetHandles, and Dispose clears it, so a
    /// second Dispose does nothing.
    /// </summary>
    private class AssetHandle : IAssetHandle
    {
        private readonly AssetRef m_assetRef;
        private readonly AssetManager m_assetManager;

        private Handle m_handle;

        public AssetHandle(Handle handle, AssetRef assetRef, AssetManager assetManager)
        {
            m_handle = handle;
            m_assetRef = assetRef;
            m_assetManager = assetManager;
        }

        public void ReleaseLoadedAssetBundle(DeleteMode deleteMode)
        {
            // After Dispose the handle no longer owns a reference, so it stops affecting the
            // shared AssetRef.
            if (m_handle == null || m_assetRef == null) { return; }
            m_assetRef.ReleaseLoadedAssetBundle(deleteMode);
        }
        public void Dispose(DeleteMode deleteMode = DeleteMode.Delay)
        {
            if (m_handle == null)
            {
                return;
            }
            m_assetManager.Return(m_handle, deleteMode);
            m_handle = null;
        }

        public bool IsLoaded
        {
            get
            {
                return m_assetRef.IsLoaded;
            }
        }
        public float LoadProgress
        {
            get
            {
                if (IsLoaded)
                {
                    return 1.0f;
                }
                return m_assetRef.LoadProgress;
            }
        }
        public string AssetName
        {
            get
            {
                return m_assetRef.AssetNameSet.AssetPath;
            }
        }
        public string AssetBundleName
        {
            get
            {
                return m_assetRef.AssetNameSet.AssetBundleName;
            }
        }
        public T GetAsset<T>() where T : UnityEngine.Object
        {
            return m_assetRef.GetAsset<T>();
        }

        /// <summary>
        /// The clone owns its own reference and Handle key, so it must be disposed separately from
        /// this handle.
        /// </summary>
        public IAssetHandle Clone()
        {
            return m_assetManager.CloneHandle(m_assetRef);
        }
    }

    /// <summary>
    /// A reference-type float lets FlushDeleteQueue change a timer while enumerating
    /// m_deleteRequests. Replacing a dictionary value during foreach would break the enumeration.
    /// </summary>
    private class BoxFloat
    {
        public float V;
        public BoxFloat(float v)
        {
            V = v;
        }
    }

    /// <summary>
    /// Gives back one reference for a handle. The handle's entry is removed from m_assetHandles
    /// whether or not the count reached zero.
    /// </summary>
    private void Return(Handle handle, DeleteMode deleteMode)
    {
        //パスに紐付いているアセットに参照を１つ返す
        AssetRef assetRef;
        // Handles that were already returned, or dropped by Clear, are ignored.
        if (!m_assetHandles.TryGetValue(handle, out assetRef))
        {
            return;
        }

        // Only the last reference triggers removal. With Delay, the AssetRef stays in m_assetRefs
        // so a later Get can reuse it.
        if (assetRef.SubRef())
        {
            // Delay queues the asset with DeleteTime seconds left. Any other mode destroys it and
            // its load operation right away.
            if (deleteMode == DeleteMode.Delay)
            {
                //参照がなくなったら削除依頼に載せる
                m_deleteRequests.Add(assetRef.AssetNameSet, new BoxFloat(DeleteTime));
            }
            else
            {
                //即破棄
                Delete(assetRef.AssetNameSet, deleteMode);
            }
        }
        //返した参照を捨てる
        m_assetHandles.Remove(handle);
    }
    /// <summary>
    /// With these values every queued asset is deleted at the first sweep. A sweep runs only once
    /// at least 10 seconds have accumulated, and 7 minus 10 or more is never positive.
    /// </summary>
    private const float DeleteTime = 7.0f;
    private const float FlushTime = 10.0f;
    /// <summary>
    /// Seconds accumulated since the last sweep. It only advances while the delete queue is
    /// non-empty.
    /// </summary>
    private float m_flushElapsedTime;

    private readonly Dictionary<AssetNameSet, AssetRef> m_assetRefs = new Dictionary<AssetNameSet, AssetRef>();
    /// <summary>
    /// One entry per live handle, hold handles included; each entry stands for one reference.
    /// </summary>
    private readonly Dictionary<Handle, AssetRef> m_assetHandles = new Dictionary<Handle, AssetRef>();
    /// <summary>
    /// Refs still loading. Update polls them and drops them once they are loaded, and Delete drops
    /// them too.
    /// </summary>
    private readonly Dictionary<AssetNameSet, AssetRef> m_loadingAssetRefs = new Dictionary<AssetNameSet, AssetRef>();
    private readonly Dictionary<AssetNameSet, BoxFloat> m_deleteRequests = new Dictionary<AssetNameSet, BoxFloat>();
    /// <summary>
    /// At most one hold handle per name set. It keeps the count above zero until
    /// ReleaseHoldedAssets returns it.
    /// </summary>
    private readonly Dictionary<AssetNameSet, Handle> m_holdAssetHandles = new Dictionary<AssetNameSet, Handle>();
    /// <summary>
    /// Collects keys so that the dictionaries are changed only after enumeration has finished.
    /// </summary>
    private readonly List<AssetNameSet> m_removeList = new List<AssetNameSet>();

    public AssetManager()
    {
    }

    /// <summary>
    /// アセットを取得する
    /// アセットハンドルの参照を増やす
    /// </summary>
    /// <param name="assetPath">アセットパス</param>
    /// <param name="type">アセット型</param>
    /// <param name="loadPolicy">非同期ロードの場合はLoadPolicyを設定する。同期ロードはダウンロード案件以外ではしません。</param>
    /// <returns>アセットハンドル</returns>
    public IAssetHandle Get(string assetPath, Type type, LoadPolicy loadPolicy = LoadPolicy.AsyncAsset, bool hold = false, bool releaseAssetBundleAfterExtractAsset = true, DeleteMode deleteAssetBundleMode = DeleteMode.Delay)
    {
        // The type and load policy only matter when the ref is created. An existing ref is
        // returned as is, even if it was first requested with another type.
        var nameSet = new AssetNameSet(assetPath);

        AssetRef assetRef;
        if (!m_assetRefs.TryGetValue(nameSet, out assetRef))
        {
            assetRef = new AssetRef(nameSet, type, loadPolicy, releaseAssetBundleAfterExtractAsset, deleteAssetBundleMode);
            m_assetRefs.Add(nameSet, assetRef);
            m_loadingAssetRefs.Add(nameSet, assetRef);
        }
        else
        {
            // Reusing an asset that is waiting in the delete queue cancels its deletion.
            m_deleteRequests.Remove(nameSet);
        }

        assetRef.AddRef();
        assetRef.ChangeAssetBundleDeleteMode(deleteAssetBundleMode);
        Handle handle = new Handle();
        m_assetHandles.Add(handle, assetRef);

        // hold adds a second reference under its own handle, only the first time for a name set,
        // so the asset outlives the caller's handle.
        if (hold && m_holdAssetHandles.ContainsKey(nameSet) == false)
        {
            assetRef.AddRef();
            Handle holdHandle = new Handle();
            m_assetHandles.Add(holdHandle, assetRef);
            m_holdAssetHandles.Add(nameSet, holdHandle);
        }

        return new AssetHandle(handle, assetRef, this);
    }

    /// <summary>
    /// ハンドルを複製する
    /// </summary>
    /// <param name="assetRef"></param>
    /// <returns></returns>
    private IAssetHandle CloneHandle(AssetRef assetRef)
    {
        // Shares the AssetRef but adds its own reference and its own handle entry.
        assetRef.AddRef();
        var handle = new Handle();
        m_assetHandles.Add(handle, assetRef);
        return new AssetHandle(handle, assetRef, this);
    }

    /// <summary>
    /// 保持してたアセットを開放する
    /// </summary>
    public void ReleaseHoldedAssets()
    {
        if (m_holdAssetHandles.Count == 0) { return; }

        // Return changes only m_assetHandles, so this loop never modifies m_holdAssetHandles,
        // which is cleared afterwards. With Immidiate, an asset whose count reaches zero is
        // destroyed at once instead of being queued.
        foreach(Handle h in m_holdAssetHandles.Values)
        {
            Return(h, DeleteMode.Immidiate);
        }
        m_holdAssetHandles.Clear();
    }

    /// <summary>
    /// 管理しているアセットをすべて破棄する
    /// すべてのアセットハンドルを開放する
    /// </summary>
    public void Clear()
    {
        // Destroys every ref immediately, whatever its count. Handles still held by callers then
        // find no entry in Return, and their GetAsset yields null.
        foreach (var assetRef in m_assetRefs.Values)
        {
            assetRef.Destroy(DeleteMode.Immidiate);
        }
        m_assetRefs.Clear();

        m_assetHandles.Clear();
        m_loadingAssetRefs.Clear();
        m_deleteRequests.Clear();
        m_holdAssetHandles.Clear();
    }

    /// <summary>
    /// 更新
    /// </summary>
    /// <param name="flushAssetHeap">未使用アセットの一掃も行うか</param>
    public void Update(bool flushAssetHeap)
    {
        // ロードチェックスタック
        m_removeList.Clear();
        // Keys of finished loads are collected first and removed after the loop, because the
        // dictionary cannot change during enumeration.
        foreach (var item in m_loadingAssetRefs)
        {
            var assetRef = item.Value;
            assetRef.UpdateLoadOp();
            if (assetRef.IsLoaded)
            {
                m_removeList.Add(item.Key);
            }
        }

        for (int cursor = 0; cursor < m_removeList.Count; cursor++)
            m_loadingAssetRefs.Remove(m_removeList[cursor]);

        // 削除ストック管理
        FlushDeleteQueue(flushAssetHeap);
    }

    /// <summary>
    /// 削除スタックを掃除する
    /// </summary>
    /// <param name="flushAssetHeap">未使用アセットの一掃も行うか</param>
    private void FlushDeleteQueue(bool flushAssetHeap)
    {
        /// 指定時間ストックしてから消す
        /// 初ヒットを増やすため
        if (m_deleteRequests.Count == 0)
        {
            return;
        }

        // 指定時間待機
        m_flushElapsedTime += Assets.Script.Engine.Engine.Instance.DeltaTime;
        if (m_flushElapsedTime < FlushTime)
        {
            return;
        }

        // 指定時間経過
        m_removeList.Clear();

        foreach (var deleteRequest in m_deleteRequests)
        {
            // Each timer loses the whole elapsed time at once. For example, a timer of 7 with an
            // elapsed time of 10.5 gives -3.5, so the asset is deleted.
            float leftTime = deleteRequest.Value.V - m_flushElapsedTime;
            if (leftTime > 0.0f)
            {
                deleteRequest.Value.V = leftTime;
            }
            else
            {
                m_removeList.Add(deleteRequest.Key);
            }
        }

        // Reset after every sweep, whether or not anything was deleted.
        m_flushElapsedTime = 0.0f;
        if (m_removeList.Count == 0)
        {
            return;
        }

        for (int cursor = 0; cursor < m_removeList.Count; cursor++)
        {
            var deleteRequestKey = m_removeList[cursor];
            Delete(deleteRequestKey, DeleteMode.Delay);
            m_deleteRequests.Remove(deleteRequestKey);
        }

        // The heap flush runs only when this sweep deleted something and the caller asked for it.
        if (flushAssetHeap)
        {
            AssetBundleUtil.FlushAssetsHeap();
        }
    }

    private void Delete(AssetNameSet deleteName, DeleteMode deleteMode)
    {
        // The name must be in m_assetRefs, since the indexer throws KeyNotFoundException
        // otherwise. The name is also dropped from the loading set so that Update stops polling
        // it.
        m_assetRefs[deleteName].Destroy(deleteMode);
        m_assetRefs.Remove(deleteName);
        m_loadingAssetRefs.Remove(deleteName);
    }

    /// <summary>
    /// キューにあるアセットを強制的に破棄する
    /// </summary>
    public void FlushDeleteRequests()
    {
        if (m_deleteRequests.Count == 0)
        {
            return;
        }

        //copy
        m_removeList.Clear();
        // Every queued asset is deleted now with Immidiate, ignoring its remaining time. The keys
        // are copied into m_removeList before deleting.
        m_removeList.AddRange(m_deleteRequests.Keys);

        for (int cursor = 0; cursor < m_removeList.Count; cursor++)
        {
            var request = m_removeList[cursor];
            Delete(request, DeleteMode.Immidiate);
        }

        m_removeList.Clear();
        m_deleteRequests.Clear();
    }
}
