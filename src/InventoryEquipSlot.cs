using System;
using UnityEngine;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// A single item slot (icon, grade frame, level or count) used by the reward, synthesis, kingdom
/// stone and making dialogs. A click calls back with what the slot holds.
/// </summary>
public class InventoryEquipSlot : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_iconImage;
	public UISprite m_backGroundImage;
	public UISprite m_highGradeImage;
	public UILabel m_gradeLabel;
	public UILabel m_countLabel;
	public UILabel m_nameLabel;

	/// <summary>The working slot index the owning dialog gave this slot; passed back on a click.</summary>
	public int InventoryEquipedIndex { get; set; }

	private GachaData m_gachaData;
	private InventoryItem m_inventoryItem;
	private StackInventoryItem m_stackItem;
	private Action<GachaData, Transform> m_onGachaClick;
	private Action<int> m_onIndexClick;
	private Action<InventoryItem> m_onItemClick;
	private Action<StackInventoryItem> m_onStackItemClick;

	/// <summary>
	/// A reward entry; title is a string shown under the slot (EOF for none) and the callback
	/// opens a tooltip at the slot.
	/// </summary>
	public void SetData(GachaData data, UIStringDatas.StringData title, Action<GachaData, Transform> onClick)
	{
		EmptyData();
		m_gachaData = data;
		m_onGachaClick = onClick;
		SetIcon(data.iconURL, data.itemGrade, ItemCategory.Equip);
		if (data.itemInfo != null)
			SetIcon(data.itemInfo.IconID, data.itemInfo.Grade, data.itemInfo.NativeCategory);
		else if (data.stackItemInfo != null)
			SetIcon(data.stackItemInfo.IconID, data.stackItemInfo.Grade, ItemCategory.Equip);
		int count = data.gachaType == GachaType.Item ? 0 : (data.stackCount > 0 ? data.stackCount : data.number);
		SetLabel(m_countLabel, count > 1 ? "x" + count : string.Empty);
		SetLabel(m_nameLabel, title == UIStringDatas.StringData.EOF ? string.Empty : UIStringDatas.GetStringData(title));
	}

	/// <summary>An equipment item shown at a level; a click passes back InventoryEquipedIndex.</summary>
	public void SetData(ItemInfo info, int level, Action<int> onClick)
	{
		EmptyData();
		m_onIndexClick = onClick;
		SetIcon(info.IconID, info.Grade, info.NativeCategory);
		SetLabel(m_countLabel, level > 0 ? "+" + level : string.Empty);
	}

	public void SetData(InventoryItem item, Action<InventoryItem> onClick)
	{
		EmptyData();
		m_inventoryItem = item;
		m_onItemClick = onClick;
		SetIcon(item.Info.IconID, item.Info.Grade, item.Info.NativeCategory);
		SetLabel(m_countLabel, item.Level > 0 ? "+" + item.Level : string.Empty);
	}

	/// <summary>A stack item; with showCount the label reads owned/needed.</summary>
	public void SetData(StackItemTableID id, bool showCount, int needCount)
	{
		EmptyData();
		StackItemInfo info = StackItemTable.GetInfo(id);
		if (info == null)
			return;
		SetIcon(info.IconID, info.Grade, ItemCategory.Equip);
		StackInventoryItem owned = Assets.Script.Engine.Engine.Instance.InventoryManager.GetStackInventoryItem(id);
		int ownedCount = owned == null ? 0 : owned.Count;
		SetLabel(m_countLabel, showCount ? ownedCount + "/" + needCount : "x" + needCount);
	}

	public void SetData(StackInventoryItem item, Action<StackInventoryItem> onClick, bool showCount)
	{
		EmptyData();
		m_stackItem = item;
		m_onStackItemClick = onClick;
		SetIcon(item.Info.IconID, item.Info.Grade, ItemCategory.Equip);
		SetLabel(m_countLabel, showCount ? "x" + item.Count : string.Empty);
	}

	/// <summary>Clears the slot and its callbacks.</summary>
	public void EmptyData()
	{
		m_gachaData = null;
		m_inventoryItem = null;
		m_stackItem = null;
		m_onGachaClick = null;
		m_onIndexClick = null;
		m_onItemClick = null;
		m_onStackItemClick = null;
		if (m_iconImage != null)
			m_iconImage.SetTextureName(string.Empty);
		if (m_backGroundImage != null)
			m_backGroundImage.spriteName = UIDefines.SlotBGSlotImageSelect(GradeType.None, ItemCategory.Equip);
		if (m_highGradeImage != null)
			m_highGradeImage.spriteName = UIDefines.SlotHighGradeBGSelect(GradeType.None);
		SetLabel(m_gradeLabel, string.Empty);
		SetLabel(m_countLabel, string.Empty);
		SetLabel(m_nameLabel, string.Empty);
	}

	public void Dispose()
	{
		EmptyData();
		Destroy(gameObject);
	}

	void OnClick()
	{
		if (m_onGachaClick != null && m_gachaData != null)
			m_onGachaClick(m_gachaData, transform);
		if (m_onIndexClick != null)
			m_onIndexClick(InventoryEquipedIndex);
		if (m_onItemClick != null && m_inventoryItem != null)
			m_onItemClick(m_inventoryItem);
		if (m_onStackItemClick != null && m_stackItem != null)
			m_onStackItemClick(m_stackItem);
	}

	private void SetIcon(string iconID, GradeType grade, ItemCategory category)
	{
		if (m_iconImage != null)
			m_iconImage.SetTextureName(iconID);
		if (m_backGroundImage != null)
			m_backGroundImage.spriteName = UIDefines.SlotBGSlotImageSelect(grade, category);
		if (m_highGradeImage != null)
			m_highGradeImage.spriteName = UIDefines.SlotHighGradeBGSelect(grade);
		SetLabel(m_gradeLabel, grade == GradeType.None ? string.Empty : UIDefines.ItemGradeToColorCode(grade) + UIDefines.SystemGradeToDisplayGrade(grade));
	}

	private static void SetLabel(UILabel label, string text)
	{
		if (label != null)
			label.text = text;
	}
}
