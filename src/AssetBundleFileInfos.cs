/*
 * Parses a line-based text table of asset bundle records into a dictionary keyed by bundle name,
 * holding each bundle's size, CRC and area number. Get returns null for unknown names, and
 * ExtractForArea collects every name whose area is in the given set.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>AssetBundleのファイル情報</summary>
public class AssetBundleFileInfo
{
    //sizeとcrcをとっておく
    public readonly long FileSize;
    public readonly uint CRC;
    public readonly int Area;

    public AssetBundleFileInfo(long _fileSize, uint _crc, int _area)
    {
        FileSize = _fileSize;
        CRC = _crc;
        Area = _area;
    }
}

/// <summary>AssetBundleのファイル情報のまとまり</summary>
public class AssetBundleFileInfos
{
    readonly Dictionary<string, AssetBundleFileInfo> m_infos = new Dictionary<string, AssetBundleFileInfo>();

    public AssetBundleFileInfos(string text)
    {
        StringReader reader = new StringReader(text);

        while (true)
        {
            string line = reader.ReadLine();
            // Parsing stops at the first null or empty line, so any records after a blank line are
            // ignored.
            if (string.IsNullOrEmpty(line))
            {
                break;
            }
            // Each line is name|size|crc|area; "a|1024|7|3" gives size 1024, CRC 7, area 3. Fewer
            // than four fields or a bad number throws, and a repeated name throws from
            // Dictionary.Add.
            var items = line.Split('|');
            string name = items[0];
            long size = long.Parse(items[1]);
            uint crc = uint.Parse(items[2]);
            int area = int.Parse(items[3]);
            m_infos.Add(name, new AssetBundleFileInfo(size, crc, area));
        }
    }

    public AssetBundleFileInfo Get(string assetBundleName)
    {
        AssetBundleFileInfo value;
        if (!m_infos.TryGetValue(assetBundleName, out value))
        {
            return null;
        }
        return value;
    }

    public string[] ExtractForArea(params int[] areas)
    {
        if (areas == null)
        {
            return new string[0];
        }
        var extracted = new List<string>();
        foreach (var kv in m_infos)
        {
            if (areas.Contains(kv.Value.Area))
            {
                extracted.Add(kv.Key);
            }
        }
        return extracted.ToArray();
    }

    public bool Contains(string assetBundleName)
    {
        return m_infos.ContainsKey(assetBundleName);
    }
}
