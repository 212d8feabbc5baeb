/*
 * Sums the on-disk size of the asset bundles assigned to the given areas, all inside the
 * constructor, so the operation is complete as soon as it exists. Update reports no further work
 * and IsDone is always true. Callers then read the byte total, the count and the names of the
 * bundles that were found on disk.
 */
using System.IO;
using System.Collections.Generic;
using System.Linq;

/// <summary>エリアで必要となるAssetBundleのファイルサイズを積み上げる</summary>
public class AreaAssetBundleDeleteCheckOperationFull : AreaAssetBundleDeleteCheckOperation
{
    readonly int[] m_deletableAreas;
    readonly long m_totalBytes;
    readonly List<string> m_targetAssetBundles = new List<string>();

    public AreaAssetBundleDeleteCheckOperationFull(
        AssetBundleFileInfos fileInfos
        ,int[] deletableAreas
    )
    {
        m_deletableAreas = deletableAreas;
        string[] extractForArea = fileInfos.ExtractForArea(deletableAreas);
        m_totalBytes = 0L;
        foreach (string assetBundleName in extractForArea)
        {
            string path = AssetBundleUtil.AssetBundleFullPath(assetBundleName);
            // Bundles listed for an area but absent from disk count toward neither TotalBytes,
            // TotalCount nor TargetAssetBundles; three listed with one missing gives a count of 2.
            if (!File.Exists(path))
            {
                continue;
            }
            FileInfo fileInfo = new FileInfo(path);
            m_totalBytes += fileInfo.Length;
            m_targetAssetBundles.Add(assetBundleName);
        }
    }

    public override bool Update()
    {
        return false;
    }

    public override bool IsDone()
    {
        return true;
    }
    public override int TotalCount
    {
        get { return m_targetAssetBundles.Count; }
    }

    public override long TotalBytes
    {
        get { return m_totalBytes; }
    }

    public override string[] TargetAssetBundles
    {
        get { return m_targetAssetBundles.ToArray(); }
    }
    public override int[] DeletableAreas
    {
        get { return m_deletableAreas; }
    }
}
