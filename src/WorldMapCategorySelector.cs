/*
 * Keeps a static registry of world map display data for four normal stage groups plus a None
 * entry, and tracks which entry is shown. Initialize must run first; it reads each group's start
 * and end category for three levels from the local formula table. CheckWorldMapType sorts category
 * numbers into groups. The clear records in Engine.Instance.MapClearInfos drive
 * SetWorldMapCategory and SetCanPlayHighestCategory, and both end in SetMapDisplayData. That
 * method changes the shared registry entry in place, so the entry it returns is the same object
 * that NowShowType and later lookups see.
 */
using UnityEngine;
using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class WorldMapCategorySelector
{
    /// <summary>
    /// Holds per-group category ranges as arrays of three, indexed by MapDifficulty value.
    /// MapInfoKey holds the category and level the group is currently showing.
    /// </summary>
    public class WorldMapData
    {
        public WorldMapDisplayType MapDisplayType;
        public int[] StartIndex = new int[] { -1, -1, -1 };
        public int[] EndIndex = new int[] { -1, -1, -1 };
        public int[] ClearIndex = new int[] { -1, -1, -1 };
        public int CategoryLevelLimit;
        public MapInfoKey MapInfoKey;
        public WorldMapData(WorldMapDisplayType mapDisplayType, int[] startIndex, int[] endIndex,
            int categoryLevelLimit, int nowShowingCategory, int nowShowingLevel = 0, int[] clearIndex = null)
        {
            MapDisplayType = mapDisplayType;
            StartIndex = startIndex;
            EndIndex = endIndex;
            CategoryLevelLimit = categoryLevelLimit;
            MapInfoKey = new MapInfoKey(nowShowingCategory, nowShowingLevel);
            // A null clearIndex keeps the field's default of -1 at each level.
            if (clearIndex != null)
            {
                ClearIndex = clearIndex;
            }
        }
    }
    /// <summary>
    /// Shared current selection, replaced by SetMapDisplayData and readable or settable through
    /// NowShowType.
    /// </summary>
    private static WorldMapData m_nowShowingType;
    private static Dictionary<WorldMapDisplayType, WorldMapData> m_mapDatas = new Dictionary<WorldMapDisplayType, WorldMapData>();
    private static bool m_isInitialized = false;

    private static string NormalStartIndexStr = "NormalStageCategoryStartIndex";
    private static string NormalEndIndexStr = "NormalStageCategoryEndIndex";
    private static string EasyLevelStr = "Easy";
    private static string NormalLevelStr = "Normal";
    private static string HardLevelStr = "Hard";
    private static string LevelLimitStr = "NormalStageLevelLimit";
    private static int GameLevelStep = 3;
    public static void Initialize()
    {
        // Clearing first lets Initialize run again without Add throwing on a duplicate key.
        m_mapDatas.Clear();
        m_isInitialized = true;
        for (int i = 1; i <= 4; ++i)
        {
            int[] newStartIndex = new int[GameLevelStep];
            int[] newEndIndex = new int[GameLevelStep];
            int[] newClearIndex = new int[GameLevelStep];

            // Enum names are built from the prefix, the group number and the level, for example
            // NormalStageCategoryStartIndex1Easy. Enum.Parse throws if any such name is missing
            // from LocalFormulaDataTitle.
            LocalFormulaDataTitle startIndexDataEnum_Easy = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), NormalStartIndexStr + i + EasyLevelStr);
            LocalFormulaDataTitle startIndexDataEnum_Normal = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), NormalStartIndexStr + i + NormalLevelStr);
            LocalFormulaDataTitle startIndexDataEnum_Hard = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), NormalStartIndexStr + i + HardLevelStr);
            LocalFormulaDataTitle endIndexDataEnum_Easy = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), NormalEndIndexStr + i + EasyLevelStr);
            LocalFormulaDataTitle endIndexDataEnum_Normal = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), NormalEndIndexStr + i + NormalLevelStr);
            LocalFormulaDataTitle endIndexDataEnum_Hard = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), NormalEndIndexStr + i + HardLevelStr);
            LocalFormulaDataTitle NormalCategoryLimitID = (LocalFormulaDataTitle)System.Enum.Parse(typeof(LocalFormulaDataTitle), LevelLimitStr + i);

            int categoryLimit = LocalFormulaTable.Get(NormalCategoryLimitID).Value;
            // Each level's clear index starts equal to its start index. It lives in a separate
            // array, so later clear updates leave the ranges unchanged.
            newStartIndex[(int)MapDifficulty.Easy] = newClearIndex[(int)MapDifficulty.Easy] = LocalFormulaTable.Get(startIndexDataEnum_Easy).Value;
            newStartIndex[(int)MapDifficulty.Normal] = newClearIndex[(int)MapDifficulty.Normal] = LocalFormulaTable.Get(startIndexDataEnum_Normal).Value;
            newStartIndex[(int)MapDifficulty.Hard] = newClearIndex[(int)MapDifficulty.Hard] = LocalFormulaTable.Get(startIndexDataEnum_Hard).Value;

            newEndIndex[(int)MapDifficulty.Easy] = LocalFormulaTable.Get(endIndexDataEnum_Easy).Value;
            newEndIndex[(int)MapDifficulty.Normal] = LocalFormulaTable.Get(endIndexDataEnum_Normal).Value;
            newEndIndex[(int)MapDifficulty.Hard] = LocalFormulaTable.Get(endIndexDataEnum_Hard).Value;
            // The group first shows its Easy start category with the default map level 0. The
            // constructor's default clear array is then replaced with the seeded one.
            WorldMapData newData = new WorldMapData((WorldMapDisplayType)System.Enum.Parse(typeof(WorldMapDisplayType), "NormalStage" + i), newStartIndex, newEndIndex, categoryLimit, newStartIndex[(int)MapDifficulty.Easy]);
            newData.ClearIndex = newClearIndex;
            m_mapDatas.Add(newData.MapDisplayType, newData);
        }
        // The None entry has no index arrays and a level limit of 0, so any range lookup on it
        // would dereference null arrays.
        WorldMapData None = new WorldMapData(WorldMapDisplayType.None, null, null, 0, 1);
        m_mapDatas.Add(WorldMapDisplayType.None, None);
        // Before any clear data is applied, the shown group defaults to NormalStage1.
        m_nowShowingType = GetMapDisplayData(WorldMapDisplayType.NormalStage1);
    }

    public static WorldMapData NowShowType
    {
        set { m_nowShowingType = value; }
        get { return m_nowShowingType; }
    }

    public static WorldMapData GetMapDisplayData(int nowIndex)
    {
        WorldMapDisplayType type = CheckWorldMapType(nowIndex);
        return GetMapDisplayData(type);
    }

    public static WorldMapData SetMapDisplayData(WorldMapDisplayType type, int currentMapCategory, int currentLevel, bool isClearType = false)
    {
        m_nowShowingType = GetMapDisplayData(type);
        // A level above the group's limit leaves the entry unchanged, apart from making it the
        // current one.
        if (m_nowShowingType.CategoryLevelLimit >= currentLevel)
        {
            // Clamps the category into the level's range. With Start 1 and End 10, a category of
            // -1 becomes 1 and 12 becomes 10.
            if (currentMapCategory < m_nowShowingType.StartIndex[currentLevel])
            {
                currentMapCategory = m_nowShowingType.StartIndex[currentLevel];
            }

            if (currentMapCategory > m_nowShowingType.EndIndex[currentLevel])
            {
                currentMapCategory = m_nowShowingType.EndIndex[currentLevel];
            }
            // The shown category comes from the clear records, not from the clamped value, which
            // only feeds ClearIndex below.
            LevelChangeCategorySet(currentLevel);
            m_nowShowingType.MapInfoKey.MapLevel = currentLevel;
            // With isClearType, ClearIndex only ever moves up. A stored 5 and a clamped 10 give
            // 10, while a clamped 3 keeps 5.
            if (m_nowShowingType.ClearIndex[currentLevel] < currentMapCategory && isClearType)
            {
                m_nowShowingType.ClearIndex[currentLevel] = currentMapCategory;
            }
        }
        return m_nowShowingType;
    }
    private static void LevelChangeCategorySet(int currentLevel)
    {
        MapClearInfo[] ClearInfos = Engine.Instance.MapClearInfos;
        if (ClearInfos == null)
        {
            m_nowShowingType.MapInfoKey.Category = m_nowShowingType.StartIndex[currentLevel];
            return;
        }
        // Finds the highest cleared category in this group at this level. A result of 0 also means
        // nothing was cleared, and the start category is then used.
        int LargestCategory = 0;
        for (int i = 0; i < ClearInfos.Length; ++i)
        {
            MapTable.MapInfo newMapInfo = MapTable.Get(ClearInfos[i].MapID);
            if (m_nowShowingType.MapDisplayType == newMapInfo.GetMapDisplayType)
            {
                if (newMapInfo.Key.MapLevel == currentLevel)
                {
                    if (LargestCategory < newMapInfo.Key.Category)
                    {
                        LargestCategory = newMapInfo.Key.Category;
                    }
                }
            }
        }
        // 미클리어시 를 위해
        if (LargestCategory == 0)
        {
            m_nowShowingType.MapInfoKey.Category = m_nowShowingType.StartIndex[currentLevel];
        }
        else
        {
            m_nowShowingType.MapInfoKey.Category = LargestCategory;
        }
    }

    public static WorldMapData GetMapDisplayData(WorldMapDisplayType type)
    {
        return m_mapDatas[type];
    }

    private static WorldMapDisplayType CheckWorldMapType(int index)
    {
        // Before Initialize the dictionary is empty, so every index is treated as NormalStage1.
        if (!m_isInitialized)
        {
            return WorldMapDisplayType.NormalStage1;
        }
        WorldMapData normalStage1 = m_mapDatas[WorldMapDisplayType.NormalStage1];
        WorldMapData normalStage2 = m_mapDatas[WorldMapDisplayType.NormalStage2];
        WorldMapData normalStage3 = m_mapDatas[WorldMapDisplayType.NormalStage3];
        WorldMapData normalStage4 = m_mapDatas[WorldMapDisplayType.NormalStage4];

        // Ranges are tested group by group, and within each group in Easy, Normal, Hard order, so
        // the first match wins if ranges overlap. An index of -1 maps to None.
        if (index == -1)
            return WorldMapDisplayType.None;
        #region Normal
        // NormalStage1
        else if (index >= normalStage1.StartIndex[((int)MapDifficulty.Easy)] && index <= normalStage1.EndIndex[((int)MapDifficulty.Easy)])
            return WorldMapDisplayType.NormalStage1;
        else if (index >= normalStage1.StartIndex[((int)MapDifficulty.Normal)] && index <= normalStage1.EndIndex[((int)MapDifficulty.Normal)])
            return WorldMapDisplayType.NormalStage1;
        else if (index >= normalStage1.StartIndex[((int)MapDifficulty.Hard)] && index <= normalStage1.EndIndex[((int)MapDifficulty.Hard)])
            return WorldMapDisplayType.NormalStage1;
        // NormalStage2
        else if (index >= normalStage2.StartIndex[((int)MapDifficulty.Easy)] && index <= normalStage2.EndIndex[((int)MapDifficulty.Easy)])
            return WorldMapDisplayType.NormalStage2;
        else if (index >= normalStage2.StartIndex[((int)MapDifficulty.Normal)] && index <= normalStage2.EndIndex[((int)MapDifficulty.Normal)])
            return WorldMapDisplayType.NormalStage2;
        else if (index >= normalStage2.StartIndex[((int)MapDifficulty.Hard)] && index <= normalStage2.EndIndex[((int)MapDifficulty.Hard)])
            return WorldMapDisplayType.NormalStage2;
        // NormalStage3
        else if (index >= normalStage3.StartIndex[((int)MapDifficulty.Easy)] && index <= normalStage3.EndIndex[((int)MapDifficulty.Easy)])
            return WorldMapDisplayType.NormalStage3;
        else if (index >= normalStage3.StartIndex[((int)MapDifficulty.Normal)] && index <= normalStage3.EndIndex[((int)MapDifficulty.Normal)])
            return WorldMapDisplayType.NormalStage3;
        else if (index >= normalStage3.StartIndex[((int)MapDifficulty.Hard)] && index <= normalStage3.EndIndex[((int)MapDifficulty.Hard)])
            return WorldMapDisplayType.NormalStage3;
        // NormalStage4
        else if (index >= normalStage4.StartIndex[((int)MapDifficulty.Easy)] && index <= normalStage4.EndIndex[((int)MapDifficulty.Easy)])
            return WorldMapDisplayType.NormalStage4;
        else if (index >= normalStage4.StartIndex[((int)MapDifficulty.Normal)] && index <= normalStage4.EndIndex[((int)MapDifficulty.Normal)])
            return WorldMapDisplayType.NormalStage4;
        else if (index >= normalStage4.StartIndex[((int)MapDifficulty.Hard)] && index <= normalStage4.EndIndex[((int)MapDifficulty.Hard)])
            return WorldMapDisplayType.NormalStage4;
        #endregion

        // 노말 침공전
        #region Invade
        else if (index > 2000 && index < 3000)
        {
            // Categories 2001 to 2999 belong to no group and map to None. Any other unmatched
            // value falls back to NormalStage1.
            return WorldMapDisplayType.None;
        }
        #endregion
        else
        {
            return WorldMapDisplayType.NormalStage1;
        }
    }

    public static int CategoryToDisplayInt(int category)
    {
        // For a category classified into a group, values above 3000 lose 3000. For example 3005
        // shows as 5 when no group range claims it, because it then falls back to NormalStage1. A
        // value of 2500 maps to None and stays 2500, as does -1.
        WorldMapDisplayType nowWorldType = CheckWorldMapType(category);
        int Subtract = 0;
        // 단계별 Mission1, 2, 3, Tutorial1 제외.
        if (nowWorldType != WorldMapDisplayType.None && nowWorldType != WorldMapDisplayType.COUNT)
        {
            if (category > 3000)
            {
                Subtract = 3000;
            }
            else
            {
                Subtract = 0;
            }
        }
        return category - Subtract;
    }

    public static void SetWorldMapCategory(WorldMapDisplayType type)
    {
        // One best category per level, left at -1 where nothing in this group is cleared at that
        // level.
        int[] MaxCategorys = new int[] { -1, -1, -1 };
        WorldMapData FindType = GetMapDisplayData(type);

        for (int i = 0; i < Engine.Instance.MapClearInfos.Length; ++i)
        {
            MapTable.MapInfo mapInfo = MapTable.Get(Engine.Instance.MapClearInfos[i].MapID);
            if (mapInfo == null)
            {
                continue;
            }

            // Mission, Tutorial, Event는 랭킹정보를 직접 들고 올 수가 없으므로 무시하고 제일 큰 카테고리를 불러올수 있도록
            if (mapInfo.GetMapDisplayType == WorldMapDisplayType.None)
            {
                continue;
            }
            if (mapInfo.GetMapDisplayType == type)
            {
                int category = mapInfo.Category;
                int level = mapInfo.Key.MapLevel;
                // Moves to the category the clear unlocks; if that map is missing, the error is
                // logged and the cleared category is kept.
                if (mapInfo.NextUnLockMapIds[0] != MapID.Invalid)
                {
                    MapTable.MapInfo nextMapInfo = MapTable.Get(mapInfo.NextUnLockMapIds[0]);
                    if (nextMapInfo == null)
                    {
                        Debug.LogError(string.Format("MapID : {0}, NextUnLockMapIds : {1}", mapInfo.ID, mapInfo.NextUnLockMapIds[0]));
                    }
                    else
                    {
                        category = nextMapInfo.Category;
                    }
                }
                // Keeps the highest category per level, capped at that level's end index. With End
                // 10, an unlocked category 12 records 10.
                if (category > MaxCategorys[level])
                {
                    int maxIndex = category > FindType.EndIndex[level] ? FindType.EndIndex[level] : category;
                    MaxCategorys[level] = maxIndex;
                }
            }
        }
        // Only the level the group is currently showing is applied. A -1 there is clamped up to
        // that level's start by SetMapDisplayData.
        int mapInfoKeyLevel = FindType.MapInfoKey.MapLevel;
        WorldMapData worldMapData = SetMapDisplayData(type, MaxCategorys[mapInfoKeyLevel], mapInfoKeyLevel, true);
        // ClearIndex is then replaced by the per-level maxima array, so levels without clears read
        // -1.
        worldMapData.ClearIndex = MaxCategorys;
    }
    public static void SetCanPlayHighestCategory()
    {
        // A -1 in both parts means nothing has been found yet. Records are ranked first by level,
        // then by category.
        MapInfoKey highestkey = new MapInfoKey(-1, -1);
        WorldMapDisplayType worldType = WorldMapDisplayType.NormalStage1;
        if (Engine.Instance.MapClearInfos.Length > 0)
        {
            for (int i = 0; i < Engine.Instance.MapClearInfos.Length; ++i)
            {
                MapTable.MapInfo mapInfo = MapTable.Get(Engine.Instance.MapClearInfos[i].MapID);
                // For example, clears at level 0 category 7 and level 1 category 3 give level 1
                // category 3, because a higher MapLevel beats any category.
                if (highestkey.MapLevel < mapInfo.Key.MapLevel)
                {
                    highestkey = mapInfo.Key;
                }
                else if (highestkey.MapLevel == mapInfo.Key.MapLevel)
                {
                    if (highestkey.Category < mapInfo.Category)
                    {
                        highestkey = mapInfo.Key;
                    }
                }
            }

            worldType = CheckWorldMapType(highestkey.Category);
        }
        // With no clear records, the starting point is category 1 at Easy in NormalStage1.
        if (highestkey.Category == -1 || highestkey.MapLevel == -1)
        {
            worldType = WorldMapDisplayType.NormalStage1;
            highestkey.Category = 1;
            highestkey.MapLevel = (int)MapDifficulty.Easy;
        }
        // A highest category that classifies as None, such as one from 2001 to 2999, is not
        // applied, because the None entry has no index arrays.
        if (worldType != WorldMapDisplayType.None)
        {
            SetMapDisplayData(worldType, highestkey.Category, highestkey.MapLevel, true);
        }
    }
}
