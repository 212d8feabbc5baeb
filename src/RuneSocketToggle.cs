/*
 * A single rune socket slot shows its equipped rune icon, its empty or "can equip" state and a
 * highlight for newly set runes. SetData first clears the slot to empty, then fills it in when a
 * valid rune ID is given. Clicks are passed to the owner's callback with the slot index, and only
 * while the slot has no rune.
 */
using System;
using UnityEngine;
using ServerLibrary.Packets;


public class RuneSocketToggle : MonoBehaviour
{
	public UITextureLoaderFromAssetBundle m_runeIcon;
	public UITextureLoaderFromAssetBundle m_equippedRuneIcon;
	public UISprite m_outLineSprite;
	public UISprite m_slotBG;
	public UISprite m_isEmptyDiaplaySprite;
	public UISprite m_isPossibleToEquip;
	public StackItemTableID m_equipedRune = StackItemTableID.Invalid;
	public UIToggle m_toggle;
	public UIButton m_uiButton;
	public TweenScale m_roofTweenScale;
	public TweenAlpha m_roofTweenAlpha;
	public GameObject m_effect;
	private Action<byte> OnClick;
	
	private byte m_slotIndex;
	private bool m_isEmptySlot = true;

	public bool IsEmptySlot
	{
		get { return m_isEmptySlot; }
	}
	
	public StackItemTableID GetStackItemTableID
	{
		get { return m_equipedRune; }
	}

	public void SetData(int slotIndex, InventoryItem targetItem, StackItemTableID item, bool isNew
		, Action<byte> clickToggle)
	{
		// The special outline and background are applied before clearing, and SetEmptySlot does
		// not touch those sprites, so the styling remains.
		if (slotIndex == (int)SocketRuneHole.Special && targetItem.Info.Type == ItemType.Weapon)
		{
			IsSpecialRune();
		}

		SetEmptySlot();
		// The index is stored as a byte, which is what the click callback receives.
		m_slotIndex = (byte)slotIndex;
		m_equipedRune = item;
		OnClick = clickToggle;
		// An invalid rune ID leaves the slot empty with its button disabled and no icon.
		if (item == StackItemTableID.Invalid)
		{
			return;
		}
		var itemInfo = StackItemTable.GetInfo(item);
		m_isEmptySlot = false;
		m_equippedRuneIcon.SetTextureName(itemInfo.IconID);
		
		if (isNew) {
			m_effect.SetActive(true);
		}
	}

	public void IsSpecialRune()
	{
		m_outLineSprite.spriteName = "small_item_06";
		m_slotBG.spriteName = "rune_back1";
	}

	public void SetToggleState(bool state)
	{
		m_toggle.value = state;
	}

	private void SetEmptySlot()
	{
		m_uiButton.isEnabled = false;
		m_isEmptySlot = true;
		m_isPossibleToEquip.alpha = 0f;
		m_runeIcon.SetTextureName(string.Empty);
		m_equippedRuneIcon.SetTextureName(string.Empty);
		m_effect.SetActive(false);
	}

	public void OnButtonClick()
	{
		if (m_equipedRune != StackItemTableID.Invalid)
		{
			return;
		}
		if (OnClick != null)
		{
			OnClick(m_slotIndex);
		}
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public void ButtonEnable(bool state)
	{
		m_uiButton.isEnabled = state;
		if (IsEmptySlot)
		{
			// The "can equip" hint appears only on empty slots; filled slots just get their button
			// state and tween changes.
			m_isPossibleToEquip.alpha = state ? 1 : 0;
		}
		m_roofTweenScale.enabled = state;
		m_roofTweenAlpha.enabled = state;
	}
}
