/*
 * Shows a reward dialog by cloning renderer templates into a scroll grid and, when the confirm
 * button is clicked, running a stored callback before fading out. Each SetData overload sets the
 * title and confirm text, fills the grid and replaces ConFirmAction, so one of them should run
 * before the dialog is clicked.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GoodsRewardDialog : DialogComponent {

    /// <summary>
    /// Values are used as indexes into m_itemRenderer, so template order in the inspector must
    /// follow them.
    /// </summary>
    public enum GoodsRewardType
    {
        TYPE_TREASURECHEST,              // 보물상자
        TYPE_COSTUME,                    // 직업 변신권
        TYPE_GUILDRANKINGPOINT,          // 길드 랭킹 포인트
        TYPE_ITEM_COUPON,
    }

    public UILabel	m_TitleLabel;
    public UILabel  m_ConFirmLabel;
    public UIGrid m_scrollGrid;

    public UIButton m_ConFirmButton;

    // itemrenderer
    public GameObject[] m_itemRenderer;

    /// <summary>
    /// Replaced on every SetData; null is allowed and skipped on confirm.
    /// </summary>
    public System.Action ConFirmAction;

    private GoodsRewardType m_goodsRewardType;

    public void SetData(GoodsRewardType type, List<RewardInfo> list, Action conFirmAction = null)
    {
        m_goodsRewardType = type;
        m_TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxOpen);//"보물 상자";
        m_ConFirmLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);//"확인";

        // One clone per reward, and an empty list adds nothing. Names are zero-padded, so index 7
        // gives TreasureChestRenderer007.
        for (int index = 0; index < list.Count; index++)
        {
            GameObject targetObject = GameObject.Instantiate(m_itemRenderer[(int)GoodsRewardType.TYPE_TREASURECHEST].gameObject) as GameObject;
            targetObject.name = "TreasureChestRenderer" + index.ToString("000");
            // Scale is reset after parenting, so each clone uses unit local scale inside the grid
            // rather than a scale adjusted to keep its world size.
            targetObject.transform.parent = m_scrollGrid.transform;
            targetObject.transform.localScale = Vector3.one;

            // The template must carry a RewardItemRenderer, which receives the reward data.
            RewardItemRenderer rewardRenderer = targetObject.GetComponent<RewardItemRenderer>() as RewardItemRenderer;
            rewardRenderer.SetData(list[index]);
        }

        ConFirmAction = conFirmAction;
    }

    public void SetData(GoodsRewardType type, RewardInfo info, Action conFirmAction = null)
    {
        m_goodsRewardType = type;

        m_TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxOpen);
        m_ConFirmLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);

        GameObject targetObject = GameObject.Instantiate(m_itemRenderer[(int)GoodsRewardType.TYPE_TREASURECHEST].gameObject) as GameObject;
        targetObject.name = "TreasureChestRenderer" + 0.ToString("000");
        targetObject.transform.parent = m_scrollGrid.transform;
        targetObject.transform.localScale = Vector3.one;

        RewardItemRenderer rewardRenderer = targetObject.GetComponent<RewardItemRenderer>() as RewardItemRenderer;
        rewardRenderer.SetData(info);

        ConFirmAction = conFirmAction;
    }

    public void SetData(GoodsRewardType type, InventoryRenderer info, Action conFirmAction = null)
    {
        m_goodsRewardType = type;

        m_TitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.CostumeOpen);//"직업 변신권";
        m_ConFirmLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm);//"확인";

        const int COSTUME_COUNT = 3;
        // Always three costume clones, none of which is given data here.
        for (int index = 0; index < COSTUME_COUNT; index++)
        {
            GameObject targetObject = GameObject.Instantiate(m_itemRenderer[(int)GoodsRewardType.TYPE_COSTUME].gameObject) as GameObject;
            targetObject.name = "CostumeRenderer" + index.ToString("000");
            targetObject.transform.parent = m_scrollGrid.transform;
            targetObject.transform.localScale = Vector3.one;
        }

        ConFirmAction = conFirmAction;
    }

    public void OnButtonClick(GameObject target)
    {
        if(m_ConFirmButton.gameObject == target)
        {
            if (ConFirmAction != null)
            {
                ConFirmAction();
            }
        }

        // Any click routed here fades the dialog out, but only the confirm button runs the
        // callback.
        fadeOutEffect();
    }
}
