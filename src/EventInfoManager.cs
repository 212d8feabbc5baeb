using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The server's running events (time options, shop sales, rankers' blessing...), each kept
/// with the time it came, so its remaining time counts down.
/// </summary>
public class EventInfoManager
{
	public class Element
	{
		public EventInfo m_eventInfo;
		public float m_receivedTime;
		/// <summary>Set once a time-option event was handed to the player as a time option.</summary>
		public bool m_extracted;

		public Element(EventInfo eventInfo)
		{
			m_eventInfo = eventInfo;
			m_receivedTime = Time.realtimeSinceStartup;
		}

		public bool IsOver
		{
			get { return m_eventInfo.RemainSec > 0 && Time.realtimeSinceStartup - m_receivedTime >= m_eventInfo.RemainSec; }
		}
	}

	private readonly List<Element> m_elements = new List<Element>();

	public void ReplaceAll(EventInfo[] eventInfos)
	{
		m_elements.Clear();
		if (eventInfos != null)
		{
			foreach (EventInfo info in eventInfos)
			{
				Add(info);
			}
		}
	}

	/// <summary>Adds an event; one of the same type and index is replaced.</summary>
	public void Add(EventInfo eventInfo)
	{
		m_elements.RemoveAll(element => element.m_eventInfo.ServerEventType == eventInfo.ServerEventType && element.m_eventInfo.EventTypeIndex == eventInfo.EventTypeIndex);
		m_elements.Add(new Element(eventInfo));
	}

	public Element[] GetElementByServerEventType(ServerEventType type)
	{
		return m_elements.FindAll(element => element.m_eventInfo.ServerEventType == type && !element.IsOver).ToArray();
	}

	/// <summary>The first running event of the type (the first of GetElementByServerEventType), or null.</summary>
	public Element FindElement(ServerEventType type)
	{
		return m_elements.Find(element => element.m_eventInfo.ServerEventType == type && !element.IsOver);
	}

	/// <summary>The running sale of a shop product (the event's index is the product's shop table id).</summary>
	public bool FindShopEventInfo(int shopTableID, out Element element)
	{
		element = m_elements.Find(e => e.m_eventInfo.ServerEventType == ServerEventType.Shop && e.m_eventInfo.EventTypeIndex == shopTableID && !e.IsOver);
		return element != null;
	}

	public List<int> GetAllShopEventShopItemIds()
	{
		List<int> ids = new List<int>();
		foreach (Element element in GetElementByServerEventType(ServerEventType.Shop))
		{
			ids.Add(element.m_eventInfo.EventTypeIndex);
		}
		return ids;
	}

	/// <summary>The blessing of the running rankers' event (its value is the chosen buff); null without one.</summary>
	public HallOfFameInfo GetActivatedHallOfFameInfo()
	{
		Element[] rankers = GetElementByServerEventType(ServerEventType.Ranker);
		return rankers.Length > 0 ? HallOfFameTable.GetBySelectID(rankers[0].m_eventInfo.Value) : null;
	}

	/// <summary>
	/// The time options of the time-option events not handed out yet (the event's index is the
	/// option type, its value the option's value); they count as handed out afterwards.
	/// </summary>
	public TimeOptionInfo[] ExtractTimeOptionInfos()
	{
		List<TimeOptionInfo> options = new List<TimeOptionInfo>();
		foreach (Element element in GetElementByServerEventType(ServerEventType.Time_Option))
		{
			if (element.m_extracted)
			{
				continue;
			}
			element.m_extracted = true;
			TimeOptionInfo option = new TimeOptionInfo();
			option.OptionType = (OptionType)element.m_eventInfo.EventTypeIndex;
			option.TimeOptionStamp = TimeOptionStamp.Event;
			option.OptionValue = element.m_eventInfo.Value;
			option.RemainSec = element.m_eventInfo.RemainSec;
			option.EndTime = element.m_eventInfo.EndTime;
			options.Add(option);
		}
		return options.ToArray();
	}
}
