/*
 * Keeps handles to the player character's default assets open so they stay loaded.
 * ReadyHoldMyPlayerAssets sets RequireHold, and the CheckHoldMyPlayerAssets coroutine then fetches
 * the handles and waits for them to load before moving to Holded. NoNeedHoldMyPlayerAssets and
 * UnHoldAll release the handles, and every release disposes them with DeleteMode.Immidiate.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Assets.Script.Common;
using Assets.Script.Engine;

/// <summary>
/// プレイヤーアセットを掃除機から守る
/// </summary>
public class MyAssetHolder
{
    /// <summary>
    /// 状態
    /// </summary>
    enum PlayerAssetHoldState
    {
        NoNeedHold,
        RequireHold,
        Holded,
    }

    /// <summary>
    /// NoNeedHold means nothing is requested. RequireHold is set by ReadyHoldMyPlayerAssets and
    /// consumed by the coroutine. Holded means the handles were fetched and loaded.
    /// </summary>
    private PlayerAssetHoldState m_playerAssetHoldState = PlayerAssetHoldState.NoNeedHold;

    /// <summary>
    /// プレイヤーアセットのアセットハンドルを持っておく
    /// </summary>
    private readonly List<IAssetHandle> m_myPlayerAssetHandles = new List<IAssetHandle>();

    /// <summary>
    /// 関与しているプレイヤーアセットがロードできるまで待ってから保持する
    /// </summary>
    public IEnumerator CheckHoldMyPlayerAssets()
    {
        // Does nothing unless a hold was requested, so running it again after Holded returns at
        // once.
        if (m_playerAssetHoldState != PlayerAssetHoldState.RequireHold)
        {

            yield break;
        }

        // Releases any earlier handles before fetching new ones.
        HoldMyPlayerAssetsInternal();

        // ロードが終わるまで待つ
        int cursor = 0;
        // Yields one frame at a time while the handle at the cursor is still loading. Loaded
        // handles advance the cursor within the same frame, so the coroutine ends on the frame the
        // last pending handle finishes.
        while (cursor < m_myPlayerAssetHandles.Count)
        {
            if (!m_myPlayerAssetHandles[cursor].IsLoaded)
            {
                yield return null;
            }
            else
            {
                cursor++;
            }
        }
        // Also reached with an empty list, for example on low memory or without default
        // replacements, so Holded does not mean any handles are held.
        m_playerAssetHoldState = PlayerAssetHoldState.Holded;

    }

    /// <summary>
    /// 関与しているプレイヤーアセットを保持しようかな、と思います
    /// </summary>
    public void ReadyHoldMyPlayerAssets()
    {
        // Existing handles are released now. New ones are fetched only when
        // CheckHoldMyPlayerAssets runs.
        m_playerAssetHoldState = PlayerAssetHoldState.RequireHold;
        UnHoldMyPlayerAssets();
    }

    /// <summary>
    /// ステージごとに必要なプレイヤー素材が変わる
    /// </summary>
    public void NoNeedHoldMyPlayerAssets()
    {
        m_playerAssetHoldState = PlayerAssetHoldState.NoNeedHold;
        UnHoldMyPlayerAssets();
    }

    /// <summary>
    /// 関与しているプレイヤーアセットを保持する
    /// </summary>
    private void HoldMyPlayerAssetsInternal()
    {
        UnHoldMyPlayerAssets();
        // SystemInfo.systemMemorySize is in megabytes, so a device reporting under 1300 MB holds
        // nothing.
        if (SystemInfo.systemMemorySize < 1300)
        {
            return;
        }

        // マイプレイヤーのデフォルトリプレイスメントを取得
        int classId = Assets.Script.Engine.Engine.Instance.PCClassID;
        // The replacements come from the current player class. A null result leaves nothing to
        // hold.
        var defaultReplacements = Assets.Script.Engine.Engine.Instance.DataManager.GetCreatureDefaultReplacements(classId);
        if (defaultReplacements == null) { return; }

        // リプレイスメントが使用しているリソースのアセットハンドルを取得し、保持しておく
        if (!string.IsNullOrEmpty(defaultReplacements.m_animatorControllerPrefabName))
        {
            // Each non-empty prefab name is fetched with an async load, and a null handle is
            // simply not stored. The following five fields repeat the same pattern.
            var handle = AssetBundleUtil.GetAssetHandle<RuntimeAnimatorController>(defaultReplacements.m_animatorControllerPrefabName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
            if (handle != null)
            {
                m_myPlayerAssetHandles.Add(handle);
            }
        }
        if (!string.IsNullOrEmpty(defaultReplacements.m_motionEffectPrefabName))
        {
            var handle = AssetBundleUtil.GetAssetHandle<MotionEffectScript>(defaultReplacements.m_motionEffectPrefabName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
            if (handle != null)
            {
                m_myPlayerAssetHandles.Add(handle);
            }
        }
        if (!string.IsNullOrEmpty(defaultReplacements.m_motionSoundPrefabName))
        {
            var handle = AssetBundleUtil.GetAssetHandle<MotionSoundScript>(defaultReplacements.m_motionSoundPrefabName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
            if (handle != null)
            {
                m_myPlayerAssetHandles.Add(handle);
            }
        }
        if (!string.IsNullOrEmpty(defaultReplacements.m_cameraAttachmentPrefabName))
        {
            var handle = AssetBundleUtil.GetAssetHandle<CameraAttachmentScript>(defaultReplacements.m_cameraAttachmentPrefabName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
            if (handle != null)
            {
                m_myPlayerAssetHandles.Add(handle);
            }
        }
        if (!string.IsNullOrEmpty(defaultReplacements.m_skillPrefabName))
        {
            var handle = AssetBundleUtil.GetAssetHandle<CreatureSkillScript>(defaultReplacements.m_skillPrefabName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
            if (handle != null)
            {
                m_myPlayerAssetHandles.Add(handle);
            }
        }
        if (!string.IsNullOrEmpty(defaultReplacements.m_giveBirthPrefabName))
        {
            var handle = AssetBundleUtil.GetAssetHandle<GiveBirthScript>(defaultReplacements.m_giveBirthPrefabName, LoadPolicy.AsyncAsset, false, true, DeleteMode.Delay);
            if (handle != null)
            {
                m_myPlayerAssetHandles.Add(handle);
            }
        }
    }

    /// <summary>
    /// 保持していた関与しているプレイヤーアセットを掃除機の前へ放り投げて守りを捨てる
    /// </summary>
    private void UnHoldMyPlayerAssets()
    {
        foreach (IAssetHandle assetHandle in m_myPlayerAssetHandles)
        {
            // Each handle is disposed with Immidiate and the list is cleared, so
            // TotalMyPlayerAssetCount drops to zero.
            assetHandle.Dispose(DeleteMode.Immidiate);
        }
        m_myPlayerAssetHandles.Clear();
    }

    public int TotalMyPlayerAssetCount
    {
        get
        {
            return m_myPlayerAssetHandles.Count;
        }
    }
    public int LoadedMyPlayerAssetCount
    {
        get
        {
            // Recounted on each access by checking every handle's IsLoaded.
            int result = 0;
            for (int cursor = 0; cursor < m_myPlayerAssetHandles.Count; cursor++)
            {
                if (m_myPlayerAssetHandles[cursor].IsLoaded)
                {
                    result++;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// ホルドしたアセットハンドルをすべて開放する
    /// </summary>
    public void UnHoldAll()
    {
        // Releases the handles without changing m_playerAssetHoldState, so a pending RequireHold
        // still fetches on the next CheckHoldMyPlayerAssets.
        foreach (IAssetHandle assetHandle in m_myPlayerAssetHandles)
        {
            assetHandle.Dispose(DeleteMode.Immidiate);
        }
        m_myPlayerAssetHandles.Clear();
    }
}
