using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// Characters sent away on dispatch: one a map, each with its class and the seconds left when
/// the server told; a dispatch whose time has run out is finished (its reward waits).
/// </summary>
public class DispatchManager
{
	private class Dispatch
	{
		public DispatchMapInfo m_info;
		public float m_receivedTime;

		public float RemainSec
		{
			get { return Mathf.Max(0f, m_info._RemainTime - (Time.realtimeSinceStartup - m_receivedTime)); }
		}
	}

	private readonly List<Dispatch> m_dispatches = new List<Dispatch>();

	public void ConfirmAuthorize(AuthorizeConfirmPacket packet)
	{
		m_dispatches.Clear();
		Upsert(packet._DispatchMapInfos);
	}

	/// <summary>Adds dispatches, replacing those of the same map.</summary>
	public void Upsert(DispatchMapInfo[] infos)
	{
		if (infos == null)
		{
			return;
		}
		foreach (DispatchMapInfo info in infos)
		{
			Delete(info._TableMapID);
			m_dispatches.Add(new Dispatch { m_info = info, m_receivedTime = Time.realtimeSinceStartup });
		}
	}

	public void Delete(MapID mapID)
	{
		m_dispatches.RemoveAll(dispatch => dispatch.m_info._TableMapID == mapID);
	}

	/// <summary>The dispatch on that map, if there is one, with its seconds left.</summary>
	public bool TryGetDispatch(MapID mapID, out DispatchMapInfo info, out float remainSec)
	{
		Dispatch found = m_dispatches.Find(dispatch => dispatch.m_info._TableMapID == mapID);
		info = found != null ? found.m_info : default(DispatchMapInfo);
		remainSec = found != null ? found.RemainSec : 0f;
		return found != null;
	}

	/// <summary>The classes (character slots) away on dispatch.</summary>
	public List<int> GetDispatchCharList()
	{
		return m_dispatches.ConvertAll(dispatch => dispatch.m_info._ClassType);
	}

	/// <summary>Whether a dispatch has finished (the new badge).</summary>
	public bool CheckDispatchNewBad()
	{
		return m_dispatches.Exists(dispatch => dispatch.RemainSec <= 0f);
	}

	/// <summary>"h:mm:ss" left of the dispatch that ends first, or empty when none is running.</summary>
	public string CheckDispatchTimeStaring()
	{
		float remain = float.MaxValue;
		foreach (Dispatch dispatch in m_dispatches)
		{
			if (dispatch.RemainSec > 0f)
			{
				remain = Mathf.Min(remain, dispatch.RemainSec);
			}
		}
		if (remain == float.MaxValue)
		{
			return string.Empty;
		}
		int seconds = Mathf.CeilToInt(remain);
		return string.Format("{0}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}
}
