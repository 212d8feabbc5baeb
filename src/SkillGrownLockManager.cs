/*
 * Tracks skill growth locks by ID, built from SkillGrownLockTable. Init rebuilds every lock in the
 * locked state and then unlocks the IDs it is given, and later calls can unlock more. Queries
 * treat an ID missing from the table as unlocked. GetByTabIndex returns one tab's locks in table
 * Index order.
 */
using System;
using System.Collections.Generic;
using ServerLibrary.Packets;

public class SkillGrownLockManager
{
    private readonly Dictionary<SkillGrownLockID, GrownLock> m_grownLocks = new Dictionary<SkillGrownLockID, GrownLock>();

    public void Init(SkillGrownLockID[] unlockIDs)
    {
        Create();
        InitUnlock(unlockIDs);
    }

    /// <summary>
    /// Clearing first lets Init run again without duplicate keys. Dictionary.Add throws if the
    /// table itself repeats an ID. A null table leaves no locks, so every query reports unlocked.
    /// </summary>
    private void Create()
    {
        m_grownLocks.Clear();

        SkillGrownLockTable.LockInfo[] infos = SkillGrownLockTable.GetAll();
        if (infos == null)
        {
            return;
        }

        foreach (SkillGrownLockTable.LockInfo info in infos)
        {
            m_grownLocks.Add(info.ID, new GrownLock(info));
        }
    }

    /// <summary>
    /// IDs that are not in the table are skipped silently.
    /// </summary>
    private void InitUnlock(SkillGrownLockID[] unlockIDs)
    {
        foreach (SkillGrownLockID unlockID in unlockIDs)
        {
            GrownLock unlockInfo;
            if (m_grownLocks.TryGetValue(unlockID, out unlockInfo) == false)
            {
                continue;
            }

            unlockInfo.UnLock();
        }
    }

    public bool Locked(SkillGrownLockID id)
    {
        GrownLock grownLock;
        if (m_grownLocks.TryGetValue(id, out grownLock) == false)
        {
            return false;
        }

        return grownLock.Locked;
    }

    /// <summary>
    /// True only while the lock is still on and the level is below RequireLevel. With RequireLevel
    /// 10, level 9 gives true and level 10 gives false.
    /// </summary>
    public bool CheckLocked(SkillGrownLockID id, int currentLevel)
    {
        GrownLock grownLock;
        if (m_grownLocks.TryGetValue(id, out grownLock) == false)
        {
            return false;
        }

        return grownLock.CheckLocked(currentLevel);
    }

    public void Unlock(SkillGrownLockID id)
    {
        GrownLock grownLock;
        if (m_grownLocks.TryGetValue(id, out grownLock) == false)
        {
            return;
        }

        grownLock.UnLock();
    }

    public List<GrownLock> GetByTabIndex(int tabIndex)
    {
        List<GrownLock> grownLocks = new List<GrownLock>();
        foreach (GrownLock each in m_grownLocks.Values)
        {
            if (each.Info.TabIndex == tabIndex)
            {
                grownLocks.Add(each);
            }
        }
        // Dictionary enumeration order is not defined, so the list is sorted by Info.Index to give
        // a fixed order.
        grownLocks.Sort((x, y) => x.Info.Index.CompareTo(y.Info.Index));
        return grownLocks;
    }

    public class GrownLock
    {
        private bool m_locked;

        private readonly SkillGrownLockTable.LockInfo m_info;

        /// <summary>
        /// Every lock starts locked. UnLock is one-way, since nothing here sets the flag back.
        /// </summary>
        public GrownLock(SkillGrownLockTable.LockInfo info)
        {
            m_info = info;
            m_locked = true;
        }

        public bool Locked
        {
            get { return m_locked; }
        }

        public void UnLock()
        {
            m_locked = false;
        }

        public bool CheckLocked(int level)
        {
            if (Locked == false)
            {
                return false;
            }

            return level < Info.RequireLevel;
        }

        public SkillGrownLockTable.LockInfo Info
        {
            get { return m_info; }
        }
    }
}
