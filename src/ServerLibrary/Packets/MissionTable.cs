/*
 * Holds mission-related game tables in static collections: each Load method parses a
 * comma-separated stream through CSVLoader, turns rows into info objects and appends them, and the
 * Get methods and list properties search or copy those collections. The story-mode condition table
 * must be loaded first, because LoadQuestBook and LoadStoryMode look up each row's Condition_Type
 * in it and drop rows that don't match. Growth-package rows depend on the rows loaded before them
 * to find their main mission, and they also lower the shop's required-level values. Loading a
 * table twice without Clear duplicates its entries, or throws for royal ranks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Script.Engine;
using UnityEngine;

namespace ServerLibrary.Packets
{
    public static class MissionTable
    {
        #region Column Name Constant

        /// <summary>
        /// Column headers read from the CSV rows; several loaders share one constant, so changing a
        /// header's text here changes every table that reads it.
        /// </summary>
        private const string _Name = "Name";
        private const string _TableID = "Mission_Diary_ID";
        private const string _IconURL = "IconURL";
        private const string _OptionID = "OptionID";
        private const string _Desc = "Desc";
        private const string _Rank = "Rank";
		private const string _NextRankExp = "NextRankExp";
		private const string _Support = "Support";
        private const string _SkillName1 = "Skill1_Name";
        private const string _SkillURL1 = "Skill1_IconURL";
        private const string _SkillDesc1 = "Skill1_Desc";
        private const string _SkillName2 = "Skill2_Name";
        private const string _SkillURL2 = "Skill2_IconURL";
        private const string _SkillDesc2 = "Skill2_Desc";
        private const string _ID = "ID";
        private const string _MapCategory = "Map_Category";
        private const string _Sub_Type = "Sub_Type";
        private const string _Mission_Name = "Mission_Name";
        private const string _Mission_Desc = "Mission_Desc";
        private const string _Repeat_Count = "Repeat_Count";
        private const string _Reward_Type = "Reward_Type";
        private const string _Reward = "Reward";
        private const string _Require_Region_ID = "Require_Region_ID";
        private const string _Next_Mission_ID = "Next_Mission_ID";
        private const string _Infinite_Repeat = "Infinite_Repeat";
        private const string _Group_ID = "Group_ID";
        private const string _RewardRoyalRankEXP = "RewardRoyalRankExp";
        private const string _UI_Move = "UI_Move"; 
        /// <summary>
        /// These two hold the same header text as _Condition and _Condition_Type below, so both
        /// pairs read the same columns.
        /// </summary>
        private const string _TimeLimitCondition = "Condition";
        private const string _TimeLimitCondition_Type = "Condition_Type";
        private const string _Npc_Name = "Npc_Name";
        private const string _Category_Type = "Category_Type";
        private const string _Deleted = "Deleted";
        private const string _Next_Group_ID = "Next_Group_ID";
        private const string _Npc = "Npc";
        private const string _Npc_Text = "Npc_Text";
        private const string _NpcSubText = "Npc_Sub_Text";
        private const string _Group_Name = "Group_Name";
        private const string _Reward_Text = "Reward_Text";
        private const string _Condition_Type = "Condition_Type";
        private const string _Condition = "Condition";
        /// <summary>
        /// Headers of the story-mode condition table: Type becomes the dictionary key and Value the
        /// number stored with it.
        /// </summary>
        private const string _StroyModeConditionKey = "Type";
        private const string _StroyModeConditionValue = "Value";
        private const string _MapID = "MapID";
        private const string _S_Level = "S_Level";
        private const string _Image_Normal = "Image_Normal";
        private const string _Image_Equip = "Image_Equip";
        private const string _Image_Unseal = "Image_Unseal";
        private const string _SocketCount = "SocketCount";
        private const string _SocketType = "SocketType";
        private const string _UnsealUniqueID = "UnsealUniqueID";
        private const string _Dec = "Dec";

        #endregion

        #region Mission Table

        /// <summary>
        /// Each element is one batch of consecutive diary rows sharing a Group_ID, in file order;
        /// lookups scan the batches and then the rows in that order.
        /// </summary>
        private static List<MissionDiaryInfo[]> m_diaryMission = new List<MissionDiaryInfo[]>();
        private static readonly List<MissionTimeLimitInfo> m_timeLimitMissionInfos = new List<MissionTimeLimitInfo>();
        private static readonly List<MissionQuestBookInfo> m_questBookMissionInfos = new List<MissionQuestBookInfo>();
        private static List<TitleInfo> m_titleList = new List<TitleInfo>();
		private static Dictionary<int, RoyalRankInfo> m_royalRankList = new Dictionary<int, RoyalRankInfo>();
        private static readonly List<MissionStoryModeInfo> m_storyModeMissionInfos = new List<MissionStoryModeInfo>();
        private static readonly List<HiddenMissionInfo> m_hidddenMissionInfos = new List<HiddenMissionInfo>();
        private static readonly List<MissionExplorationInfo> m_explorationInfos = new List<MissionExplorationInfo>();
        private static Dictionary<GrowthPackageType, List<MissionGrowthPackageInfo>> m_growthPackageMissionInfos = new Dictionary<GrowthPackageType, List<MissionGrowthPackageInfo>>();
        private static readonly List<SealedBookTableInfo> m_sealedBookTableInfos = new List<SealedBookTableInfo>();

        /// <summary>
        /// Largest Map_Category read by LoadQuestBook; it stays -1 until a quest row is read.
        /// </summary>
        private static int m_questCategoryCount = -1;

        /// <summary>
        /// Each of these properties builds a new array on every call; changing the array doesn't
        /// touch the cache, but its elements are the cached info objects themselves.
        /// </summary>
        public static MissionQuestBookInfo[] QuestList { get { return m_questBookMissionInfos.ToArray(); } }
        public static MissionTimeLimitInfo[] TimeLimitList { get { return m_timeLimitMissionInfos.ToArray(); } }
        public static MissionStoryModeInfo[] StoryModeList { get { return m_storyModeMissionInfos.ToArray(); } }
        public static HiddenMissionInfo[] HiddenList { get { return m_hidddenMissionInfos.ToArray(); } }
        public static MissionExplorationInfo[] ExplorationList { get { return m_explorationInfos.ToArray(); } }
        public static SealedBookTableInfo[] SealBookList { get { return m_sealedBookTableInfos.ToArray(); } }

        #endregion

        #region Sealed Book

        /// <summary>
        /// Each column-name property builds a new array per call, so changing one returned array
        /// doesn't affect later calls.
        /// </summary>
        public static string[] SealedBookColumnNames
        {
            get { return new [] { _ID, _Name, _Image_Normal, _Image_Equip, _Image_Unseal, _Condition_Type, _Condition, _Repeat_Count, _Mission_Desc, _SocketCount, _SocketType, _UnsealUniqueID, _Dec }; }
        }

        /// <summary>
        /// Skips rows whose SocketCount is zero or negative, so those sealed books are never stored
        /// and GetSealedBookTableInfo can't find them. For kept rows, the socket types always come
        /// from five columns, SocketType1 to SocketType5, whatever the count: a row with
        /// SocketCount 2 still fills all five array slots. Rows are appended in file order.
        /// </summary>
        public static void LoadSealedBookTable(MemoryStream stream)
        {
            var cvsData = CSVLoader.Load(stream, ',');

            foreach (CSVRow row in cvsData)
            {
                int socketCount = row.GetInt(_SocketCount);
                if (socketCount <= 0)
                    continue;

                int[] socketTypeArray = new int[5];

                // The header is built from the prefix and the index, so i = 3 reads column
                // SocketType3 into slot 2.
                for (int i = 1; i <= 5; ++i)
                {
                    string stype = _SocketType + i;
                    int type = row.GetInt(stype);
                    socketTypeArray[i - 1] = type;
                }

                var sealBook = new SealedBookTableInfo(row.SafeGetInt(_ID, 0),                                                                      
                                                       row.GetString(_Name),
                                                       row.GetString(_Image_Normal),
                                                       row.GetString(_Image_Equip),
                                                       row.GetString(_Image_Unseal),
                                                       row.GetString(_Condition_Type),
                                                       row.GetString(_Condition),
                                                       row.GetInt(_Repeat_Count),
                                                       row.GetString(_Mission_Desc),
                                                       socketCount,
                                                       socketTypeArray,
                                                       row.GetInt(_UnsealUniqueID),
                                                       row.GetString(_Dec));

                m_sealedBookTableInfos.Add(sealBook);
            }
        }


        #endregion

        #region Exploration

        public static string[] ExploratinColumnNames
        {
            get { return new[] { _ID, _MapID, _S_Level, _Sub_Type,_Category_Type,_Mission_Name, _Mission_Desc,  _Condition_Type, _Condition, _Repeat_Count, _Reward_Type, _Reward, _IconURL};}
        }

        /// <summary>
        /// Parses three enum columns per row. If Enum.Parse rejects any of them, the catch drops
        /// the whole row without a message and the load goes on. Enum.Parse is case-sensitive here
        /// and also accepts numeric text.
        /// </summary>
        public static void LoadExploration(MemoryStream stream) 
        {
            var cvsData = CSVLoader.Load(stream, ',');

            foreach (CSVRow row in cvsData)
            {
                Exploration_CategoryType categoryType;
                RewardType rewardType;
                Exploration_SubType subType;

                try
                {
                    categoryType = (Exploration_CategoryType)Enum.Parse(typeof(Exploration_CategoryType), row.GetString(_Category_Type));
                    rewardType = (RewardType)Enum.Parse(typeof(RewardType), row.GetString(_Reward_Type));
                    subType = (Exploration_SubType)Enum.Parse(typeof(Exploration_SubType), row.GetString(_Sub_Type));
                }
                catch
                {
                    continue;
                }

                var info = new MissionExplorationInfo(row.SafeGetInt(_ID, 0),
                                                                    row.GetInt(_MapID),
                                                                    row.GetInt(_S_Level),
                                                                    subType,
                                                                    categoryType,
                                                                    row.GetString(_Mission_Name),
                                                                    row.GetString(_Mission_Desc),
                                                                    row.GetString(_Condition_Type),
                                                                    row.GetString(_Condition),
                                                                    row.GetInt(_Repeat_Count),
                                                                    rewardType,
                                                                    row.GetInt(_Reward),
                                                                    row.GetString(_IconURL));

                m_explorationInfos.Add(info);
            }
        }

        /// <summary>
        /// Compares each entry's MapID number with the RawValue of the given ID and returns a new
        /// list of every match, which is empty when nothing matches.
        /// </summary>
        public static List<MissionExplorationInfo> GetAllExplorationInfo(MapID missionId)
        { 
            return m_explorationInfos.FindAll(x => x.MapID == missionId.RawValue);
        }
        #endregion

        #region GrowthPackage
        public static string[] GrowthPackageColumnNames
        {
            get { return new[] { _ID, _Sub_Type, _Category_Type, _Mission_Name, _Condition_Type, _Condition, _Reward, _Next_Mission_ID}; }
        }

        /// <summary>
        /// Reads rows by index and skips those marked Y or y in Deleted. For each kept row, the
        /// main mission ID comes from walking back through entries already stored for the same
        /// package type. A mission therefore has to come after the one that points to it through
        /// Next_Mission_ID; if it comes first, it becomes its own main mission.
        /// </summary>
        public static void LoadGrowthPackageTable(Stream stream) 
        {
            var cvsData = CSVLoader.Load(stream, ',');

            for (int i = 0; i < cvsData.RowCount; ++i)
            {
                var row = cvsData.GetRow(i);

                string deleted = row.GetString(_Deleted);
                if (deleted == "Y" || deleted == "y")
                    continue;

                int missionId = row.GetInt(_ID);
                GrowthPackageType type = row.GetEnum<GrowthPackageType>(_Category_Type);

                var info = new MissionGrowthPackageInfo(FindGrowthPackageMainMissionId(missionId, type),
                                                      missionId,
                                                      type,
                                                      row.GetString(_Mission_Name),
                                                      row.GetEnum<GrowthPackageConditionType>(_Condition_Type),
                                                      row.GetInt(_Condition),
                                                      row.GetInt(_Reward),
                                                      row.GetInt(_Next_Mission_ID));


                // Stores the info under its type. A row whose Condition repeats one already stored
                // for that type is dropped, and dropped rows can't be found later by the
                // main-mission walk.
                MakeCategoryList(type, info);

                // Keeps the smallest Condition seen for each special type: conditions 20, 10 and
                // 30 leave the shop value at 10, or lower if it started lower. A row still counts
                // when MakeCategoryList dropped it, which can't change the result because an equal
                // Condition is already stored.
                if (type == GrowthPackageType.Special1)
                    ShopDataManager.GROWTH_PACKAGE_1_REQUIRE_LEVEL =
                        Mathf.Min(ShopDataManager.GROWTH_PACKAGE_1_REQUIRE_LEVEL, info.Condition);
                else if (type == GrowthPackageType.Special2)
                    ShopDataManager.GROWTH_PACKAGE_2_REQUIRE_LEVEL =
                        Mathf.Min(ShopDataManager.GROWTH_PACKAGE_2_REQUIRE_LEVEL, info.Condition);
            }
        }

        /// <summary>
        /// Follows Next_Mission_ID links backwards by recursion. Example: with 101 (next 102) and
        /// 102 (next 103) stored, a call for 103 finds 102, then 101; no stored entry points to
        /// 101, so it returns 101. With no list for the type, it returns missionId itself.
        /// </summary>
        private static int FindGrowthPackageMainMissionId(int missionId, GrowthPackageType missionType)
        {
            if (m_growthPackageMissionInfos == null) return missionId;

            if (m_growthPackageMissionInfos.ContainsKey(missionType) == false)
                return missionId;

            List<MissionGrowthPackageInfo> missionInfos = m_growthPackageMissionInfos[missionType];
            // Find returns the first match, so when several stored entries point to the same
            // mission, the earliest one is followed.
            MissionGrowthPackageInfo info = missionInfos.Find(missionInfo => missionInfo.Next_Mission_ID == missionId);

            //만약 상위 미션이 있다면 상위 미션을 찾아서 검색한다
            if (info != null)
                return FindGrowthPackageMainMissionId(info.ID, missionType);

            //더 이상 상위 미션이 없는경우 본인을 메인 미션으로 만들어 준다
            return missionId;
        }

        /// <summary>
        /// Appends info to the list for key and creates the list on first use. Within a type, only
        /// the first info for a given Condition is kept: Conditions 10, 20, 10 store two entries,
        /// 10 and 20.
        /// </summary>
        private static void MakeCategoryList(GrowthPackageType key, MissionGrowthPackageInfo info)
        {
            List<MissionGrowthPackageInfo> infoList = new List<MissionGrowthPackageInfo>();

            if (m_growthPackageMissionInfos.TryGetValue(key, out infoList))
            {
                bool isExist = false;

                for (int i = 0; i < infoList.Count; ++i)
                {
                    if (infoList[i].Condition == info.Condition)
                    {
                        isExist = true;
                    }
                }

                if (isExist == false)
                {
                    m_growthPackageMissionInfos[key].Add(info);
                }
            }
            else
            {
                infoList = new List<MissionGrowthPackageInfo>();
                infoList.Add(info);
                m_growthPackageMissionInfos.Add(key, infoList);
            }
        }

        /// <summary>
        /// Returns a new array copied from the type's list, or null when nothing was stored for
        /// that type.
        /// </summary>
        public static MissionGrowthPackageInfo[] GetMissionGrowthPackage(GrowthPackageType type)
        {
            List<MissionGrowthPackageInfo> missionGrowthPackageInfos = new List<MissionGrowthPackageInfo>();
            bool result = m_growthPackageMissionInfos.TryGetValue(type, out missionGrowthPackageInfos);

            if (result)
            {
                return missionGrowthPackageInfos.ToArray();
            }

            return null;
        }

        /// <summary>
        /// Returns the cached dictionary itself, not a copy, so changes made through it change what
        /// the other growth-package methods see.
        /// </summary>
        public static Dictionary<GrowthPackageType, List<MissionGrowthPackageInfo>> GetAllMissionGrowthPackage()
        {
            return m_growthPackageMissionInfos;
        }

        /// <summary>
        /// Searches every type's list and returns the first entry with this ID in dictionary
        /// enumeration order, or null when no entry has it.
        /// </summary>
        public static MissionGrowthPackageInfo GetMissionGrowthPackage(int id)
        {
            foreach (var mission in m_growthPackageMissionInfos)
            {
                List<MissionGrowthPackageInfo> missionInfos = mission.Value;

                for (int i = 0; i < missionInfos.Count; ++i)
                {
                    if (missionInfos[i].ID == id)
                        return missionInfos[i];
                }
            }

            return null;
        }

        #endregion

        #region Quest

        public static string[] QuestBookColumnNames
        {
            get
            {
                return new[]
                       {
                           _ID, 
                           _MapCategory,
                           _Sub_Type,                           
                           _Mission_Name,
                           _Mission_Desc,
                           _Condition_Type,
                           _Repeat_Count,
                           _Reward_Type,
                           _Reward,
                           _Require_Region_ID,
                           _Next_Mission_ID,
                           _Infinite_Repeat,
                           _UI_Move,
                           _Group_ID,
                           _Next_Group_ID,
                           _Npc,
                           _Npc_Name,
                           _Npc_Text,
                           _NpcSubText,
                           _Group_Name,
                           _Reward_Text
                       };
            }
        }

        /// <summary>
        /// The highest Map_Category is updated before the condition check, so rows that are later
        /// skipped still count. A row whose Condition_Type isn't a key in the condition dictionary
        /// is skipped, so LoadStroyModeCondition must run first. Reward_Type is parsed without a
        /// catch: an unknown value throws out of this method, and rows read before it stay stored.
        /// Infinite_Repeat is true only for exactly Y.
        /// </summary>
        public static void LoadQuestBook(Stream stream)
        {
            CSVData cvsData = CSVLoader.Load(stream, ',');
            foreach (CSVRow row in cvsData)
            {
                // Example: categories 0, 2, 1 leave the value at 2. It is the largest value, not a
                // count of distinct categories.
                int mapCategory = row.GetInt(_MapCategory);
                if (mapCategory > m_questCategoryCount)
                    m_questCategoryCount = mapCategory;

                MissionStoryModeConditionInfo modeConditionInfo;
                if (m_storyModeConditionInfos.TryGetValue(row.GetString("Condition_Type"), out modeConditionInfo) == false)
                    continue;

                var info = new MissionQuestBookInfo(row.SafeGetInt(_ID, 0),
                                                    mapCategory,
                                                    row.GetString(_Sub_Type),                     
                                                    row.GetString(_Mission_Name),
                                                    row.GetString(_Mission_Desc),
                                                    modeConditionInfo,
                                                    row.GetInt(_Repeat_Count),
                                                    (RewardType) Enum.Parse(typeof (RewardType), row.GetString(_Reward_Type)),
                                                    row.GetInt(_Reward),
                                                    row.GetInt(_Require_Region_ID),
                                                    row.GetInt(_Next_Mission_ID),
                                                    row.GetString(_Infinite_Repeat) == "Y",
                                                    row.GetInt(_UI_Move),
                                                    row.GetInt(_Group_ID),
                                                    row.GetInt(_Next_Group_ID),
                                                    row.GetString(_Npc),
                                                    row.GetString(_Npc_Name),
                                                    row.GetString(_NpcSubText),
                                                    row.GetString(_Npc_Text),
                                                    row.GetString(_Group_Name),
                                                    row.GetString(_Reward_Text));

                m_questBookMissionInfos.Add(info);
            }
        }

        #endregion Quest

        #region StoryMode

        public static string[] StoryModeColumnNames
        {
            get
            {
                return new[]
                       {
                           _ID,
                           _Sub_Type,
                           _Condition_Type,
                           _Condition,
                           _Repeat_Count,
                           _Reward_Type,
                           _Reward,
                           _Require_Region_ID,
                           _Next_Mission_ID,
                           _Infinite_Repeat
                       };
            }
        }

        /// <summary>
        /// All three lookups sit in one try block. An unknown Sub_Type or Reward_Type makes
        /// Enum.Parse throw, and an unknown Condition_Type makes the dictionary indexer throw
        /// KeyNotFoundException; either way the row is skipped. If the condition table isn't loaded
        /// yet, every row is skipped.
        /// </summary>
        public static void LoadStoryMode(MemoryStream stream)
        {
            CSVData cvsData = CSVLoader.Load(stream, ',');

            foreach (CSVRow row in cvsData)
            {
                MissionStoryModeCategory subType;
                MissionStoryModeConditionInfo modeConditionInfo;
                RewardType rewardType;

                try
                {
                    subType = (MissionStoryModeCategory)Enum.Parse(typeof(MissionStoryModeCategory), row.GetString(_Sub_Type));
                    modeConditionInfo = m_storyModeConditionInfos[row.GetString("Condition_Type")];
                    rewardType = (RewardType)Enum.Parse(typeof(RewardType), row.GetString(_Reward_Type));
                }
                catch
                {
                    continue;
                }

                var info = new MissionStoryModeInfo(row.SafeGetInt(_ID, 0),
                                                   subType,
                                                   modeConditionInfo,
                                                   row.GetString("Condition"),
                                                   row.GetInt(_Repeat_Count),
                                                   rewardType,
                                                   row.GetInt(_Reward),
                                                   row.GetInt(_Require_Region_ID),
                                                   row.GetInt(_Next_Mission_ID),
                                                   row.GetString(_Infinite_Repeat) == "Y");

                m_storyModeMissionInfos.Add(info);
            }
        }

        /// <summary>
        /// Returns the largest Map_Category read by LoadQuestBook, or -1 before any quest row has
        /// been read.
        /// </summary>
        public static int QuestTotalCategory
        {
            get { return m_questCategoryCount; }
        }

        /// <summary>
        /// Maps each condition Type text to its info; LoadQuestBook and LoadStoryMode resolve their
        /// rows against it.
        /// </summary>
        private static Dictionary<string,MissionStoryModeConditionInfo> m_storyModeConditionInfos = new Dictionary<string, MissionStoryModeConditionInfo>();
        /// <summary>
        /// When a Type repeats, the first row wins and later rows with that Type are ignored, even
        /// if their Value differs.
        /// </summary>
        public static void LoadStroyModeCondition(MemoryStream stream)
        {
            CSVData cvsData = CSVLoader.Load(stream, ',');

            foreach (CSVRow row in cvsData)
            {
                string type = row.GetString(_StroyModeConditionKey);
                int value = row.GetInt(_StroyModeConditionValue);

                if(m_storyModeConditionInfos.ContainsKey(type) == false)
                {
                    var info = new MissionStoryModeConditionInfo(type, 
                                                                 value);
                    m_storyModeConditionInfos.Add(type, info);
                }
            }
        }

        /// <summary>
        /// A miss builds a new None/0 object each time rather than handing out a shared one.
        /// </summary>
        public static MissionStoryModeConditionInfo GetStoryModeConditionInfo(string key)
        {
            //객체 찾기 실패시 기본_null 객체 리턴
            if (m_storyModeConditionInfos.ContainsKey(key) == false)
                return new MissionStoryModeConditionInfo("None",0);
            else
                return m_storyModeConditionInfos[key];
        }

        /// <summary>
        /// Returns the first info whose Value equals the argument, in dictionary enumeration order;
        /// when several Types share a Value, that order decides which one comes back. With no match
        /// it falls back to a new None/0 object.
        /// </summary>
        public static MissionStoryModeConditionInfo GetStoryModeConditionInfo(int value)
        {
            //객체 찾기 실패시 기본_null 객체 리턴
            foreach (var conditionInfo in m_storyModeConditionInfos)
            {
                if (conditionInfo.Value.Value == value)
                    return conditionInfo.Value;
            }

            return new MissionStoryModeConditionInfo("None", 0);
        }

        #endregion StoryMode

        #region Hidden Mission

        public static string[] HiddenMissionColumnNames
        {
            get { return new[] {_ID, _Mission_Name, _Repeat_Count, _Reward_Type, _Reward, _Npc, _Npc_Name, _Reward_Text}; }
        }

        /// <summary>
        /// Stores every row. An unknown Reward_Type throws out of the method, and earlier rows stay
        /// loaded.
        /// </summary>
        public static void LoadHiddenMission(Stream stream)
        {
            CSVData cvsData = CSVLoader.Load(stream, ',');

            foreach (CSVRow row in cvsData)
            {
                var info = new HiddenMissionInfo(row.SafeGetInt(_ID, 0),
                                                                 row.GetString(_Mission_Name),
                                                                 row.GetInt(_Repeat_Count),
                                                                 (RewardType)Enum.Parse(typeof(RewardType), row.GetString(_Reward_Type)),
                                                                 row.GetInt(_Reward),
                                                                 row.GetString(_Npc),
                                                                 row.GetString(_Npc_Name),
                                                                 row.GetString(_Reward_Text));

                m_hidddenMissionInfos.Add(info);
            }
        }

        #endregion Hidden Mission

        #region Time Limit

        public static string[] TimeColumnNames
        {
            get
            {
                return new[]
                       {
                           _ID,
                           _IconURL,
                           _Sub_Type,
                           _Mission_Name,
                           _Mission_Desc,
                           _Repeat_Count,
                           _Reward_Type,
                           _Reward,
                           _UI_Move
                       };
            }
        }

        /// <summary>
        /// Sub_Type and Reward_Type are parsed without a catch, so an unknown value in either ends
        /// the load with an exception and keeps the rows already added. UI_Move becomes true only
        /// for exactly Y.
        /// </summary>
        public static void LoadTimeLimit(Stream stream)
        {
            CSVData cvsData = CSVLoader.Load(stream, ',');

            foreach (CSVRow row in cvsData)
            {
                MissionTimeLimitInfo info = new MissionTimeLimitInfo(row.SafeGetInt(_ID, 0),
                                                                 row.GetString(_IconURL),
                                                                 (MissionTimeLimitType)Enum.Parse(typeof(MissionTimeLimitType), row.GetString(_Sub_Type)),
                                                                 row.GetString(_Mission_Name),
                                                                 row.GetString(_Mission_Desc),
                                                                 row.GetString(_TimeLimitCondition),
                                                                 row.GetString(_TimeLimitCondition_Type),
                                                                 row.GetInt(_Repeat_Count),
                                                                 (RewardType)Enum.Parse(typeof(RewardType), row.GetString(_Reward_Type)),
                                                                 row.GetInt(_Reward),
                                                                 row.GetString(_UI_Move)=="Y" ? true : false
                                                                 );

                m_timeLimitMissionInfos.Add(info);
            }
        }

        #endregion Time Limit

        #region Mission Diary

        public static string[] DiaryColumnNames
        {
            get
            {
                return new[]
                       {
                           _ID, 
                           _IconURL,
                           _Sub_Type,
                           _Mission_Name, 
                           _Mission_Desc,
                           _Repeat_Count, 
                           _Reward_Type,
                           _Reward,
                           _Require_Region_ID,
                           _Next_Mission_ID,
                           _Infinite_Repeat,
                           _Group_ID,
                           _RewardRoyalRankEXP
                       };
            }
        }

        /// <summary>
        /// Splits rows into batches of consecutive rows with the same Group_ID and appends each
        /// batch to m_diaryMission. groupid starts at 0, so leading rows with group 0 join the
        /// first batch without a switch. Equal groups separated by another group form separate
        /// batches: groups 0, 1, 0 give three batches. A Sub_Type or Reward_Type parse error throws
        /// and leaves the open batch unstored.
        /// </summary>
        public static void LoadDiary(Stream stream)
        {
            var cvsData = CSVLoader.Load(stream, ',');
            int groupid = 0;
            var diaryMission = new List<MissionDiaryInfo>();

            foreach (CSVRow row in cvsData)
            {
                int missionid = row.SafeGetInt(_ID, 0);
                string iconurl = row.GetString(_IconURL);
                MissionDiaryCategory subtype = (MissionDiaryCategory)Enum.Parse(typeof(MissionDiaryCategory), row.GetString(_Sub_Type));
                string missionname = row.GetString(_Mission_Name);
                string missiondesc = row.GetString(_Mission_Desc);
                int repeatCount = row.GetInt(_Repeat_Count);
                RewardType rewardType = (RewardType)Enum.Parse(typeof(RewardType), row.GetString(_Reward_Type));
                int reward = row.GetInt(_Reward);
                int needclearareaid = row.GetInt(_Require_Region_ID);
                int nextmissionid = row.GetInt(_Next_Mission_ID);
                bool isRepeatable = row.GetString(_Infinite_Repeat) == "Y";
                int groupId = row.GetInt(_Group_ID);
                int royalrankexp = row.GetInt(_RewardRoyalRankEXP);

                MissionDiaryInfo info = new MissionDiaryInfo(missionid,
                                                             iconurl,
                                                             subtype,
                                                             missionname,
                                                             missiondesc,
                                                             repeatCount,
                                                             rewardType,
                                                             reward,
                                                             needclearareaid,
                                                             nextmissionid,
                                                             isRepeatable,
                                                             groupId,
                                                             royalrankexp);

                // When the group changes, the open batch is stored and a new batch starts with the
                // current row. Example: rows with group 0,0,1,1 give [0,0] then [1,1]. The last
                // batch is stored after the loop.
                if (groupid != groupId)
                {
                    if (diaryMission.Count > 0)
                        m_diaryMission.Add(diaryMission.ToArray());
                    // ToArray has already copied the old batch, so clearing that list doesn't
                    // change what was stored.
                    diaryMission.Clear();
                    diaryMission = new List<MissionDiaryInfo>();
                    diaryMission.Add(info);
                    groupid = groupId;
                }
                else
                {
                    diaryMission.Add(info);
                    groupid = groupId;
                }
            }

            // Stores the final open batch, which no later group change would flush.
            if (diaryMission.Count > 0)
                m_diaryMission.Add(diaryMission.ToArray());
        }

		#endregion Mission Diary

		#region Title

		public static string[] TitleColumnNames
		{
			get
			{
				return new[]
					   {
						   _ID, 
						   _TableID,
						   _IconURL,
						   _Name, 
						   _Desc,
						   _OptionID,
					   };
			}
		}

		/// <summary>
		/// Appends one TitleInfo per row in file order; the loader keeps duplicate IDs.
		/// </summary>
		public static void LoadTitle(Stream stream)
		{
			var cvsData = CSVLoader.Load(stream, ',');

			foreach (CSVRow row in cvsData)
			{
				int id = row.GetInt(_ID);
				int tableid = row.GetInt(_TableID);
				string iconurl = row.GetString(_IconURL);
				string name = row.GetString(_Name);
				string desc = row.GetString(_Desc);
                int optionid = row.GetInt(_OptionID);

                var info = new TitleInfo(id, tableid, iconurl, name, desc, optionid);

                m_titleList.Add(info);
			}
		}

		#endregion Title

		#region RoyalRank

		public static string[] RoyalColumnNames
		{
			get
			{
				return new[]
					   {
						   _Rank, 
						   _IconURL,
						   _Name, 
						   _NextRankExp,
						   _Support,
                           _OptionID,
                           _SkillName1,
                           _SkillURL1,
                           _SkillDesc1,
                           _SkillName2,
                           _SkillURL2,
                           _SkillDesc2
					   };
			}
		}

		/// <summary>
		/// Stores rows keyed by Rank with Dictionary.Add, so a repeated rank throws
		/// ArgumentException and stops the load with earlier ranks kept. Support is read with
		/// SafeGetInt and 0 as its default argument, unlike the other numeric columns.
		/// </summary>
		public static void LoadRoyalRank(Stream stream)
		{
			var cvsData = CSVLoader.Load(stream, ',');

			foreach (CSVRow row in cvsData)
			{
				int rank = row.GetInt(_Rank);
				string iconurl = row.GetString(_IconURL);
				string name = row.GetString(_Name);
				int exp = row.GetInt(_NextRankExp);
                int support = row.SafeGetInt(_Support, 0);
                int optionid = row.GetInt(_OptionID);

				string skillname1 = row.GetString(_SkillName1);
				string skilliconurl1 = row.GetString(_SkillURL1);
				string skilldesc1 = row.GetString(_SkillDesc1);
				string skillname2 = row.GetString(_SkillName2);
				string skilliconurl2 = row.GetString(_SkillURL2);
				string skilldesc2 = row.GetString(_SkillDesc2);

				var info = new RoyalRankInfo(rank, iconurl, name, exp,support, optionid, skillname1, skilliconurl1, skilldesc1,
											 skillname2, skilliconurl2, skilldesc2);

				m_royalRankList.Add(rank, info);
			}
		}

        /// <summary>
        /// Returns an empty string when there is no player. Otherwise it returns the Name of the
        /// entry for the player's RoyalRank; for a rank that wasn't loaded, GetRoyalRankInfo gives
        /// a new default RoyalRankInfo, and that object's Name is returned.
        /// </summary>
        public static string GetMyRoyalRankName()
        {
            if (Engine.Instance.Player != null)
            {
                var info = GetRoyalRankInfo(Engine.Instance.Player.RoyalRank);

                if (info != null)
                    return info.Name;
            }

            return string.Empty;
        }

		/// <summary>
		/// Returns the ranks in dictionary enumeration order; the code does no sorting by rank.
		/// </summary>
		public static RoyalRankInfo[] GetRankInfo()
		{
			return m_royalRankList.Values.ToArray();
		}

		/// <summary>
		/// A rank that wasn't loaded gives a new default-constructed RoyalRankInfo instead of null.
		/// </summary>
		public static RoyalRankInfo GetRoyalRankInfo(int rank)
		{
			if (m_royalRankList.ContainsKey(rank) == false)
				return new RoyalRankInfo();

			return m_royalRankList[rank];
		}

		/// <summary>
		/// Passes each cached title to MissionManager.CompareSyncDatas before copying; the returned
		/// array holds the same TitleInfo objects as the cache.
		/// </summary>
		public static TitleInfo[] GetTitleList()
		{
            TitleClearStateCheck();
            return m_titleList.ToArray();
		}

        /// <summary>
        /// Matches on the Index property and returns the first title with that value, or null.
        /// </summary>
        public static TitleInfo GetTitle(int index)
        {
            for (int i = 0; i < m_titleList.Count; i++)
            {
                if (m_titleList[i].Index == index)
                {
                    return m_titleList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// info is a local variable, so passing it by ref gives the callee the cached object but
        /// can't replace the element stored in m_titleList.
        /// </summary>
        private static void TitleClearStateCheck()
        {
            for (int i = 0; i < m_titleList.Count; ++i)
            {
                TitleInfo info = m_titleList[i];
                Engine.Instance.MissionManager.CompareSyncDatas(ref info);
            }
        }

        #endregion Title

        /// <summary>
        /// Counts the map's Explore_Weekly entries whose category isn't Final_Step. Example: three
        /// weekly entries for the map, one of them Final_Step, give 2. Takes a plain int map
        /// number, unlike the lookups that take a MapID.
        /// </summary>
        public static int GetExplorationHiddenShopCount(int mapID)
        { 
            var missionList = m_explorationInfos.FindAll(x => x.MapID == mapID && x.ExplorationSubType == Exploration_SubType.Explore_Weekly
                                                                                && !(x.ExplorationCategoryType == Exploration_CategoryType.Final_Step));
            return missionList.Count();
        }

        /// <summary>
        /// Returns null when no entry matches; the subtypes the filter excludes are Explore_Daily
        /// and Explore_Weekly.
        /// </summary>
        public static MissionExplorationInfo GetMissionExplorationQuickInfo(MapID id)
        {
            // Returns the first Final_Step entry of the given map that isn't Exploration or
            // Explore_Weekly.
            return m_explorationInfos.Find(x => x.MapID == id.RawValue
                                            && x.ExplorationCategoryType == Exploration_CategoryType.Final_Step
                                            && x.ExplorationSubType != Exploration_SubType.Explore_Daily 
                                            && x.ExplorationSubType != Exploration_SubType.Explore_Weekly);
        }

        /// <summary>
        /// The loop doesn't stop at a match, so when IDs repeat it returns the last matching quest;
        /// it returns null when none matches.
        /// </summary>
        public static MissionQuestBookInfo GetMissionQuestBookInfo(int questID)
        {
            MissionQuestBookInfo questBookInfo = null;
            for (int i = 0; i < m_questBookMissionInfos.Count; ++i)
            {
                if (m_questBookMissionInfos[i].ID == questID)
                {
                    questBookInfo = m_questBookMissionInfos[i];
                }
            }
            
            return questBookInfo;
        }

        /// <summary>
        /// Returns the first time-limit entry whose ID equals the RawValue, or null.
        /// </summary>
        public static MissionTimeLimitInfo GetTimeLimitInfo(MissionTableID id)
        {
            for (int i = 0; i < m_timeLimitMissionInfos.Count; i++)
            {
                if (m_timeLimitMissionInfos[i].ID == id.RawValue)
                {
                    return m_timeLimitMissionInfos[i];
                }
            }

            return null;
        }

		/// <summary>
		/// Searches the batches and then their rows in load order and returns the first diary entry
		/// with the ID, or null.
		/// </summary>
		public static MissionDiaryInfo GetDiaryInfo(MissionTableID id)
        {
			for (int i = 0; i < m_diaryMission.Count; i++)
            {
				for (int j = 0; j < m_diaryMission[i].Length; j++)
                {
					if (m_diaryMission[i][j].ID == id.RawValue)
                    {
						return m_diaryMission[i][j];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Logs a warning through Util.EditorLogWarningFormat before returning null. That also
        /// happens for sealed books skipped at load for having no sockets.
        /// </summary>
        public static SealedBookTableInfo GetSealedBookTableInfo(int id)
        {
            for (int i = 0; i < m_sealedBookTableInfos.Count; i++)
            {
                if (id == m_sealedBookTableInfos[i].ID)
                {
                    return m_sealedBookTableInfos[i];
                }
            }

            Util.EditorLogWarningFormat("Can't find Sealed Book Table Info. SealdBookId : {0}", id);
            return null;
        }

        /// <summary>
        /// Flattens all batches in load order, passes each entry through
        /// MissionManager.MissionDiaryDataSync and keeps only the non-null results, so the array
        /// can be shorter than the cache.
        /// </summary>
        public static MissionDiaryInfo[] GetMissionDiaryInfos() 
        {
            List<MissionDiaryInfo> missionDiaryInfos = new List<MissionDiaryInfo>();

            for (int i = 0; i < m_diaryMission.Count; ++i)
            {
                for (int j = 0; j < m_diaryMission[i].Length; ++j)
                {
                    MissionDiaryInfo info = Engine.Instance.MissionManager.MissionDiaryDataSync(m_diaryMission[i][j]);
                    if (info != null)
                        missionDiaryInfos.Add(info);
                }
            }

            return missionDiaryInfos.ToArray();
        }

		/// <summary>
		/// Searches diary, time-limit, quest-book and hidden missions in that order and returns the
		/// first name found, so an ID used in two tables gets the earlier table's name. Story-mode,
		/// exploration and growth-package entries aren't searched. Returns an empty string when
		/// nothing matches.
		/// </summary>
		public static string GetMissionName(MissionTableID id)
		{
			for (int i = 0; i < m_diaryMission.Count; i++)
			{
				for (int j = 0; j < m_diaryMission[i].Length; j++)
				{
					if (m_diaryMission[i][j].ID == id.RawValue)
					{
						return m_diaryMission[i][j].MissionName;
					}
				}
			}

			for (int i = 0; i < m_timeLimitMissionInfos.Count; i++)
			{
				if (m_timeLimitMissionInfos[i].ID == id.RawValue)
				{
					return m_timeLimitMissionInfos[i].MissionName;
				}
			}

			for (int i = 0; i < m_questBookMissionInfos.Count; i++)
			{
                if (m_questBookMissionInfos[i].ID == id.RawValue)
				{
                    return m_questBookMissionInfos[i].MissionName;
				}
			}

			for (int i = 0; i < m_hidddenMissionInfos.Count; i++)
			{
				if (m_hidddenMissionInfos[i].ID == id.RawValue)
				{
					return m_hidddenMissionInfos[i].MissionName;
				}
			}

			return string.Empty;
		}

        /// <summary>
        /// Empties the listed caches so their Load methods can run again without appending to old
        /// rows; collections not listed here keep their contents.
        /// </summary>
        public static void Clear()
        {
            m_diaryMission.Clear();
            m_timeLimitMissionInfos.Clear();
            m_questBookMissionInfos.Clear();
            m_titleList.Clear();
            m_royalRankList.Clear();
            m_storyModeMissionInfos.Clear();
            m_hidddenMissionInfos.Clear();
            m_growthPackageMissionInfos.Clear();
            m_sealedBookTableInfos.Clear();
        }
    }
}
