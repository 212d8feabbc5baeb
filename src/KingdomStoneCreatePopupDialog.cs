/*
 * Shows a confirmation popup that places the given inventory items in preset slot positions, with
 * a kingdom stone name and localized warning text. SetData stores the confirm callback, fills the
 * labels and spawns one equip slot per item. OnClickButton runs the callback only when the confirm
 * button is the target, and closes the dialog on every click.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System;
using Assets;
using Assets.Script.Engine;

public class KingdomStoneCreatePopupDialog : DialogComponent
{
	public InventoryEquipSlot m_InventoryEquipSlotPrefeb;              //인벤 장비칸 프리팹
	
	public UILabel m_titleLabel;        //타이틀 라벨
	public UILabel m_kingdomstoneNameLabel;     //왕국석 이름 라벨
	public UILabel m_noticeLabel;       //설명 텍스트 라벨

	public UILabel m_confirmButtonLabel;             //확인 버튼 라벨 
	public UIButton m_confirmButton;         //확인 버튼

	public UIButton m_closeButton;           //닫기 버튼

	public GameObject[] m_equipSlotPos;						//장비슬롯 위치

	Action m_onClickConfirmButton;
	
	public void SetData(InventoryItem[] inventoryItems, string kingdomStoneName, Action onConfirmEvent)
	{
		// Stored before any button can be clicked; OnConfirmEvent skips a null callback.
		m_onClickConfirmButton = onConfirmEvent;
		SetLabels(kingdomStoneName);
		CreateEquipSlots(inventoryItems);
	}
	
	void SetLabels(string kingdomstoneName)
	{
		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Oblation);
		m_noticeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.KingdomStoneWarnningDesc);
		m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);

		m_kingdomstoneNameLabel.text = kingdomstoneName;
	}

	void CreateEquipSlots(InventoryItem[] items)
	{
		// Item i goes under m_equipSlotPos[i], so there must be at least as many positions as
		// items. Each call adds new slots and does not remove earlier ones.
		for (int i = 0; i < items.Length; i++)
		{
			InventoryEquipSlot obj = Instantiate(m_InventoryEquipSlotPrefeb) as InventoryEquipSlot;
			obj.transform.parent = m_equipSlotPos [i].transform;
			// Scale and local position are reset after reparenting so the slot sits exactly on its
			// anchor at unit size.
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
    
			obj.SetData(items[i], null);
		}
	}

	public void OnClickButton(GameObject target)
	{
		if (target == m_confirmButton.gameObject)
		{
			OnConfirmEvent();
		}
		// Runs for any target, including the confirm button, so confirming also closes the popup.
		OnCloseEvent();
	}

	void OnConfirmEvent()
	{
		if(m_onClickConfirmButton != null) {
			m_onClickConfirmButton();
		}
	}

	void OnCloseEvent()
	{
		fadeOutEffect(0);
	}
}
