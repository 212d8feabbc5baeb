/*
 * Reads comma-separated rows into a shared static dictionary of AccumulatedExtinctInfo keyed by
 * AccumulatedNum, which stays filled until Clear is called.
 */
using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;
using UnityEngine;

public class AccumulatedExtinctTable : MonoBehaviour
{
    const string _AccumulatedNum = "AccumulatedNum";
    const string _PurchaseType = "PurchaseType";
    const string _Value = "Value";

    public static string[] ColumnNames
    {
        get { return new[] { _AccumulatedNum, _PurchaseType, _Value }; }
    }

    public static void Load(System.IO.Stream stream)
    {
        // Load does not empty the table first, so call Clear before loading again; a repeated
        // AccumulatedNum makes Dictionary.Add throw.
        var jewelPackage = CSVLoader.Load(stream, ',');

        for (int i = 0; i < jewelPackage.RowCount; i++)
        {
            var row = jewelPackage.GetRow(i);

            var info = new AccumulatedExtinctInfo(row.GetInt(_AccumulatedNum),
                                                row.GetEnum<ProductType>(_PurchaseType),
                                                row.GetInt(_Value));
            m_elements.Add(info.AccumulatedNum, info);
        }
    }

    public static AccumulatedExtinctInfo GetInfo(int index)
    {
        return m_elements.ContainsKey(index) ? m_elements[index] : null;
    }

    /// <summary>
    /// Looks up the key equal to the entry count, so with keys 1 to 5 it returns entry 5; if the
    /// keys do not run from 1 without gaps, the indexer throws KeyNotFoundException.
    /// </summary>
    public static AccumulatedExtinctInfo GetLastInfo()
    {
        return m_elements[m_elements.Count];
    }

    readonly static Dictionary<int, AccumulatedExtinctInfo> m_elements = new Dictionary<int, AccumulatedExtinctInfo>();

    public static void Clear()
    {
        m_elements.Clear();
    }
}
