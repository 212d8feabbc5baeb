/*
 * Shows a promotional dialog that offers several shop items at once. SetData loads the background,
 * looks up each shop ID's item info for the buy buttons, and then applies the button layout stored
 * under the data's placement key. A buy click starts the purchase flow; when that flow ends, the
 * buttons are rebound so their price and sold-out state are refreshed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultipleCRMDialog : DialogComponent
{
    #region Serialize Field
    public MultipleCRMDatas m_multipleCRMData;

    public UIButton m_closeButton;
    public UIButton m_withdrawalButton;

    public UILabel m_withDrawalInfoLabel;
    public UILabel m_todayDonotShowToggleLabel;

    public UITextureLoaderFromAssetBundle m_backgroundTexture;
    public UIToggle m_dontShowToggle;

    public Action m_onDesposeDelegate;

    #endregion

    public MultipleCRMBtnPlacementData MultipleCrmBtnPlacementData;

    private NoticeShopBuyProcess m_packetProcess;

    protected override void Awake()
    {
        m_packetProcess = new NoticeShopBuyProcess();
    }

    public void SetData(MultipleCRMDataTable.MultipleCRMElements data)
    {
        // Each SetData call creates a new purchase process, replacing the one made in Awake.
        m_packetProcess = new NoticeShopBuyProcess();
        m_backgroundTexture.SetTextureName(data.BackGroundURL);
        SetPrice(data.ShopIds.ToArray());
        ButtonPlacement(data);
    }

    private void SetPrice(int[] shopIDs)
    {
        List<ShopItemInfo> shopItemInfoList = new List<ShopItemInfo>();
        for (int i = 0; i < shopIDs.Length; i++)
        {
            // The result is dereferenced directly, so every ID must exist in the shop data.
            var shopItemInfo = Assets.Script.Engine.Engine.Instance.ShopDataManager.GetShopItem(shopIDs[i]);
            shopItemInfoList.Add(shopItemInfo.Info);
        }

        m_multipleCRMData.gameObject.SetActive(true);
        m_multipleCRMData.SetData(shopItemInfoList.ToArray(), PurchaseButtonClick);
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == m_closeButton.gameObject)
        {
            fadeOutEffect(0f);
        }
        else if (target == m_withdrawalButton.gameObject)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.ShowWithdrawalWebView();
        }

    }

    public void OnToggleDontShow()
    {
        // Checking the toggle closes the dialog at once; unchecking it does nothing.
        if (m_dontShowToggle.value)
        {
            fadeOutEffect(0f);
        }
    }

    public bool DoNotShowState()
    {
        return m_dontShowToggle.value;
    }

    public void PurchaseButtonClick(int shopTableID)
    {
        m_packetProcess.TryPurchaseItem(shopTableID, ProcessEnd);
    }

    void ProcessEnd()
    {
        m_multipleCRMData.Refresh();
    }

    void ButtonPlacement(MultipleCRMDataTable.MultipleCRMElements data)
    {
        // With an unknown key the buttons keep the layout they already have.
        var placementInfo = MultipleCrmBtnPlacementData.GetMutipleInfo(data.PlacementKey);
        if (placementInfo == null)
        {
            return;
        }

        // All buttons are hidden first, so only the buttons that have a stored layout are shown
        // again.
        m_multipleCRMData.DisableAllButton();
        
        for (int i = 0; i < placementInfo.m_placementInfos.Count; i++)
        {
            m_multipleCRMData.SetButtonPlacement(i, placementInfo.m_placementInfos[i]);
        }
    }
}
