/*
 * Lets the player choose one dynamic option prefix for an inventory item. SetData fills the
 * labels, disables confirm and builds the option list from OptionChoiceTable, keyed by the item's
 * type, grade and region. Each row sends its toggle changes to OnSelectOptionRenderer, which
 * records the selected prefix and enables confirm. Each row's info button opens a
 * SelectOptionInfoDialog as a child of this dialog. Any handled click closes the dialog; a confirm
 * click first passes the recorded prefix to the callback.
 */
using UnityEngine;
using System;
using Assets.Script.Engine;

public class SelectOptionDialog : DialogComponent
{
	public SelectOptionRenderer	m_selectOptionRendererPrefab;
	public SelectOptionInfoDialog m_selectOptionInfoDialogPrefab;
	public UIGrid m_uiGrid;
	public UILabel m_titleLabel;
	public UILabel m_tipLabel;
	public UIButton m_confirmButton;
	public UILabel	m_confirmButtonLabel;
	public UIButton	m_closeButton;

	public ServerLibrary.Packets.InventoryItem m_targetItem;

	private	DynamicOptionPrefixType m_selectedPrefixType;

	private Action<DynamicOptionPrefixType> m_onConfirmAction;


	public void SetData(ServerLibrary.Packets.InventoryItem targetItem, Action<DynamicOptionPrefixType> onConfirm)
	{
		m_targetItem = targetItem;
		m_onConfirmAction = onConfirm;

		m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SelectOptionTitle);
		m_tipLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SelectOptionTip);
		m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SelectOptionConfirm);

		// With no item, the labels are set but no rows are built and the confirm button is left as
		// it was.
		if (m_targetItem == null)
		{
			Util.DevLog("마법재부여 타겟 아이템을 찾을 수 없음");
			return;
		}

		m_confirmButton.isEnabled = false;

		CreateOptionList();
	}

	private void CreateOptionList()
	{
		if (m_selectOptionRendererPrefab == null)
		{
			Util.DevLog("프리팹 연결 오류 : SelectOptionRenderer");
			return;
		}

		ItemType itemType = m_targetItem.Info.Type;
		GradeType gradeType = m_targetItem.Info.Grade;
		int regionID = m_targetItem.Info.RegionID;

		OptionChoiceInfo optionChoiceInfo = OptionChoiceTable.Get(itemType, gradeType, regionID);
		if (optionChoiceInfo == null)
		{
			Util.DevLogFormat("마법재부여 옵션 리스트를 찾을 수 없음 ( OptionChoiceTable ) itemType : {0}, grade : {1}, regionID : {2}", itemType, gradeType, regionID);
			return;
		}

		for (int i = 0; i < optionChoiceInfo.OptionInfos.Length; ++i)
		{
			int prefixIndex = (int)optionChoiceInfo.OptionInfos[i];

			// A prefix with no combine entry at set count 2 gets no row.
			ItemPrefixCombineValue combineValue = ItemPrefixCombineTable.Get(prefixIndex, 2);
			if (combineValue == null)
				continue;

			SelectOptionRenderer renderer = (SelectOptionRenderer)Instantiate(m_selectOptionRendererPrefab);
			renderer.transform.parent = m_uiGrid.transform;
			renderer.transform.localPosition = Vector3.zero;
			renderer.transform.localScale = Vector3.one;
			// Rows are named after the option index, so a skipped prefix leaves a gap, e.g.
			// Renderer0 then Renderer2.
			renderer.name = "Renderer" + i;

			renderer.SetData(optionChoiceInfo.OptionInfos[i], combineValue.m_prefixTypeText,
				OnSelectOptionRenderer, OnShowOptionInfo);
		}

		// The grid is laid out once, after all rows have been added.
		m_uiGrid.Reposition();
	}

	public void OnClickButton(UIButton targetButton)
	{
		if (m_confirmButton == targetButton)
		{
			OnSelectOptionConfirm();
		}

		// Confirm and any other routed button both disable confirm and fade the dialog out.
		m_confirmButton.isEnabled = false;

		fadeOutEffect(0);
	}

	private void OnSelectOptionConfirm()
	{
		if (m_onConfirmAction != null)
		{
			m_onConfirmAction(m_selectedPrefixType);
		}
	}

	private void OnSelectOptionRenderer(DynamicOptionPrefixType prefixType, bool val)
	{
		// A false toggle value stores the prefix, and a true value resets the selection to None. A
		// false report enables confirm; a true report disables it.
		m_selectedPrefixType = (val == false) ? prefixType : DynamicOptionPrefixType.None;

		m_confirmButton.isEnabled = (m_selectedPrefixType == DynamicOptionPrefixType.None) ? false : true;
	}

	private void OnShowOptionInfo(DynamicOptionPrefixType prefixType)
	{
		if (m_selectOptionInfoDialogPrefab == null)
		{
			Util.DevLog("프리팹 연결 오류 : SelectOptionInfoDialog");
			return;
		}

		// The dialog opens only if the item's DynamicOptionGroupID resolves; a null lookup shows
		// nothing.
		DynamicOptionGroupElement info = DynamicOptionGroupTable.GetElement(m_targetItem.DynamicOptionGroupID);
		if (info == null)
			return;

		SelectOptionInfoDialog dialog = (SelectOptionInfoDialog)Instantiate(m_selectOptionInfoDialogPrefab);
		dialog.transform.parent = transform;
		dialog.transform.localPosition = Vector3.zero;
		dialog.transform.localScale = Vector3.one;

		dialog.SetData(prefixType);
	}
}
