/*
 * Shows the result of one item level-up: the old and new level and value. When closed, it reopens
 * the level-up dialog for the same item as long as the grade's max level is not yet reached.
 * SetData must run first, because CloseDialog reads the item and flag it stores.
 */
using System;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class ItemLevelUpSuccessDialog : DialogComponent
{
    public UILabel m_titleLabel;                    // 타이틀
    public UILabel m_infoTitleLabel;                // Exp 타이틀
    public UILabel m_confirmButtonLabel;            // 구입버튼 라벨
    public UILabel m_oldLevelLabel;
    public UILabel m_newLevelLabel;
    public UILabel m_valueKindLabel;
    public UILabel m_oldValueLabel;
    public UILabel m_newValueLabel;
    public InventoryRenderer m_inventoryRendererPrefeb;             // 인벤토리 렌더러 (보상)
    public UIButton m_confirmButton;
    
    private InventoryRenderer m_itemSlot;
    private InventoryItem m_targetItem;
    private Boolean m_levelUpPossible; 
    
    protected override void Start()
    {
        base.Start();
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LevelUpSuccess);
        m_infoTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.UpgradeLevel);
        m_confirmButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);
    }
    
    public void SetData(InventoryItem item)
    {
        if (m_itemSlot == null)
        {
            // The slot renderer is built on the first call only and reused after that, placed 40
            // units above the dialog's center.
            m_itemSlot = Instantiate<InventoryRenderer>(m_inventoryRendererPrefeb);
            m_itemSlot.transform.parent = transform;
            m_itemSlot.transform.localScale = Vector3.one;
            m_itemSlot.transform.localPosition = new Vector3(0.0f, 40.0f, 0.0f);
        }

        // True while the grade's max level exceeds the item's level; with max 10 and level 10 it
        // is false, so "(Max)" is shown and closing opens nothing more.
        m_levelUpPossible = ItemMaxLevelHelper.GetMaxItemLevel(item.Info.Grade) > item.Level;
        m_targetItem = item;
        m_itemSlot.setData(item, null);
        // item.Level already holds the new level, so the old one is Level - 1: Level 1 shows "0"
        // and Level 3 shows "+2".
        m_oldLevelLabel.text = (item.Level - 1) == 0 ? "0" : "+" + (item.Level - 1);
        m_newLevelLabel.text = "+" + item.Level + (m_levelUpPossible ? string.Empty : "(Max)");
        m_valueKindLabel.text = item.ValueTypeString;
        m_oldValueLabel.text = item.PrevTotalLevelValue.ToString();
        // The bracketed hex prefix is an NGUI color tag applied to the new value.
        m_newValueLabel.text = "[9edb1e]" + (item.GetValue() + item.LevelValue).ToString();
    }

    public void CloseDialog()
    {
        // 레벨업이 가능할때만
        if (m_targetItem != null && m_levelUpPossible)
        {
            // 한번더 레벨업 다이얼로그를 띄운다.
            Engine.Instance.UIContainer.CreateItemLevelupDialog(m_targetItem, true);
        }
        // The fade starts with no delay, after the follow-up dialog has been requested.
        fadeOutEffect(0.0f);
    }
}
