/*
 * Builds a shared map from area number to asset bundle file names out of comma-separated rows.
 * Load first pairs each revised bundle name with its area, then FillAreaToABs turns that into one
 * name array per area, which lookups read until the next Load or Clear.
 */
using System.Collections.Generic;
using System.IO;

public class AreaToABTable
{
    const string _ABName = "ABName";
    const string _IsScene = "IsScene";
    const string _Area = "Area";

    public static string[] ItemColumnNames
    {
        get { return new[] { _ABName, _IsScene, _Area }; }
    }

    readonly static Dictionary<int, string[]> m_areaToABs = new Dictionary<int, string[]>();

    public static void Load(Stream stream)
    {
        Clear();

        CSVData textData = CSVLoader.Load(stream, ',');
        Dictionary<string, int> abNameToArea = new Dictionary<string, int>();

        // parsing
        for (int i = 0; i < textData.RowCount; ++i)
        {
            CSVRow row = textData.GetRow(i);
            var rawABName = row.GetString(_ABName);
            var area = row.SafeGetInt(_Area);

            // An Area of -1 leaves the row out of every area.
            if (area == -1)
            {
                continue;
            }

            // Only an IsScene value of 1 marks the row as a scene bundle.
            bool isScene = row.SafeGetInt(_IsScene, 1) == 1 ? true : false;

            var abName = ReviseABName(rawABName, isScene);

            // The first row with a given revised name keeps its area; later rows with the same
            // name are skipped even if their area differs.
            if (abNameToArea.ContainsKey(abName))
            {
                continue;
            }

            // add AreaToABs
            abNameToArea.Add(abName, area);
        }

        FillAreaToABs(abNameToArea);
    }

    /// <summary>
    /// Lowercases the name, prefixes scene bundles with "scene/" and appends ".ab"; for example
    /// "Town" as a scene becomes "scene/town.ab".
    /// </summary>
    private static string ReviseABName(string abName, bool isScene)
    {
        // 소문자로 만들기
        abName = abName.ToLower();

        if (isScene)
        {
            abName = "scene/" + abName;
        }

        abName += ".ab";

        return abName;
    }

    /// <summary>
    /// Groups names by area; since each name is a single key in abToArea, no name is listed under
    /// two areas.
    /// </summary>
    private static void FillAreaToABs(Dictionary<string, int> abToArea)
    {
        var tmp = new Dictionary<int, List<string>>();

        foreach (var p in abToArea)
        {
            string abName = p.Key;
            int area = p.Value;

            List<string> abNames;
            if (!tmp.TryGetValue(area, out abNames))
            {
                abNames = new List<string>();
                tmp.Add(area, abNames);
            }

            abNames.Add(abName);
        }

        foreach (var p in tmp)
        {
            m_areaToABs.Add(p.Key, p.Value.ToArray());
        }
    }

    /// <summary>
    /// Returns null both when nothing is loaded and when the area has no bundles.
    /// </summary>
    public static string[] AreaToAssetBundleNames(int area)
    {
        if (m_areaToABs.Count == 0)
        {
            return null;
        }

        string[] abName;
        if (!m_areaToABs.TryGetValue(area, out abName))
        {
            return null;
        }

        return abName;
    }

    public static string[] GetAllAreaAssetBundleNames()
    {
        var names = new List<string>();
        foreach (var ABNames in m_areaToABs.Values)
        {
            names.AddRange(ABNames);
        }

        return names.ToArray();
    }

    /// <summary>
    /// Hands out the live dictionary, so changes the caller makes alter the shared table.
    /// </summary>
    public static Dictionary<int, string[]> Get()
    {
        return m_areaToABs;
    }

    public static void Clear()
    {
        m_areaToABs.Clear();
    }
}
