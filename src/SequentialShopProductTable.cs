/*
 * Loads sequential shop product rows from CSV into a static dictionary keyed by table ID. Each row
 * holds a count, ten shop table IDs and a deleted flag. Lookup by ID returns the stored record, or
 * null after logging. Load does not clear, so Clear must run before a reload.
 */
using System.Collections.Generic;
using System.IO;

public static class SequentialShopProductTable
{
    /// <summary>
    /// Read-only row. The ten shop IDs are separate fields, so code that reads them by position has
    /// to name each one.
    /// </summary>
    public class SequentialShopProductInfo
    {
        public readonly int SequentialShopProductTableID;
        public readonly int Count;
        public readonly int ShopTableID_0;
        public readonly int ShopTableID_1;
        public readonly int ShopTableID_2;
        public readonly int ShopTableID_3;
        public readonly int ShopTableID_4;
        public readonly int ShopTableID_5;
        public readonly int ShopTableID_6;
        public readonly int ShopTableID_7;
        public readonly int ShopTableID_8;
        public readonly int ShopTableID_9;
        public readonly bool Deleted;

        public SequentialShopProductInfo(int id, int count, int shopID0, int shopID1, int shopID2, int shopID3, int shopID4, int shopID5, int shopID6, int shopID7, int shopID8, int shopID9, string deleted)
        {
            SequentialShopProductTableID = id;
            Count = count;

            ShopTableID_0 = shopID0;
            ShopTableID_1 = shopID1;
            ShopTableID_2 = shopID2;
            ShopTableID_3 = shopID3;
            ShopTableID_4 = shopID4;
            ShopTableID_5 = shopID5;
            ShopTableID_6 = shopID6;
            ShopTableID_7 = shopID7;
            ShopTableID_8 = shopID8;
            ShopTableID_9 = shopID9;

            // Only the exact string "N" means not deleted. "n", "Y", an empty string or null all
            // set Deleted to true.
            Deleted = (deleted == "N") ? false : true;
        }
    }

    private static readonly Dictionary<int, SequentialShopProductInfo> m_infos = new Dictionary<int, SequentialShopProductInfo>();

    private const string _SequentialShopProductTableID = "SequentialShopProductTableID";
    private const string _Count = "Count";
    private const string _ShopTableID_0 = "ShopTableID_0";
    private const string _ShopTableID_1 = "ShopTableID_1";
    private const string _ShopTableID_2 = "ShopTableID_2";
    private const string _ShopTableID_3 = "ShopTableID_3";
    private const string _ShopTableID_4 = "ShopTableID_4";
    private const string _ShopTableID_5 = "ShopTableID_5";
    private const string _ShopTableID_6 = "ShopTableID_6";
    private const string _ShopTableID_7 = "ShopTableID_7";
    private const string _ShopTableID_8 = "ShopTableID_8";
    private const string _ShopTableID_9 = "ShopTableID_9";
    private const string _Deleted = "Deleted";

    /// <summary>
    /// Builds a new array on each get, listing the columns in the same order as the constructor's
    /// parameters.
    /// </summary>
    public static string[] ColumnNames
    {
        get
        {
            return new string[] {
            _SequentialShopProductTableID,
            _Count,
            _ShopTableID_0,
            _ShopTableID_1,
            _ShopTableID_2,
            _ShopTableID_3,
            _ShopTableID_4,
            _ShopTableID_5,
            _ShopTableID_6,
            _ShopTableID_7,
            _ShopTableID_8,
            _ShopTableID_9,
            _Deleted
                                };
        }
    }

    public static void Load(Stream stream)
    {
        CSVData csvData = CSVLoader.Load(stream, ',');
        for (int i = 0; i < csvData.RowCount; ++i)
        {
            CSVRow row = csvData.GetRow(i);
            // The ID column is read twice, once for the key and once for the record, so the two
            // always match.
            int key = row.GetInt(_SequentialShopProductTableID);
            var craftInfo = new SequentialShopProductInfo(row.GetInt(_SequentialShopProductTableID),
                                                          row.GetInt(_Count),
                                                          row.GetInt(_ShopTableID_0),
                                                          row.GetInt(_ShopTableID_1),
                                                          row.GetInt(_ShopTableID_2),
                                                          row.GetInt(_ShopTableID_3),
                                                          row.GetInt(_ShopTableID_4),
                                                          row.GetInt(_ShopTableID_5),
                                                          row.GetInt(_ShopTableID_6),
                                                          row.GetInt(_ShopTableID_7),
                                                          row.GetInt(_ShopTableID_8),
                                                          row.GetInt(_ShopTableID_9),
                                                          row.GetString(_Deleted));

            // A repeated ID throws ArgumentException from Dictionary.Add and stops the load,
            // leaving the rows read so far in place.
            m_infos.Add(key, craftInfo);
        }
    }

    /// <summary>
    /// For an unknown ID, logs through Util.EditorDebugModeLog and returns null, which callers must
    /// check.
    /// </summary>
    public static SequentialShopProductInfo GetInfo(int id)
    {
        SequentialShopProductInfo sequentialShopProductInfo;
        if (m_infos.TryGetValue(id, out sequentialShopProductInfo) == false)
        {
            Util.EditorDebugModeLog("Can not Find SequentialShopProductInfo. SequentialShopProductTableID: " + id);
            return null;
        }

        return sequentialShopProductInfo;
    }

    public static void Clear()
    {
        // Needed before calling Load again.
        m_infos.Clear();
    }
}
