/*
 * Mirrors the TimeOptionManager list with one wrapper per option, in the same order and wrapping
 * the same TimeOption objects, and adds each option's applied stat handle and HUD buff icon. Sync
 * unapplies everything and rebuilds the wrappers, so after ReplaceAll or AddRange nothing is
 * applied until ApplyAll runs. Update advances elapsed time, removes expired options from both
 * lists at the same index, and refreshes the time text of the clicked village buff icon. Icons go
 * to the combat HUD when one exists, and otherwise to the village top goods bar.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

public class TimeOptionManagerWrap
{
	public class TimeOptionWrap
	{
		public TimeOptionManager.TimeOption m_timeOption;
		public IAttachValueHandle m_optionHandle;
		/// <summary>
		/// Icon shown for this option; it is matched against the clicked handle for tooltips and
		/// removed on UnApply.
		/// </summary>
		Handle m_iconHandle;

		public TimeOptionWrap(TimeOptionManager.TimeOption timeOption)
		{
			m_timeOption = timeOption;
		}

		public string TimeString
		{
			get { return m_timeOption.TimeString; }
		}

		public bool TimeOver
		{
			get { return m_timeOption.TimeOver; }
		}

		public TimeOptionInfo TimeOptionInfo
		{
			get { return m_timeOption.m_timeOptionInfo; }
		}

		public void UnApply()
		{
			// Once both handles are null, repeated calls do nothing. The icon is removed from
			// whichever HUD exists at that moment.
			if (m_optionHandle != null)
			{
				m_optionHandle.Dispose();
				m_optionHandle = null;
			}
			if (m_iconHandle != null)
			{
				if(Engine.Instance.UIContainer != null)
				{
					if(Engine.Instance.UIContainer.CombatHUDScene != null)
					{
						Engine.Instance.UIContainer.CombatHUDScene.RemoveBuffIcon(m_iconHandle);
					}
					else if(Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar != null)
					{
						Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar.RemoveBuffIcon(m_iconHandle);
					}
					
				}

				m_iconHandle = null;
			}
		}

		public void Apply(CreatureScript player)
		{
			// Unapplying first keeps a second Apply from stacking another handle or icon.
			UnApply();

			if (!CheckUsePossibleType())
				return;

			OptionValue option = new OptionValue(TimeOptionInfo.OptionType, TimeOptionInfo.OptionValue);
			m_optionHandle = OptionApply.ApplyOption(player, option);

			TimeOptionIconTable.Value iconValue =
				TimeOptionIconTable.Get(TimeOptionInfo.OptionType, TimeOptionInfo.TimeOptionStamp, TimeOptionInfo.OptionValue);

			// With no icon entry, the option stays applied but shows no icon.
			if (iconValue == null)
				return;

			if(Engine.Instance.UIContainer.CombatHUDScene != null)
			{
				m_iconHandle = Engine.Instance.UIContainer.CombatHUDScene.AddUniqueBuffIcon(iconValue.IconURL);
			}
			else if(Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar != null)
			{
				m_iconHandle = Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar.AddUniqueBuffIcon(iconValue.IconURL, iconValue.ToolTip);
			}
		}

		private bool CheckUsePossibleType()
		{
			// Normal, Coop and EliteRaid allow every option. In any other combat type, only
			// event-stamped IncExp_Percent and IncGold_Percent options are refused; every other
			// option passes.
			switch (Engine.Instance.CombatType)
			{
				case CombatType.Normal:
				case CombatType.Coop:
				case CombatType.EliteRaid:
					return true;
				default:
					if (TimeOptionInfo.TimeOptionStamp == TimeOptionStamp.Event)
					{
						if(TimeOptionInfo.OptionType == OptionType.IncExp_Percent
							|| TimeOptionInfo.OptionType == OptionType.IncGold_Percent)
						{
							return false;
						}
					}
					else
					{
						return true;
					}
					break;
			}

			return true;
		}

		public bool IsClicked(Handle toolTipHandle)
		{
			if (toolTipHandle == null || m_iconHandle == null)
				return false;

			// Icons are matched by handle equality.
			return toolTipHandle == m_iconHandle;
		}

		public void UpdateElapsedSec(float curTime)
		{
			m_timeOption.UpdateElapsedSec(curTime);
		}
	}

	public TimeOptionManagerWrap(TimeOptionManager manager)
	{
		m_manager = manager;
		Sync();
	}

	void Sync()
	{
		UnApplyAll();
		m_timeOptions.Clear();
		// After Clear the count is 0, so the loop builds a wrapper for every manager entry.
		for (int i = m_timeOptions.Count; i < m_manager.TimeOptionCount; i++)
		{
			TimeOptionManager.TimeOption timeOption = m_manager.GetTimeOption(i);
			m_timeOptions.Add(new TimeOptionWrap(timeOption));
		}
	}

	readonly TimeOptionManager m_manager;
	readonly List<TimeOptionWrap> m_timeOptions = new List<TimeOptionWrap>();

	public void ReplaceAll(TimeOptionInfo[] timeOptionInfos)
	{
		UnApplyAll();
		m_timeOptions.Clear();

		m_manager.ReplaceAll(timeOptionInfos);

		Sync();
	}

	public void AddRange(TimeOptionInfo[] timeOptionInfos)
	{
		m_manager.AddRange(timeOptionInfos);
        // Sync unapplies all wrappers, including active ones, so ApplyAll is needed to restore
        // them.
        Sync();
	}

    public void Update()
    {
        float curTime = Time.realtimeSinceStartup;
        UpdateRemoveTime(curTime);
        UpdateToolTipTime();
    }

    void UpdateToolTipTime()
    {
        // Tooltip time only updates in the village, where there is no combat HUD.
        if (Engine.Instance.UIContainer.CombatHUDScene != null)
            return;
		
        if (Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar == null)
        {
            return;
        }
        VillageTypeTopGoodsBar topGoodsBar = Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar;
        for (int i = 0; i < m_timeOptions.Count; ++i)
        {
			var timeOption = m_timeOptions[i];
            if (topGoodsBar == null)
			    continue;
            // Only the clicked icon's option gets its time text written, on every Update while it
            // stays selected.
            if (timeOption.IsClicked(topGoodsBar.ClickedBuffHandle))
            {
                topGoodsBar.ChangeBuffIconTime(timeOption.TimeString);
            }
        }
    }

    void UpdateRemoveTime(float curTime)
	{
		// i only advances when nothing is removed, since RemoveAt shifts the next wrapper into
		// slot i.
		for (int i = 0; i < m_timeOptions.Count; )
		{
			TimeOptionWrap timeOptionWrap = m_timeOptions[i];
			timeOptionWrap.UpdateElapsedSec(curTime);
			if (timeOptionWrap.TimeOver)
			{
				timeOptionWrap.UnApply();
				// Removes the same index from the manager, which relies on both lists sharing one
				// order.
				RemoveAt(i);

				Util.EditorDebugModeLog(string.Format("TimeOption Remove {0} Value {1} RemainSec {2}",
					timeOptionWrap.TimeOptionInfo.OptionType, timeOptionWrap.TimeOptionInfo.OptionValue, timeOptionWrap.TimeOptionInfo.RemainSec));
			}
			else
			{
				i++;
			}
		}
	}

	void RemoveAt(int index)
	{
		m_timeOptions.RemoveAt(index);
        m_manager.RemoveAt(index);
        RefreshVillageUI();
	}

    public void ApplyAll(CreatureScript creature)
	{
        if (Engine.Instance.UIContainer != null
            && Engine.Instance.UIContainer.HudScene != null
            && Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar != null)
        {
            // Clearing the bar first also drops icons that no wrapper owns, before each wrapper
            // adds its own again.
            Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar.RemoveAllBuffIcons();
        }
		for (int i = 0; i < m_timeOptions.Count; ++i)
		{
			TimeOptionWrap timeOptionWrap = m_timeOptions[i];
			timeOptionWrap.Apply(creature);
		}
        RefreshVillageUI();
	}

	void UnApplyAll()
	{
		for (int i = 0; i < m_timeOptions.Count; ++i)
		{
			TimeOptionWrap timeOptionWrap = m_timeOptions[i];
			timeOptionWrap.UnApply();
		}
	}

    /// <summary>
    /// Returns the event-stamped infos in list order, or an empty array when there are none.
    /// </summary>
    public TimeOptionInfo[] GetTypeOptionByEvent()
    {
		List<TimeOptionInfo> retEventOption = new List<TimeOptionInfo>();
		for (int i = 0; i < m_timeOptions.Count; ++i )
		{
            if (m_timeOptions[i].TimeOptionInfo.TimeOptionStamp == TimeOptionStamp.Event)
            {
                retEventOption.Add(m_timeOptions[i].TimeOptionInfo);
            }
		}
		return retEventOption.ToArray();
    }

	public bool IsTypeOptionByEvent()
	{
		for (int i = 0; i < m_timeOptions.Count; ++i)
		{
			if (m_timeOptions[i].TimeOptionInfo.TimeOptionStamp == TimeOptionStamp.Event)
			{
				return true;
			}
		}
		return false;
	}
    void RefreshVillageUI()
    {
        Engine.Instance.EventUIManager.OnUpdateEvents();
    }
}
