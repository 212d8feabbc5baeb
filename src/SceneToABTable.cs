/*
 * Maps scene names to asset bundle names, loaded from a CSV of scene/bundle pairs into a static
 * dictionary keyed by lowercased scene name. Conversion looks up the lowercased name. When the
 * name is not in the table, it derives the bundle from the part of the scene name before its first
 * underscore.
 */
using System.Collections.Generic;
using System.IO;

//! @class SceneToABTable
//! @brief SceneToAB테이블 CSV 데이터를 구조체에 넣어서 제공하는 클래스
public class SceneToABTable
{
    private static readonly Dictionary<string, string> m_sceneToABs = new Dictionary<string, string>();

    private const string _SceneName = "SceneName";
    private const string _ABName = "ABName";

    public static string[] ItemColumnNames { get { return new string[] { _SceneName, _ABName }; } }

    public static void Load(Stream stream)
    {
        // Load replaces the whole table. Two rows whose scene names match after lowercasing make
        // Dictionary.Add throw ArgumentException.
        Clear();

        CSVData csvData = CSVLoader.Load(stream, ',');
        for (int rowIdx = 0; rowIdx < csvData.RowCount; ++rowIdx)
        {
            CSVRow csvRow = csvData.GetRow(rowIdx);
            string sceneName = csvRow.GetString(_SceneName);
            string abName = csvRow.GetString(_ABName);
            sceneName = sceneName.ToLower();
            // Stored values already carry the "scene/" prefix but no extension; Convert adds
            // ".ab".
            abName = "scene/" + abName.ToLower();
            m_sceneToABs.Add(sceneName, abName);
        }
    }

    public static string Convert(string sceneName)
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            return string.Empty;
        }

        // Example: with no table row for "Castle_2_H", the name is lowered and cut at the
        // underscore, giving "scene/castle.ab".
        return ConvertWithoutExt(sceneName) + ".ab";
    }

    public static string ConvertWithoutExt(string sceneName)
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            return string.Empty;
        }
        
        sceneName = sceneName.ToLower();

        if (m_sceneToABs.Count == 0)
        {
            // 테이블 로딩이 첫 출시라 처리가 안되어 있는 클라이언트가 있을 수 있다.
            // 이러한 클라이언트는 9.100 이전 버전의 로직을 따른다.
            return GetSceneABNameWithoutExt(sceneName);
        }

        string abName;
        // A missing name takes the same fallback as an empty table, so a partial table still
        // resolves every scene.
        if (!m_sceneToABs.TryGetValue(sceneName, out abName))
        {
            return GetSceneABNameWithoutExt(sceneName);
        }

        return abName;
    }

    private static string GetSceneABNameWithoutExt(string sceneName)
    {
        if (string.IsNullOrEmpty(sceneName))
        {
            return string.Empty;
        }

        // 씬은 프리셋 + 스테이지 번호 + 난이도(_N또는_H)ex) lorencia_1_n
        int underscoreIndex = sceneName.IndexOf('_');
        // Without an underscore the whole lowercased name is used, so "town" gives "scene/town".
        if (underscoreIndex != -1) sceneName = sceneName.Substring(0, underscoreIndex);
        return "scene/" + sceneName.ToLower();
    }

    public static void Clear()
    {
        m_sceneToABs.Clear();
    }

	public static bool IsContainScene(string sceneName)
	{
		// Keys are stored lowercased and this method does no lowering, so callers must pass the
		// lowercase name.
		return m_sceneToABs.ContainsKey(sceneName);
	}
}
