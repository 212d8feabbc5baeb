/*
 * Keeps the player's kingdom stone list, rebuilt from the stone table on each non-empty update,
 * and tracks stones that newly appeared. UpdateStoneInfos makes one entry per table row and fills
 * level and experience from the previous list, then from the incoming one. It then pushes the
 * resulting levels to the player info and the player's option manager. The first call only sets
 * the initialized flag, so stones present at that point are not reported as new. Reset clears the
 * list and the flag but keeps pending arrivals.
 */
using System.Collections.Generic;
using ServerLibrary.Packets;

public class KingdomStoneManager
{
    private bool m_initialized;
    private KingdomStoneInfo[] m_stoneInfos = new KingdomStoneInfo[0];
    
    private int[] m_newArrival = new int[0];

    public void Reset()
    {
        m_stoneInfos = new KingdomStoneInfo[0];
        m_initialized = false;
    }

    public KingdomStoneInfo GetInfo( int id )
    {
        KingdomStoneInfo info = null;
        // Linear search; returns null for an id not found in the current list.
        for (var i = 0; i < m_stoneInfos.Length; ++i )
        {
            if (m_stoneInfos[i].KingdomStoneID == id)
            {
                info = m_stoneInfos[i];
                break;
            }
        }
        return info;
    }

    public int[] GetNewStones()
    {
        return m_newArrival;
    }

    public void ClearNewStone()
    {
        m_newArrival = new int[0];
    }

    public void UpdateStoneInfos(KingdomStoneInfo[] updateInfos)
    {
        // An empty update leaves the list, arrivals and options untouched, but still marks the
        // manager initialized.
        if (updateInfos.Length > 0)
        {
            var tableInfos = KingdomStoneTable.GetAllData();
            var stoneInfos = new List<KingdomStoneInfo>();
            var levelInfos = new List<KingdomStoneLevelInfo>();

            // Starts from the pending arrivals, so ids not yet cleared stay in the set.
            var newArrivals = new List<int>(m_newArrival);

            var prevInfo = m_stoneInfos;

            foreach (var tableInfo in tableInfos)
            {
                var stoneInfo = new KingdomStoneInfo(); 
                var levelInfo = new KingdomStoneLevelInfo();

                stoneInfo.KingdomStoneID = tableInfo.KingdomStoneID;
                // Stays Invalid unless a matching entry is found. Table stones with no data still
                // get an entry, and Invalid is passed on as their level.
                stoneInfo.ItemLevel = ItemLevel.Invalid;

                // Previous values are applied first and then overwritten by the incoming ones, so
                // a stone missing from updateInfos keeps its old level and experience.
                var hasPrevValue = OnUpdateItem(stoneInfo, prevInfo);
                var hasNewValue = OnUpdateItem(stoneInfo, updateInfos);

                // A stone counts as new when it had no valid level before and has one now, for
                // example Invalid before and level 1 in this update.
                if (hasPrevValue == false && hasNewValue == true)
                {
                    if (newArrivals.Contains(stoneInfo.KingdomStoneID) == false)
                    {
                        newArrivals.Add(stoneInfo.KingdomStoneID);
                    }
                }

                stoneInfos.Add(stoneInfo);

                levelInfo.KingdomStoneID = stoneInfo.KingdomStoneID;
                levelInfo.Level = stoneInfo.ItemLevel;
                levelInfos.Add(levelInfo);
            }

            m_stoneInfos = stoneInfos.ToArray();
            // Before the first update, arrivals are computed but thrown away.
            if (m_initialized)
            {
                m_newArrival = newArrivals.ToArray();
            }

            Assets.Script.Engine.Engine.Instance.PlayerInfo.KingdomStoneLevelInfos = levelInfos.ToArray();
            Assets.Script.Engine.Engine.Instance.Player.KingdomStoneOptionManager.Refresh(levelInfos.ToArray()); 
        }

        m_initialized = true;
    }

    /// <summary>
    /// Copies level and experience from the first entry with the same id. Returns true only if that
    /// entry's level is valid, and false when no entry matches.
    /// </summary>
    bool OnUpdateItem( KingdomStoneInfo item, KingdomStoneInfo[] targetList )
    {
        for (int i = 0; i < targetList.Length; ++i)
        {
            if (item.KingdomStoneID == targetList[i].KingdomStoneID)
            {
                item.ItemLevel = targetList[i].ItemLevel;
                item.ItemExp = targetList[i].ItemExp;
                return item.ItemLevel != ItemLevel.Invalid;
            }
        }
        return false;
    }
}
