using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The dispatch (expedition) menu: the maps of DispatchMapTable, a row each. A free map sends the
/// first character that is neither played nor away (DispatchStartRequest) and plays its departure
/// (DispatchStartDialog); a dispatch whose time is up brings the character back with its rewards
/// (DispatchEndRequest, DispatchFinishDialog); one still away shows its time left. A map whose
/// required map is not cleared stays shut.
/// </summary>
public class DispatchDialog : CloseOnClickDialog
{
	public UIGrid m_grid;
	public DispatchMapRenderer m_rendererPrefab;

	readonly List<DispatchMapRenderer> m_renderers = new List<DispatchMapRenderer>();

	protected override void Start()
	{
		base.Start();
		Refresh();
	}

	/// <summary>The class of the first character that is neither played nor away, -1 for none.</summary>
	static int FreeCharacter()
	{
		Engine engine = Engine.Instance;
		List<int> away = engine.DispatchManager.GetDispatchCharList();
		CreatureInfo free = Array.Find(engine.GetPlayerCreatures(), info => info != null && info.ClassID != engine.PCClassID && !away.Contains(info.ClassID));
		return free != null ? free.ClassID : -1;
	}

	void Refresh()
	{
		DispatchMapTableInfo[] maps = DispatchMapTable.GetDispatchMaps().OrderBy(map => map.m_Map_ID.RawValue).ToArray();
		bool characterFree = FreeCharacter() >= 0;
		for (int i = 0; i < maps.Length; i++)
		{
			if (i == m_renderers.Count)
			{
				DispatchMapRenderer renderer = NGUITools.AddChild(m_grid.gameObject, m_rendererPrefab.gameObject).GetComponent<DispatchMapRenderer>();
				renderer.name = string.Format("DispatchMapRenderer{0:000}", i);
				m_renderers.Add(renderer);
			}
			DispatchMapInfo dispatch;
			float remain;
			if (Engine.Instance.DispatchManager.TryGetDispatch(maps[i].m_Map_ID, out dispatch, out remain))
			{
				string state = remain > 0f ? UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchProgress) + " " + Util.GetTimeStringWithFormat(remain) : UIStringDatas.GetStringData(UIStringDatas.StringData.DispatchFinish);
				m_renderers[i].SetData(maps[i], state, remain <= 0f, Finish);
			}
			else
			{
				bool open = maps[i].m_MapRequireID.RawValue < 0 || Engine.Instance.IsClearedMap(maps[i].m_MapRequireID);
				m_renderers[i].SetData(maps[i], maps[i].m_Map_Time.SecondsToHourAndMinuts(), open && characterFree, Send);
			}
		}
		m_grid.Reposition();
	}

	void Send(DispatchMapTableInfo map)
	{
		int classType = FreeCharacter();
		DispatchStartRequestPacket packet = new DispatchStartRequestPacket { _ClassType = classType, _TableMapID = map.m_Map_ID };
		PacketBoomerangForGameServer<DispatchStartRequestPacket, DispatchStartConfirmPacket> boomerang = new PacketBoomerangForGameServer<DispatchStartRequestPacket, DispatchStartConfirmPacket>(packet);
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			ClientDataUpdater.ClientDataUpdate(confirm._ClientUpdater);
			Engine.Instance.UIContainer.DispatchStartDialog(new List<int> { classType });
			Refresh();
		}));
	}

	void Finish(DispatchMapTableInfo map)
	{
		DispatchMapInfo dispatch;
		float remain;
		Engine.Instance.DispatchManager.TryGetDispatch(map.m_Map_ID, out dispatch, out remain);
		PacketBoomerangForGameServer<DispatchEndRequestPacket, DispatchEndConfirmPacket> boomerang =
			new PacketBoomerangForGameServer<DispatchEndRequestPacket, DispatchEndConfirmPacket>(new DispatchEndRequestPacket { _TableMapID = map.m_Map_ID });
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			ClientDataUpdater.ClientDataUpdate(confirm._ClientUpdater);
			Engine.Instance.UIContainer.DispatchFinishDialog(confirm._ClientUpdater.GetRewardInfos(), dispatch);
			Refresh();
		}));
	}
}
