using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The player's treasure chests: those waiting in the storage and those opening in the release
/// slots (ReleaseSlotMaxCount of them are unlocked), each with the seconds left when the server
/// told. A chest won since the storage was last looked at shows the new badge.
/// </summary>
public class TreasureChestManager
{
	public enum ETreasureBadgeType
	{
		None,
		New_Badge,
	}

	public class WrappedTreasureBoxItem
	{
		public TreasureBoxItem m_item;
		public float m_receivedTime;

		public WrappedTreasureBoxItem(TreasureBoxItem item)
		{
			m_item = item;
			m_receivedTime = Time.realtimeSinceStartup;
		}

		public int RemainSec
		{
			get { return Mathf.Max(0, (int)(m_item._RemainTime - (Time.realtimeSinceStartup - m_receivedTime))); }
		}
	}

	private readonly List<WrappedTreasureBoxItem> m_items = new List<WrappedTreasureBoxItem>();
	private TreasureBoxItem m_newBox;
	private int m_newBoxResult;
	private bool m_hasNewBadge;

	public int ReleaseSlotMaxCount { get; set; }

	public IEnumerator RequestTreasureBoxInfoRequestPacketGO(MonoBehaviour owner, Action<TreasureBoxInfoConfirmPacket> onConfirm = null)
	{
		PacketBoomerangForGameServer<TreasureBoxInfoRequestPacket, TreasureBoxInfoConfirmPacket> boomerang =
			new PacketBoomerangForGameServer<TreasureBoxInfoRequestPacket, TreasureBoxInfoConfirmPacket>(new TreasureBoxInfoRequestPacket());
		return boomerang.Go(owner, onConfirm ?? TreasureBoxInfoConfirm, false);
	}

	public void TreasureBoxInfoConfirm(TreasureBoxInfoConfirmPacket packet)
	{
		ReleaseSlotMaxCount = packet._TreasureBoxInfos._OpenSlotMaxCount;
		m_items.Clear();
		Update(packet._TreasureBoxInfos._TreasureBoxItems, null, null);
	}

	/// <summary>Adds, removes (by sort number) and updates chests.</summary>
	public void Update(TreasureBoxItem[] added, int[] deleted, TreasureBoxItem[] updated)
	{
		if (deleted != null)
		{
			foreach (int sortNum in deleted)
			{
				m_items.RemoveAll(item => item.m_item._SortNum == sortNum);
			}
		}
		foreach (TreasureBoxItem[] items in new[] { added, updated })
		{
			if (items == null)
			{
				continue;
			}
			foreach (TreasureBoxItem item in items)
			{
				m_items.RemoveAll(wrapped => wrapped.m_item._SortNum == item._SortNum);
				m_items.Add(new WrappedTreasureBoxItem(item));
			}
		}
		m_items.Sort((a, b) => a.m_item._SortNum.CompareTo(b.m_item._SortNum));
	}

	/// <summary>The chests waiting in the storage (not in a release slot); looking at them clears the badge.</summary>
	public List<WrappedTreasureBoxItem> GetTreasureInfoList()
	{
		m_hasNewBadge = false;
		return m_items.FindAll(item => item.m_item._OpenSlotIndex < 0);
	}

	/// <summary>The chest opening in a release slot, or null.</summary>
	public TreasureBoxItem GetTreasureItem(int slot)
	{
		WrappedTreasureBoxItem item = m_items.Find(wrapped => wrapped.m_item._OpenSlotIndex == slot);
		return item != null ? item.m_item : null;
	}

	public int GetReleaseSlotCount()
	{
		return m_items.FindAll(item => item.m_item._OpenSlotIndex >= 0).Count;
	}

	/// <summary>Seconds until the chest of a release slot (TreasureBox01: slot 0, 02: 1, 03: 2) opens; 0 when none.</summary>
	public int GetRemainTime(LocalPushType slotType)
	{
		int slot = slotType == LocalPushType.TreasureBox01 ? 0 : slotType == LocalPushType.TreasureBox02 ? 1 : 2;
		WrappedTreasureBoxItem item = m_items.Find(wrapped => wrapped.m_item._OpenSlotIndex == slot);
		return item != null ? item.RemainSec : 0;
	}

	public ETreasureBadgeType BadgeType()
	{
		return m_hasNewBadge ? ETreasureBadgeType.New_Badge : ETreasureBadgeType.None;
	}

	/// <summary>A chest was won (result 0) or could not be kept (storage full); ShowNewBox tells the player.</summary>
	public void SetNewBox(TreasureBoxItem item, int result)
	{
		m_newBox = item;
		m_newBoxResult = result;
		if (result == 0 && item != null)
		{
			m_hasNewBadge = true;
		}
	}

	public void ShowNewBox()
	{
		UIContainer container = Engine.Instance.UIContainer;
		if (container == null || (m_newBox == null && m_newBoxResult == 0))
		{
			return;
		}
		if (m_newBoxResult == 0)
		{
			container.TreasureChestRewardNotice(m_newBox._ItemTableID);
		}
		else
		{
			container.TreasureChestFullNotice();
		}
		m_newBox = null;
		m_newBoxResult = 0;
	}
}
