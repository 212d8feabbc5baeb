/*
 * Holds the server's mission progress records on the client, keyed by mission type and table ID,
 * and applies them to the static mission tables for display. AppendOrRefreshSyncData and
 * DeleteSyncData change the record set, then rebuild the per-tab clear counters through
 * ClearInfoToIntArray and raise OnMissionsUpdated. The getter methods look up records for entries
 * of MissionTable lists and write each record's count and state into those table objects, mostly
 * returning the same objects. Record states become small integers through
 * GetQuestStateFromMissionStatusType, which every sync path uses.
 */
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using System.Linq;

public class MissionManager
{
    public MissionManager()
    { }

    /// <summary>
    /// Raised after every change to the record set; MissionsUpdated checks for subscribers first,
    /// so it does nothing when there are none.
    /// </summary>
    public event Action OnMissionsUpdated;
    public void MissionsUpdated()
    {
        if (OnMissionsUpdated != null)
            OnMissionsUpdated();
    }


    #region Ver2
    /// <summary>
    /// One record per MissionInfoKey; a later record for the same key replaces the earlier one.
    /// </summary>
    private Dictionary<MissionInfoKey, MissionSyncData> m_syncDatas = new Dictionary<MissionInfoKey, MissionSyncData>();
    /// <summary>
    /// Seven slots, replaced on every sync (see ClearInfoToIntArray); index 3 is never counted.
    /// </summary>
    private int[] m_missionTimeLimitClearInfos = new int[7];
    /// <summary>
    /// Diary tab counters: slot 0 counts Diary clears, slot 1 Title clears, and slot 2 holds the
    /// royal rank flag from ClearRoyalRankState; slot 3 is never written here.
    /// </summary>
    private int[] m_diaryClearInfos = new int[4];

    public void AppendOrRefreshSyncData(MissionSyncData[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            MissionSyncData exist;

            // Within one call, a key repeated in data keeps its last record.
            if (!m_syncDatas.TryGetValue(data[i].RootKey, out exist))
            {
                m_syncDatas.Add(data[i].RootKey, data[i]);
            }
            else
            {
                m_syncDatas.Remove(data[i].RootKey);        // 덮어씌우지 못함 
                m_syncDatas.Add(data[i].RootKey, data[i]);  // 지우고 다시 넣음 
            }
        }

        // Counters are rebuilt from all records, not only the new ones, so they match the full
        // set.
        ClearInfoToIntArray(m_syncDatas.Values.ToArray());

        MissionsUpdated();
    }
    public void DeleteSyncData(MissionInfoKey[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            MissionSyncData exist;

            if (m_syncDatas.TryGetValue(data[i], out exist))
            {
                m_syncDatas.Remove(data[i]);
            }
        }

        // Keys with no record are skipped, and the counters are rebuilt and the event raised even
        // if nothing was removed.
        ClearInfoToIntArray(m_syncDatas.Values.ToArray());

        MissionsUpdated();
    }

    public void OnRefreshSyncData()
    {
        // Only time-limit records survive the refresh; all others are dropped.
        List<MissionSyncData> saveDatas = new List<MissionSyncData>();

        foreach (var kvp in m_syncDatas)
        {
            MissionSyncData data = kvp.Value;
            if (data.RootKey.MissionType == MissionType.MISSION_TYPE_TIME_LIMIT)
                saveDatas.Add(kvp.Value);
        }

        m_syncDatas.Clear();

        var datas = MissionTable.QuestList;

        // Resets every quest book entry to state -1 and count 0, because those table objects keep
        // values written by earlier syncs and their records are now gone.
        for (int i = 0; i < datas.Length; i++)
        {
            datas[i].QuestState = -1;
            datas[i].NowCount = 0;
        }

        // Re-adding the kept records through AppendOrRefreshSyncData rebuilds the counters and
        // raises OnMissionsUpdated.
        AppendOrRefreshSyncData(saveDatas.ToArray());
    }

    // 동기화되기대기중인 MissionSyncData중 MissionInfo 와 동일한 서버데이터를 가진 데이터를 찾음
    public bool GetSyncDataForMissionKey(MissionInfoKey data, out MissionSyncData syncData)
    {
        if (m_syncDatas.TryGetValue(data, out syncData))
        {
            return true;
        }

        // On a miss the out value is the INVALID_MISSION_SYNC_DATA sentinel rather than a default
        // value.
        syncData = MissionSyncData.INVALID_MISSION_SYNC_DATA;
        return false;
    }

    public HiddenMissionInfo GetHiddenMissionSyncData()
    {
        var hiddenMissions = MissionTable.HiddenList;

        // Goes through hidden missions in table order and returns the first one that has a hidden
        // REPEAT_COMPLETE record whose CurrentID equals the mission's ID; the record's own key is
        // not compared with the mission.
        foreach (var data in hiddenMissions)
        {
            MissionInfoKey missionKey = data.GenerateMissionInfoKey();

            foreach (var item in m_syncDatas)
            {
                MissionInfoKey key = item.Key;
                if (key.MissionType != MissionType.MISSION_TYPE_HIDDEN)
                    continue;

                MissionSyncData value = item.Value;
                if (value.MissionStatus != MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
                    continue;

                MissionSyncData sync = item.Value;
                if (sync.CurrentID == missionKey.ID)
                {
                    return data;
                }
            }
        }
        return null;
    }

    public MissionStoryModeInfo[] GetSyncedMissionStoryModes(string conditionType)
    {
        var missions = MissionTable.StoryModeList;

        List<MissionStoryModeInfo> synced = new List<MissionStoryModeInfo>();
        for (int i = 0; i < missions.Length; i++)
        {
            MissionSyncData syncData;
            // Keeps only entries whose condition key matches and which have a record; SyncWith
            // writes the record into the table object before it is collected.
            if (missions[i].ConditionInfo.Key == conditionType)
            {
                if (m_syncDatas.TryGetValue(missions[i].GenerateMissionInfoKey(), out syncData))
                {
                    missions[i].SyncWith(syncData);
                    synced.Add(missions[i]);
                }
            }
        }

        // Sorted ascending by Condition, so conditions 5, 2, 9 come out as 2, 5, 9.
        synced.Sort(CompareMissionStoryModeByCondition);

        return synced.ToArray();
    }
    public MissionStoryModeInfo[] GetSyncedMissionStoryMode()
    {
        var missions = MissionTable.StoryModeList;
        for (int i = 0; i < missions.Length; i++)
        {
            MissionSyncData syncData;
            if (m_syncDatas.TryGetValue(missions[i].GenerateMissionInfoKey(), out syncData))
            {
                missions[i].SyncWith(syncData);
            }
        }

        // Returns the whole table array; entries with no record are left as they were.
        return missions;
    }

    public MissionStoryModeInfo GetSyncedMissionStoryMode(string conditionType, int condition)
    {
        var missions = MissionTable.StoryModeList;
        for (int i = 0; i < missions.Length; i++)
        {
            int missionsCondition = missions[i].Condition;
            MissionSyncData syncData;
            if (missions[i].ConditionInfo.Key == conditionType)
            {
                if (missionsCondition == condition)
                {
                    // Returns the first entry matching both the key and the condition that has a
                    // record; a match without a record is passed over and the search goes on.
                    if (m_syncDatas.TryGetValue(missions[i].GenerateMissionInfoKey(), out syncData))
                    {
                        return missions[i].SyncWith(syncData);
                    }
                }
            }
        }

        return null;
    }
    public MissionStoryModeInfo GetSyncedMissionStoryMode(string conditionType, MissionStoryModeInfo.MissionStoryModeConditionSpecial conditionSpecial)
    {
        var missions = MissionTable.StoryModeList;
        for (int i = 0; i < missions.Length; i++)
        {
            MissionSyncData syncData;
            if (missions[i].ConditionInfo.Key == conditionType)
            {
                // Same search as the overload above, but matching ConditionSpecial instead of the
                // numeric condition.
                if (missions[i].ConditionSpecial == conditionSpecial)
                {
                    if (m_syncDatas.TryGetValue(missions[i].GenerateMissionInfoKey(), out syncData))
                    {
                        return missions[i].SyncWith(syncData);
                    }
                }
            }
        }

        return null;
    }

    public MissionTimeLimitInfo[] GetMissionTimeLimitInfos()
    {
        var datas = MissionTable.TimeLimitList;

        List<MissionTimeLimitInfo> packets = new List<MissionTimeLimitInfo>();

        for (int i = 0; i < datas.Length; i++)
        {
            // Only time-limit entries with a record are returned, since CompareToPacket yields
            // null otherwise.
            MissionTimeLimitInfo packet = CompareToPacket(datas[i]);

            if (packet != null)
                packets.Add(packet);
        }

        return packets.ToArray();
    }

    public MissionQuestBookInfo[] GetMissionQuestBookInfos(int worldMapCategory)
    {
        List<MissionQuestBookInfo> missions = new List<MissionQuestBookInfo>();

        var questBookInfo = MissionTable.QuestList;

        for (int i = 0; i < questBookInfo.Length; i++)
        {
            if (questBookInfo[i].WorldMapCategoryID == worldMapCategory)
            {
                // Every entry of the world map category is returned, synced or not; unsynced ones
                // keep whatever state they last had, such as -1 after OnRefreshSyncData.
                MissionQuestBookInfo info = CompareToPacket(questBookInfo[i]);
                missions.Add(info);
            }
        }

        return missions.ToArray();
    }

    public MissionExplorationInfo[] GetMissionExplorationInfos(MapID id)
    {
        var datas = MissionTable.ExplorationList;

        List<MissionExplorationInfo> missions = new List<MissionExplorationInfo>();

        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].MapID != id.RawValue)
                continue;

            // Syncing goes through the engine-wide MissionManager instance rather than this
            // object, and entries without an exploration record are left out.
            MissionExplorationInfo info = Assets.Script.Engine.Engine.Instance.MissionManager.MissionExplorationDataSync(datas[i]);

            if (info != null)
                missions.Add(info);
        }

        return missions.ToArray();
    }

    public bool IsNormalMissionTimeLimitClearInfos()
    {
        bool ret = false;

        // Checks slots 0 to 3 only, that is Daily, Weekly, Event and the never-counted slot 3, so
        // guild clears in slots 4 to 6 do not make this true.
        for (int i = 0; i < 4; i++)
        {
            if (m_missionTimeLimitClearInfos[i] > 0)
            {
                ret = true;
                break;
            }
        }

        return ret;
    }

    public int[] GetClearCountForTab(MissionType type)
    {
        if (type == MissionType.MISSION_TYPE_TIME_LIMIT)
        {
            // Returns the live array. ClearInfoToIntArray swaps in new arrays on each sync, so a
            // caller holding this reference keeps the old counts.
            return m_missionTimeLimitClearInfos;
        }
        else if (type == MissionType.MISSION_TYPE_DIARY)
        {
            return m_diaryClearInfos;
        }
        else
        {
            // Other mission types have no counters and get null.
            return null;
        }
    }

 

    int CompareMissionStoryModeByCondition(MissionStoryModeInfo a, MissionStoryModeInfo b)
    {
        // Comparer for List.Sort that is negative when a has the smaller Condition.
        return a.Condition - b.Condition;
    }

    public void CompareSyncDatas(ref TitleInfo info)
    {
        MissionSyncData data;
        MissionInfoKey key = new MissionInfoKey();
        key.MissionType = MissionType.MISSION_TYPE_DIARY;
        // Title progress is stored as a diary record keyed by the title's DiaryTableID.
        key.ID = new MissionTableID(info.DiaryTableID);

        if (m_syncDatas.TryGetValue(key, out data))
        {
            MissionDiaryInfo datainfo = MissionTable.GetDiaryInfo(new MissionTableID(info.DiaryTableID));
            info.TitleState = GetQuestStateFromMissionStatusType(data.MissionStatus);
            // RepeatCount is the target from the diary table, while nowCount is the progress from
            // the record.
            info.RepeatCount = datainfo.RepeatCount;
            info.nowCount = data.RepeatCount.RawValue;
        }
        else
        {
            // With no record, a title whose Index is among the player's earned titles gets state
            // 2, the same value GetQuestStateFromMissionStatusType gives for statuses it does not
            // list.
            int[] titles = Assets.Script.Engine.Engine.Instance.EarnedTitles;
            for (int i = 0; i < titles.Length; ++i)
            {
                if (titles[i] == info.Index)
                    info.TitleState = 2;
            }
        }
    }

    public MissionDiaryInfo MissionDiaryDataSync(MissionDiaryInfo datas)
    {

        MissionSyncData[] types = GetSyncDatas(MissionType.MISSION_TYPE_DIARY);


        // Matches on the record's CurrentID rather than its key, and returns null, leaving datas
        // unchanged, when no diary record matches.
        for (int i = 0; i < types.Count(); ++i)
        {
            if (datas.ID == types[i].CurrentID.RawValue)
            {
                datas.NowCount = types[i].RepeatCount.RawValue;
                datas.QuestState = GetQuestStateFromMissionStatusType(types[i].MissionStatus);
                return datas;
            }
        }

        return null;
    }

    public SealedBookTableInfo[] GetAllSealedBookTableInfo()
    {
        // Syncs the table entries in place and returns the table array itself, including entries
        // without a record.
        SealedBookTableInfo[] datas = MissionTable.SealBookList;

        for (int i = 0; i < datas.Length; i++)
        {
            MissionInfoKey key = new MissionInfoKey();
            key.MissionType = MissionType.MISSION_TYPE_SEALEDBOOK;
            key.ID = new MissionTableID(datas[i].ID);

            MissionSyncData sync;
            if (GetSyncDataForMissionKey(key, out sync))
            {
                datas[i].SyncWith(sync);
            }
        }

        return datas;
    }


    private MissionSyncData[] GetSyncDatas(MissionType type)
    {
        // Scans every record and keeps those whose RootKey has the given mission type; each call
        // builds a new array.
        MissionSyncData[] arrays = m_syncDatas.Values.ToArray();
        List<MissionSyncData> tempList = new List<MissionSyncData>();

        for (int i = 0; i < arrays.Length; i++)
        {
            if (arrays[i].RootKey.MissionType == type)
            {
                tempList.Add(arrays[i]);
            }
        }

        return tempList.ToArray();
    }
    public void ClearRoyalRankState()
    {
        // Slot 2 ends as 1 when the player's royal rank exp has reached the current rank's
        // NextLevelExp, and 0 otherwise: NextLevelExp 500 with exp 520 gives 1.
        m_diaryClearInfos[2] = 0;

        int lvl = Assets.Script.Engine.Engine.Instance.PlayerInfo.RoyalRank;
        RoyalRankInfo userCurrentRoyalRank = MissionTable.GetRoyalRankInfo(lvl);

        if (userCurrentRoyalRank.NextLevelExp <= Assets.Script.Engine.Engine.Instance.RoyalRankExp)
        {
            m_diaryClearInfos[2]++;
        }
    }

    public MissionExplorationInfo MissionExplorationDataSync(MissionExplorationInfo info)
    {
        MissionSyncData[] arrays = GetSyncDatas(MissionType.MISSION_Type_EXPLORATION);

        // Same CurrentID match as MissionDiaryDataSync, run over exploration records; yields null
        // when none matches.
        for (int i = 0; i < arrays.Length; i++)
        {
            if (info.ID == arrays[i].CurrentID.RawValue)
            {
                info.NowCount = arrays[i].RepeatCount.RawValue;
                info.QuestState = GetQuestStateFromMissionStatusType(arrays[i].MissionStatus);
                return info;
            }
        }

        return null;
    }


    public MissionTimeLimitInfo CompareToPacket(MissionTimeLimitInfo data)
    {
        // packetData is the same object as data, so the table entry itself is updated; the method
        // yields null when the mission has no time-limit record.
        MissionTimeLimitInfo packetData = data;
        var dic = m_syncDatas;

        MissionSyncData exist;
        MissionInfoKey key = new MissionInfoKey();
        key.MissionType = MissionType.MISSION_TYPE_TIME_LIMIT;
        key.ID = new MissionTableID(data.ID);

        if (dic.TryGetValue(key, out exist))
        {
            packetData.NowCount = exist.RepeatCount.RawValue;
            packetData.QuestState = GetQuestStateFromMissionStatusType(exist.MissionStatus);
            return packetData;
        }

        return null;
    }

    public MissionQuestBookInfo CompareToPacket(MissionQuestBookInfo data)
    {
        MissionQuestBookInfo packetData = data;

        MissionSyncData exist;
        MissionInfoKey key = new MissionInfoKey();
        key.MissionType = MissionType.MISSION_TYPE_QUEST_BOOK;
        key.ID = new MissionTableID(data.ID);

        if (m_syncDatas.TryGetValue(key, out exist))
        {
            packetData.NowCount = exist.RepeatCount.RawValue;
            packetData.QuestState = GetQuestStateFromMissionStatusType(exist.MissionStatus);

            return packetData;
        }

        // Unlike the time-limit overload, a quest book entry with no record is returned unchanged
        // rather than as null.
        return data;
    }


    public int GetQuestStateFromMissionStatusType(MissionStatusType missionStatusType)
    {

        // Mapping: INVALID gives -1, IN_PROGRESS 0, REPEAT_COMPLETE 1, EXPIRED 3, and any other
        // status 2.
        if (missionStatusType == MissionStatusType.MISSION_STATUS_TYPE_INVALID)
        {
            return -1;
        }
        else if (missionStatusType == MissionStatusType.MISSION_STATUS_TYPE_IN_PROGRESS)
        {
            return 0;
        }
        else if (missionStatusType == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
        {
            return 1;
        }
        else if (missionStatusType == MissionStatusType.MISSION_STATUS_TYPE_EXPIRED)
        {
            return 3;
        }
        else
        {
            return 2;
        }
    }

    void ClearInfoToIntArray(MissionSyncData[] data)
    {
        // New arrays on each call, so counts start from zero and arrays handed out earlier are not
        // changed.
        m_missionTimeLimitClearInfos = new int[7];
        m_diaryClearInfos = new int[4];

        for (int i = 0; i < data.Length; i++)
        {
            MissionSyncData d = data[i];

            if (d.RootKey.MissionType == MissionType.MISSION_TYPE_TIME_LIMIT)
            {
                // Only REPEAT_COMPLETE records count. Each time-limit type adds to its own slot:
                // Daily 0, Weekly 1, Event 2, GuildDiary 4, GuildCoop 5, GuildWeekly 6.
                if (d.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
                {
                    if (MissionTable.GetTimeLimitInfo(d.CurrentID).TimeLimitType == MissionTimeLimitType.Daily)
                        m_missionTimeLimitClearInfos[0]++;
                    
                    if (MissionTable.GetTimeLimitInfo(d.CurrentID).TimeLimitType == MissionTimeLimitType.Weekly)
                        m_missionTimeLimitClearInfos[1]++;

                    if (MissionTable.GetTimeLimitInfo(d.CurrentID).TimeLimitType == MissionTimeLimitType.Event)
                        m_missionTimeLimitClearInfos[2]++;

                    if (MissionTable.GetTimeLimitInfo(d.CurrentID).TimeLimitType == MissionTimeLimitType.GuildDiary)
                        m_missionTimeLimitClearInfos[4]++;

                    if (MissionTable.GetTimeLimitInfo(d.CurrentID).TimeLimitType == MissionTimeLimitType.GuildCoop)
                        m_missionTimeLimitClearInfos[5]++;

                    if (MissionTable.GetTimeLimitInfo(d.CurrentID).TimeLimitType == MissionTimeLimitType.GuildWeekly)
                        m_missionTimeLimitClearInfos[6]++;
                }
            }
            else if (d.RootKey.MissionType == MissionType.MISSION_TYPE_DIARY)
            {
                if (d.MissionStatus == MissionStatusType.MISSION_STATUS_TYPE_REPEAT_COMPLETE)
                {
                    // Diary records add to slot 0 for the Diary category and to slot 1 for Title.
                    if (MissionTable.GetDiaryInfo(d.CurrentID).Category == MissionDiaryCategory.Diary)
                        m_diaryClearInfos[0]++;

                    if (MissionTable.GetDiaryInfo(d.CurrentID).Category == MissionDiaryCategory.Title)
                        m_diaryClearInfos[1]++;
                }
            }
        }

        // Runs after the counts, so the royal rank flag lands in the freshly created diary array.
        ClearRoyalRankState();
    }
    #endregion
}
