//! @file SelectedItemTable.cs
//! @brief 선택형 아이템 정보 테이블
//! SelectedItemTable.csv

using System.Collections.Generic;
using System.Text;
using System.IO;

///////////////////////////////////////////////////////////////////////////////

//! @class SelectedItemInfo
//! @brief 선택형 아이템 정보 구조체
//! CSV 헤더와 같은 필드
public class SelectedItemInfo
{
    /// <summary>
    /// Key in SelectedItemTable, read from the SelectedItemID column.
    /// </summary>
    public int m_itemID;

    public string m_desc;

    /// <summary>
    /// Five package IDs, one per slot column of the CSV, stored as read.
    /// </summary>
    public int m_weaponPackageID;
    public int m_helmetPackageID;
    public int m_armorPackageID;
    public int m_glovePackageID;
    public int m_bootsPackageID;

    /// <summary>
    /// Five rate columns read as raw ints. Nothing here checks their range or that they add up to
    /// any total.
    /// </summary>
    public int m_ultraHighValueRate;
    public int m_superHighValueRate;
    public int m_highValueRate;
    public int m_mediumValueRate;
    public int m_lowValueRate;

    /// <summary>
    /// Kept as the string read from Icon_ID and not parsed.
    /// </summary>
    public string m_iconID;

    //! @fn SelectedItemInfo
    //! @brief 생성자
    public SelectedItemInfo(int itemID,
                            string desc,
                            int weaponPackageID,
                            int helmetPackageID,
                            int armorPackageID,
                            int glovePackageID,
                            int bootsPackageID,
                            int ultraHighValueRate,
                            int superHighValueRate,
                            int highValueRate,
                            int mediumValueRate,
                            int lowValueRate,
                            string iconID)
    {
        // Argument order must match the column order used in Load. The package IDs and rates are
        // all ints, so swapping two of them still compiles.
        m_itemID = itemID;
        m_desc = desc;

        m_weaponPackageID = weaponPackageID;
        m_helmetPackageID = helmetPackageID;
        m_armorPackageID = armorPackageID;
        m_glovePackageID = glovePackageID;
        m_bootsPackageID = bootsPackageID;

        m_ultraHighValueRate = ultraHighValueRate;
        m_superHighValueRate = superHighValueRate;
        m_highValueRate = highValueRate;
        m_mediumValueRate = mediumValueRate;
        m_lowValueRate = lowValueRate;

        m_iconID = iconID;
    }

    /// <summary>
    /// Leaves every int at 0 and both strings null. Load does not use this constructor.
    /// </summary>
    public SelectedItemInfo()
    {
    }
}

//////////////////////////////////////////////////////////////////////////

//! @class SelectedItemTable
//! @brief 선택형 아이템 정보 테이블
public class SelectedItemTable
{
    private const string _SelectedItemID = "SelectedItemID";
    private const string _Desc = "Desc";
    private const string _WeaponPackageID = "WeaponPackageID";
    private const string _HelmetPackageID = "HelmetPackageID";
    private const string _ArmorPackageID = "ArmorPackageID";
    private const string _GlovePackageID = "GlovePackageID";
    private const string _BootsPackageID = "BootsPackageID";
    private const string _UltraHigh_Value_Rate = "UltraHigh_Value_Rate";
    private const string _SuperHigh_Value_Rate = "SuperHigh_Value_Rate";
    private const string _High_Value_Rate = "High_Value_Rate";
    private const string _Medium_Value_Rate = "Medium_Value_Rate";
    private const string _Low_Value_Rate = "Low_Value_Rate";
    private const string _Icon_ID = "Icon_ID";

    /// <summary>
    /// Keyed by SelectedItemID and shared by all static methods until Clear.
    /// </summary>
    private static readonly Dictionary<int, SelectedItemInfo> m_elements = new Dictionary<int, SelectedItemInfo>();

    //! @fn void Load(Stream stream)
    //! @brief 선택형 아이템 정보 테이블 Steam 불러오기
    public static void Load(Stream stream)
    {
        // Load does not clear first. A second load without Clear, or a repeated SelectedItemID in
        // one file, makes Dictionary.Add throw ArgumentException and stops the load partway, while
        // rows added before the duplicate stay in the table.
        CSVData csvData = CSVLoader.Load(stream, ',');
        for (int rowIdx = 0; rowIdx < csvData.RowCount; ++rowIdx)
        {
            CSVRow csvRow = csvData.GetRow(rowIdx);
            var itemID = csvRow.GetInt(_SelectedItemID);
            var info = new SelectedItemInfo(itemID,
                                            csvRow.GetString(_Desc),
                                            csvRow.GetInt(_WeaponPackageID),
                                            csvRow.GetInt(_HelmetPackageID),
                                            csvRow.GetInt(_ArmorPackageID),
                                            csvRow.GetInt(_GlovePackageID),
                                            csvRow.GetInt(_BootsPackageID),
                                            csvRow.GetInt(_UltraHigh_Value_Rate),
                                            csvRow.GetInt(_SuperHigh_Value_Rate),
                                            csvRow.GetInt(_High_Value_Rate),
                                            csvRow.GetInt(_Medium_Value_Rate),
                                            csvRow.GetInt(_Low_Value_Rate),
                                            csvRow.GetString(_Icon_ID));
            m_elements.Add(itemID, info);
        }
    }

    //! @fn SelectedItemInfo Get(int itemIndex)
    //! @brief 선택형 아이템 Index로 선택형 아이템 정보 가져오기
    public static SelectedItemInfo Get(int itemIndex)
    {
        // Returns the stored instance rather than a copy, and its fields are public and writable,
        // so changes persist for later callers. An unknown index returns null.
        if (m_elements.ContainsKey(itemIndex))
        {
            return m_elements[itemIndex];
        }
        return null;
    }

    //! @fn void Clear()
    //! @brief 비우기
    public static void Clear()
    {
        // Must run before Load is called again, since Load adds with Dictionary.Add.
        m_elements.Clear();
    }
}
