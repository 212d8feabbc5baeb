/*
 * Keeps equipment model handles alive in six slots, one Parts set per slot index. A slot is filled
 * either by cloning handles the caller already has or by fetching handles for part paths plus
 * their LOD variants. Refilling a slot releases its previous set, and UnHoldAll empties every
 * slot.
 */
using EquipmentScript;
using Assets.Script.Engine;

/// <summary>
/// 装備モデルのアセットハンドルを保持し
/// スロットの決定を見て開放する
/// </summary>
public class PartsAssetHolder
{
    /// <summary>
    /// 装備モデル1セット
    /// </summary>
    private class Parts
    {
        private IAssetHandle[] m_assetHandles = null;

        /// <summary>
        /// アセットハンドルをコピーして保持する
        /// </summary>
        /// <param name="originalAssetHandles"></param>
        public void HoldMyPartsAssetHandles(IAssetHandle[] originalAssetHandles)
        {
            // Old handles are released before cloning. Each clone owns its own reference, so the
            // caller may dispose the originals independently.
            UnHold();
            m_assetHandles = new IAssetHandle[originalAssetHandles.Length];
            for (int cursor = 0; cursor < originalAssetHandles.Length; cursor++)
            {
                m_assetHandles[cursor] = originalAssetHandles[cursor].Clone();
            }
        }

        public void HoldMyPartsAssetHandles(string[] partsPaths)
        {
            // Two entries per path: the even index holds the model and the odd index its LOD
            // variant. For example, 3 paths give 6 entries.
            IAssetHandle[] newHandles = new IAssetHandle[partsPaths.Length * 2];
            for (int cursor = 0; cursor < partsPaths.Length; cursor++)
            {
                string partsPath = partsPaths[cursor];
                string dummyAssetName;
                newHandles[cursor * 2] = AssetBundleUtil.GetAssetHandleAndSubName<UnityEngine.GameObject>(partsPath, out dummyAssetName, LoadPolicy.AsyncAsset, false);

                string lodPartsPath = PartsUtil.AssetNameToLodAssetName(partsPath);
                if (lodPartsPath == partsPath)
                {
                    // There is no separate LOD asset when the LOD name equals the path, so the odd
                    // entry stays null.
                    newHandles[cursor * 2 + 1] = null;
                }
                else
                {
                    newHandles[cursor * 2 + 1] = AssetBundleUtil.GetAssetHandleAndSubName<UnityEngine.GameObject>(lodPartsPath, out dummyAssetName, LoadPolicy.AsyncAsset, false);
                }
            }
            // The previous set is released only after the new handles are taken, so an asset in
            // both sets keeps at least one open handle throughout.
            UnHold();
            m_assetHandles = newHandles;
        }
        
        public void UnHold()
        {
            if (m_assetHandles == null)
            {
                return;
            }
            for (int cursor = 0; cursor < m_assetHandles.Length; cursor++)
            {
                // Skips the null LOD entries.
                if (m_assetHandles[cursor] == null) { continue; }
                m_assetHandles[cursor].Dispose(DeleteMode.Immidiate);
            }
            m_assetHandles = null;
        }
    }

    /// <summary>
    /// partsIndex must be 0 to 5; other values throw IndexOutOfRangeException.
    /// </summary>
    private readonly Parts[] m_parts = new Parts[6];

    public PartsAssetHolder()
    {
        for (int cursor = 0; cursor < m_parts.Length; cursor++)
        {
            m_parts[cursor] = new Parts();
        }
    }

    public void HoldMyPartsAssetHandles(int partsIndex, IAssetHandle[] originalAssetHandles)
    {
        m_parts[partsIndex].HoldMyPartsAssetHandles(originalAssetHandles);
    }

    public void HoldMyPartsAssetHandles(int partsIndex, string[] partsPaths)
    {
        m_parts[partsIndex].HoldMyPartsAssetHandles(partsPaths);
    }

    public void UnHoldAll()
    {
        for (int cursor = 0; cursor < m_parts.Length; cursor++)
        {
            m_parts[cursor].UnHold();
        }
    }
}
