/*
 * Binds shop items to a fixed set of buy buttons by index. Each button shows the formatted price
 * when its item can be bought; otherwise it is disabled and labelled sold out. A click is matched
 * to its button index and reported as that item's shop table ID. The placement helpers hide every
 * button, then show and reposition individual buttons from stored layout data.
 */
using System;
using UnityEngine;
using ServerLibrary.Packets;

public class MultipleCRMDatas : MonoBehaviour
{
    public UIButton[] m_buyButtons;
    public UILabel[] m_buyButtonLabels;
    private ShopItemInfo[] m_datas;
    public Action<int> m_buyButtonClick;

    /// <summary>
    /// Passing no callback keeps the current one, which is how Refresh rebinds without clearing it.
    /// </summary>
    public void SetData(ShopItemInfo[] datas,Action<int> callBack = null)
    {
        if(callBack != null)
        {
            m_buyButtonClick = callBack;
        }

        m_datas = datas;
        // The length of datas drives the loop, so it must not be longer than m_buyButtons or
        // m_buyButtonLabels.
        for (int i = 0; i < datas.Length; ++i)
        {
            ServerLibrary.Packets.ShopProductStateInfo stateInfo = new ServerLibrary.Packets.ShopProductStateInfo();
            datas[i].GetShopProductStateInfo(out stateInfo);

            bool canBuy = stateInfo.CanBuyProduct();
            if (m_buyButtons[i] != null && m_buyButtonLabels[i] != null)
            {
                var price = datas[i].GetPriceString();
                var text = UIStringDatas.GetString(UIStringDatas.StringData.NoticeShopDialogPurchaseButtonFormat, price); 
                m_buyButtons[i].isEnabled = canBuy;

                m_buyButtonLabels[i].text = canBuy ? text : "SOLD OUT";
            }
        }
    }

    public void Refresh()
    {
        SetData(m_datas);
    }

    public void OnButtonClick(GameObject target)
    {
        // Button i always maps to m_datas[i], and the loop keeps checking the remaining buttons
        // after a match.
        for (int i = 0; i < m_buyButtons.Length; i++)
        {
            if (target == m_buyButtons[i].gameObject && m_buyButtonClick != null)
            {
                m_buyButtonClick(m_datas[i].ShopTableID);
            }
        }
    }

    public void DisableAllButton()
    {
        foreach (var button in m_buyButtons)
        {
            button.gameObject.SetActive(false);
        }

    }
    public void SetButtonPlacement(int i, MultipleCRMBtnPlacementData.BtnPlacementInfo placementInfo)
    {
        // Indices past the last button are ignored, so layouts beyond the button count have no
        // effect.
        if (m_buyButtons.Length <= i)
        {
            return;
        }

        m_buyButtons[i].gameObject.SetActive(true);

        m_buyButtons[i].transform.localPosition = placementInfo.m_btnPos;
        BoxCollider boxCollider = m_buyButtons[i].GetComponentInChildren<BoxCollider>();

        boxCollider.size = placementInfo.m_boxColliderSize;

        // A custom disabled sprite also resizes every child sprite to the collider size, truncated
        // to whole numbers. For example, a 200.5 by 80 collider gives sprites 200 wide and 80
        // high.
        if (placementInfo.m_disableString != string.Empty)
        {
            m_buyButtons[i].disabledSprite = placementInfo.m_disableString;

            var childUISprites = m_buyButtons[i].GetComponentsInChildren<UISprite>();
            foreach (var childSprite in childUISprites)
            {
                childSprite.height = (int)placementInfo.m_boxColliderSize.y;
                childSprite.width = (int)placementInfo.m_boxColliderSize.x;
            }
        }
    }
}
