/*
 * Loads help question text rows from a comma-separated stream and groups them by HelpType in one
 * static dictionary, with each list kept in CSV row order. Lookups filter one type's list by
 * SubHelpType and TextType to get tab names, sub-tab names, and a title plus a newline-joined
 * description for one sub-type. Load appends without clearing, so Clear must run before a reload
 * or rows are repeated. Each lookup that indexes the dictionary directly throws
 * KeyNotFoundException when no row of that HelpType was loaded.
 */
using System.Collections.Generic;
using System.IO;
using Assets.Script.Engine;

public class QuestionTable
{
    /// <summary>
    /// Shared by all static methods. A key exists only after a row of that type is added, so a
    /// present key always has a non-empty list.
    /// </summary>
    private static readonly Dictionary<HelpType, List<QuestionInfo>> m_elements = new Dictionary < HelpType, List<QuestionInfo>>();
    private const string _ID = "ID";
    private const string _Desc = "Name_Text";
    private const string _HelpType = "Use_Type";
    private const string _SubHelpType = "Use_SubType";
    private const string _TextType = "Type";

    /// <summary>
    /// Builds a new array on each get, so callers may change it without touching the table.
    /// </summary>
    public static string[] ColumnNames { get { return new string[] { _ID, _Desc, _HelpType, _SubHelpType, _TextType }; } }

    public static void Load(Stream stream)
    {
        CSVData csvData = CSVLoader.Load(stream, ',');
        for (int rowIdx = 0; rowIdx < csvData.RowCount; ++rowIdx)
        {
            CSVRow csvRow = csvData.GetRow(rowIdx);
            var helpType = csvRow.GetEnum<HelpType>(_HelpType);
            var subType = csvRow.GetEnum<SubHelpType>(_SubHelpType);
            TextType textType = csvRow.GetEnum<TextType>(_TextType);
            var info = new QuestionInfo(csvRow.GetInt(_ID),
                                        csvRow.GetString(_Desc),
                                        helpType,
                                        subType,
                                        textType);
            // Rows are grouped only by HelpType here. Sub-type and text type stay on the
            // QuestionInfo and are filtered at lookup time.
            AddList(helpType, info);
        }
    }

    /// <summary>
    /// Creates the list on a type's first row and appends to it afterwards, which keeps each type's
    /// rows in file order.
    /// </summary>
    static void AddList(HelpType type, QuestionInfo info)
    {
        List<QuestionInfo> list;
        bool isSuccess = m_elements.TryGetValue(type, out list);

        if(isSuccess == false)
        {
            list = new List<QuestionInfo>();
            list.Add(info);
            m_elements.Add(type, list);

        }
        else
        {
            list.Add(info);
        }

    }

    static QuestionInfo[] GetQuestionInfos(HelpType type)
    {
        return m_elements[type].ToArray();
    }

    public static void GetQuestionInfoToStrings(HelpType type, out string title, out string desc)
    {
      
        string titleString = string.Empty;
        string descString = string.Empty;

        title = titleString;
        desc = descString;
    }

    public static void GetQuestionInfo(HelpType type, SubHelpType subType, out string title, out string desc)
    {
        List<QuestionInfo> infos = GetSubQuestionInfo(type, subType);
        string titleString = string.Empty;
        string descString = string.Empty;
        // Scans the sub-type's rows in file order. A later Title row replaces an earlier one, and
        // Desc rows are joined with a newline, so Desc rows "A" then "B" give "A", a line break,
        // then "B". Other text types are ignored, and both outputs stay empty when nothing
        // matches.
        foreach (var item in infos)
        {
            if(item.TextType == TextType.Title)
            {
                titleString = item.Desc;
            }
            else if(item.TextType == TextType.Desc)
            {
                if (descString == string.Empty)
                {
                    descString += item.Desc;
                }
                else
                {
                    descString = descString + "\n" + item.Desc;
                }
            }
        }


        title = titleString;
        desc = descString;
    }

    public static string GetTabNameString(HelpType type)
    {
        // 해당 타입의 모든 정보를 가지고 있다.

        List<QuestionInfo> infos = m_elements[type];
        string str = string.Empty;

        // If several TabName rows exist for the type, the last one in file order wins. With none,
        // the result is an empty string.
        foreach (var item in infos)
        {
            if(item.TextType == TextType.TabName)
            {
                str = item.Desc;
            }
        }


        return str;

    }

    public static string GetSubTabNameString(HelpType type, SubHelpType subType)
    {
        List<QuestionInfo> infos = m_elements[type];
        string str = string.Empty;
        foreach (var item in infos)
        {
            if(item.TextType == TextType.SubTabName && item.subType == subType)
            {
                str = item.Desc;
            }
        }
        return str;
    }

    /// <summary>
    /// Returns a new list, so callers cannot alter the stored rows through it.
    /// </summary>
    static List<QuestionInfo> GetSubQuestionInfo(HelpType type, SubHelpType subType)
    {
        List<QuestionInfo> infos = m_elements[type];
        List<QuestionInfo> returnInfos = new List<QuestionInfo>();

        for (int i = 0; i < infos.Count; i++)
        {
            if (infos[i].subType == subType)
            {
                returnInfos.Add(infos[i]);
            }
        }


        return returnInfos;

    }

    public static HelpType[] GetTotalHelpType()
    {
        List<HelpType> helpList = new List<HelpType>();

        foreach (var item in m_elements)
        {
            helpList.Add(item.Key);
        }




        return helpList.ToArray();
    }

    public static SubHelpType[] GetSubHelpTypes(HelpType type)
    {
        List<SubHelpType> SubTypes = new List<SubHelpType>();
        List<QuestionInfo> info = m_elements[type];
        // Adds one entry per SubTabName row in file order. A sub-type with two such rows appears
        // twice, and a sub-type with only Title or Desc rows is not listed.
        foreach (var item in info)
        {
            if(item.TextType == TextType.SubTabName)
            {
                SubTypes.Add(item.subType);
            }
        }



        return SubTypes.ToArray();
    }

    public static void Clear()
    {
        // Needed before calling Load again, because Load only appends.
        m_elements.Clear();
    }
}
