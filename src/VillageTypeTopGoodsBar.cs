using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using UnityEngine;

/// <summary>
/// The village's top bar: the goods bar with the player's portrait, level and name, and the icons
/// of the time buffs, whose tooltip (with the time left) opens on a click.
/// </summary>
public class VillageTypeTopGoodsBar : TopGoodsBar
{
	[SerializeField]
	UITextureLoaderFromAssetBundle m_characterIcon;

	[SerializeField]
	UILabel m_levelLabel;

	[SerializeField]
	UILabel m_nameLabel;

	[SerializeField]
	BuffContainer m_buffContainer;

	/// <summary>
	/// Told false when the bar opens a dialog, so that the village menu slides away.
	/// </summary>
	public Action<bool> onShowDialog;

	readonly Dictionary<Handle, string> m_buffToolTips = new Dictionary<Handle, string>();

	TooltipRenderer m_buffToolTip;

	/// <summary>
	/// The buff icon whose tooltip is open; null when none.
	/// </summary>
	public Handle ClickedBuffHandle { get; private set; }

	public void SetData(Action<int> goShop, Assets.Script.VillageUI villageUI)
	{
		GoShop = index =>
		{
			if (onShowDialog != null)
			{
				onShowDialog(false);
			}
			goShop(index);
		};
	}

	public void SetCharacterIcon(int classID)
	{
		m_characterIcon.SetTextureName(UIUnitConverter.GetPCJobTextureName(classID));
	}

	public void SetCharacterInfo()
	{
		CreatureScript player = Engine.Instance.Player;
		m_levelLabel.text = Util.MakeReadableLevel(player.Stat.Level);
		m_nameLabel.text = player.Name;
	}

	public Handle AddUniqueBuffIcon(string iconURL, string toolTip)
	{
		Handle handle = m_buffContainer.AddUniqueBuffIcon(iconURL);
		if (handle != null)
		{
			m_buffToolTips[handle] = toolTip;
		}
		return handle;
	}

	public void RemoveBuffIcon(Handle handle)
	{
		m_buffContainer.RemoveBuffIcon(handle);
		m_buffToolTips.Remove(handle);
		if (handle == ClickedBuffHandle)
		{
			CloseBuffToolTip();
		}
	}

	public void RemoveAllBuffIcons()
	{
		foreach (Handle handle in m_buffToolTips.Keys)
		{
			m_buffContainer.RemoveBuffIcon(handle);
		}
		m_buffToolTips.Clear();
		CloseBuffToolTip();
	}

	/// <summary>
	/// Writes the time left above the open tooltip's text.
	/// </summary>
	public void ChangeBuffIconTime(string time)
	{
		if (m_buffToolTip != null)
		{
			m_buffToolTip.RefreshText(time);
		}
	}

	/// <summary>
	/// NGUI click on a buff icon: opens its tooltip below it.
	/// </summary>
	public void OnClickBuffIcon(GameObject target)
	{
		BuffComponent buff = target.GetComponentInParent<BuffComponent>();
		string toolTip;
		if (buff == null || !m_buffToolTips.TryGetValue(buff.m_uniqueHandle, out toolTip))
		{
			return;
		}

		CloseBuffToolTip();
		Vector3 position = target.transform.localPosition + m_buffContainer.transform.localPosition;
		m_buffToolTip = Engine.Instance.UIContainer.CreateTooltipRenderer(toolTip, (int)position.x, (int)position.y, true, true);
		ClickedBuffHandle = buff.m_uniqueHandle;
	}

	void CloseBuffToolTip()
	{
		if (m_buffToolTip != null)
		{
			m_buffToolTip.DisposeDialog();
			m_buffToolTip = null;
		}
		ClickedBuffHandle = null;
	}
}
