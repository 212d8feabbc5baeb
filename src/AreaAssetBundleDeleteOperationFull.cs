/// <summary>
/// Deletes a fixed list of asset bundles and their hash files, one per Update call, advancing a
/// counter that IsDone compares with the list length. Update returns true while bundles remain and
/// false once all are gone; an empty list counts as done before any deletion.
/// </summary>
public class AreaAssetBundleDeleteOperationFull : AreaAssetBundleDeleteOperation
{
    const int ProcessCount_PerFrame = 1;
    readonly string[] m_targetAssetBundles;
    int m_completeCount;

    public AreaAssetBundleDeleteOperationFull(
        string[] targetAssetBundles
    )
    {
        m_targetAssetBundles = targetAssetBundles;
    }

    public override bool Update()
    {
        if (IsDone())
        {
            return false;
        }

        for (int i = 0; i < ProcessCount_PerFrame; i++)
        {
            string assetBundlePath = AssetBundleUtil.AssetBundleFullPath(m_targetAssetBundles[m_completeCount]);
            AssetBundleUtil.DeleteAssetBundleAndHashFile(assetBundlePath);
            m_completeCount++;
            if (IsDone())
            {
                return false;
            }
        }
        return true;
    }

    public override bool IsDone()
    {
        return m_targetAssetBundles.Length == CompleteCount;
    }

    public override int TotalCount
    {
        get { return m_targetAssetBundles.Length; }
    }

    public override int CompleteCount
    {
        get { return m_completeCount; }
    }
}
