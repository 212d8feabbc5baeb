/*
 * Sorts the asset bundles listed for one area into three groups: missing on disk, present with a
 * stored hash matching the manifest, and present but out of date. All checks run in the
 * constructor, so the operation is complete as soon as it exists; Update returns false and IsDone
 * returns true. GetState sums up the groups for the caller.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetBundleValidateCheckOperationFull : AreaAssetBundleValidateCheckOperation
{
    private readonly int m_totalCount;
    private readonly int m_area;
    private readonly List<string> m_validAssetBundles = new List<string>();
    private readonly List<string> m_oldVersionAssetBundles = new List<string>();
    private readonly List<string> m_notExistAssetBundles = new List<string>();

    public AssetBundleValidateCheckOperationFull(AssetBundleFileInfos fileInfos, int area, AssetBundleManifest assetBundleManifest)
    {
        m_area = area;
        string[] assetBundles = fileInfos.ExtractForArea(new int[] { area });
        for (int i = 0; i < assetBundles.Length; i++)
        {
            // m_totalCount rises by one on each pass, in step with i, so every listed bundle is
            // visited once and the count ends equal to the list length.
            string assetBundle = assetBundles[m_totalCount];
            string filePath = AssetBundleUtil.AssetBundleFullPath(assetBundle);
            if (!System.IO.File.Exists(filePath))
            {
                m_notExistAssetBundles.Add(assetBundle);
            }
            else
            {
                string hashPath = AssetBundlePaths.GetHashFilePath(filePath);
                Hash128 hashCode = assetBundleManifest.GetAssetBundleHash(assetBundle);
                // An existing bundle whose hash file is missing or differs from the manifest goes
                // into the old-version group.
                if (IsVersionCached(hashPath, hashCode))
                {
                    m_validAssetBundles.Add(assetBundle);
                }
                else
                {
                    m_oldVersionAssetBundles.Add(assetBundle);
                }
            }
            m_totalCount++;
        }
    }

    /// <summary>
    /// The whole contents of the hash file are parsed as a Hash128 and compared with the manifest
    /// hash for the bundle.
    /// </summary>
    private bool IsVersionCached(string hashPath, Hash128 hashCode)
    {
        if (!System.IO.File.Exists(hashPath))
        {
            return false;
        }
        using (System.IO.FileStream stream = new System.IO.FileStream(hashPath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
        {
            using (System.IO.StreamReader reader = new System.IO.StreamReader(stream))
            {
                Hash128 hash = Hash128.Parse(reader.ReadToEnd());
                return hash.Equals(hashCode);
            }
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
        get { return m_totalCount; }
    }

    /// <summary>
    /// Each of these list properties returns a new array copy, so callers cannot change the stored
    /// lists.
    /// </summary>
    public override string[] ValidAssetBundles
    {
        get { return m_validAssetBundles.ToArray(); }
    }

    public override string[] OldVersionAssetBundles
    {
        get { return m_oldVersionAssetBundles.ToArray(); }
    }

    public override string[] NotExistAssetBundles
    {
        get { return m_notExistAssetBundles.ToArray(); }
    }

    public override State GetState
    {
        get
        {
            // With no bundles for the area, TotalCount and the valid count are both 0, so the
            // result is AllValid rather than AllNotExist.
            if (TotalCount == ValidAssetBundles.Length)
            {
                return State.AllValid;
            }

            if (TotalCount == NotExistAssetBundles.Length)
            {
                return State.AllNotExist;
            }

            return State.Mixed;
        }
    }

    public override int Area
    {
        get { return m_area; }
    }
}
