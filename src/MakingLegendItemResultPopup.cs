/*
 * Confirmation popup for crafting. SetData writes the title, the attribute notice, the cost and
 * the chosen options. The making button hands the recipe ID to the caller's callback, and any
 * button press fades the popup out.
 */
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using UnityEngine;

public class MakingLegendItemResultPopup : DialogComponent
{
    public UILabel m_titleLabel;
    public UILabel m_makingNoticeLabel;
    public UILabel m_optionTip;

    public UILabel[] m_selectedOptionLabels;
    public UIGrid m_uiGrid;

    public UILabel m_priceLabel;
    public UISprite m_purchaseTypeSprite;

    public UIButton m_makingButton;
    public UILabel m_makingButtonLabel;
    public UIButton m_closeButton;

    private ItemProducedInfo m_producedInfo;
    private int[] m_selectedOptionIDs;
    /// <summary>
    /// Receives the recipe's ItemProducedID when the player confirms.
    /// </summary>
    private System.Action<int> m_onConfirm;

    public void SetData(ItemProducedInfo producedInfo, int[] selectedOptionIDs, System.Action<int> onConfirm)
    {
        m_titleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingTitle);
        m_optionTip.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemSelectOptionTip, producedInfo.SelectDynamicOptionCount);
        m_makingButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingTitle);
        m_producedInfo = producedInfo;
        m_selectedOptionIDs = selectedOptionIDs;
        m_makingNoticeLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MakingLegendItemConfirmNotice,
            UIUnitConverter.GetLegendItemAttributeString(producedInfo.LegendType));

        m_purchaseTypeSprite.spriteName = UIUnitConverter.PurchaseTypeToIconImageString(producedInfo.NeedType);
        m_priceLabel.text = producedInfo.NeedCount.ToString("##,##0");
        m_onConfirm = onConfirm;
 
        SetOptionList();
    }

    /// <summary>
    /// Fills labels from the last one backwards, so option i goes to label length-1-i. With 3
    /// labels and 2 options, labels 2 and 1 show and label 0 stays hidden. An ID missing from
    /// ItemDynamicValueTable shows a lookup-failure text with that ID instead.
    /// </summary>
    private void SetOptionList()
    {
        var topIndex = m_selectedOptionLabels.Length - 1;

        for (var i = 0; i < m_selectedOptionLabels.Length; i++)
        {
            m_selectedOptionLabels[i].gameObject.SetActive(false);
        }

        for (var i = 0; i < m_selectedOptionIDs.Length; i++)
        {
            var labelIndex = topIndex - i;
            m_selectedOptionLabels[labelIndex].gameObject.SetActive(true);

            var dynamicOptionId = new ItemDynamicOptionID(m_selectedOptionIDs[i]);
            var optionInfo = ItemDynamicValueTable.GetOptionInfo(dynamicOptionId);
            if (optionInfo == null)
            {
                Util.DevLog("ItemDynamicValueTable 정보를 찾을 수 없음. ItemDynamicOptionID : " + m_selectedOptionIDs[i]);
                m_selectedOptionLabels[labelIndex].text = UIStringDatas.GetStringData(UIStringDatas.StringData.DataSearchingFailde) +
                                                  " ItemDynamicOptionID : " + m_selectedOptionIDs[i];
                continue;
            }
            m_selectedOptionLabels[labelIndex].text = optionInfo.GetDesc(false) + " " + optionInfo.GetValue(false);
        }
        // Asks the grid to lay out again now that label visibility has changed.
        m_uiGrid.repositionNow = true;        
    }

    /// <summary>
    /// Confirm fires only for the making button and only when a callback was given. The popup fades
    /// out on every button press, including after confirming.
    /// </summary>
    public void OnClickButton(GameObject targetObject)
    {
        if (targetObject == m_makingButton.gameObject && m_onConfirm != null)
        {
            m_onConfirm(m_producedInfo.ItemProducedID);
        }
        fadeOutEffect(0f);
    }
}
