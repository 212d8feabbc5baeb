/*
 * Shows a promotional dialog for a single item, set up from a serialized table keyed by shop table
 * ID. SetData finds the entry for the ID, or closes the dialog when the ID is not listed. It then
 * sets the background and price text and resizes and moves the buy button. In play mode the data
 * comes from asset bundles and the shop data. Outside play mode the background is loaded from
 * Resources and a placeholder price is shown. The dialog closes when a purchase finishes.
 */
using System;
using UnityEngine;

public class NoticeShopDialog : DialogComponent
{
    #region Serialize
    /// <summary>
    /// One table entry: x and y of purchaseButtonRect give the button's local position, and its
    /// width and height give the button's size.
    /// </summary>
    [Serializable]
    private struct NoticeShopData
    {
        public int shopTableId;
        public string backgroundTextureName;

        public Rect purchaseButtonRect;
        public Vector3 withDrawalButtonPos;
    }
    [SerializeField]
    private NoticeShopData[] noticeShopDatas;
    public UIButton m_closeButton;
    public UIButton m_withdrawnButton;
    public UIContainerProxy m_buyButton;
    public UITextureLoaderFromAssetBundle m_backgroundTexture;
    public Action m_OnDesposeDelegate;
    public UIToggle m_dontshowToggle;

    #endregion

    /// <summary>
    /// Holds the ID from the last SetData call; the buy click purchases this ID.
    /// </summary>
    private int _shopTabldId;
    private NoticeShopBuyProcess m_noticeShopBuyProcess;

    protected override void Awake()
    {
        m_noticeShopBuyProcess = new NoticeShopBuyProcess();
    }

    public void SetData(int shopTableId)
    {
        // On the iOS review server the withdrawal button is hidden.
        if (Assets.Script.Engine.Engine.ServerType == ServerLibrary.Packets.LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            m_withdrawnButton.gameObject.SetActive(false);
        }

        _shopTabldId = shopTableId;
        NoticeShopData noticeShopData;

        // An ID not in the table is logged in the editor, and the dialog closes without changing
        // its contents.
        if (!FindNoticeShopData(_shopTabldId, out noticeShopData))
        {
            Util.EditorLogError("Unknown shopTabldID: " + _shopTabldId);
            fadeOutEffect(0f);
            return;
        }

        string priceString = string.Empty;

        if (Application.isPlaying == true)
        {
            m_backgroundTexture.SetTextureName(noticeShopData.backgroundTextureName);

            var shopItemInfo = Assets.Script.Engine.Engine.Instance.ShopDataManager.GetShopItem(_shopTabldId);
            // When the shop item is missing, the price string stays empty.
            if (shopItemInfo != null)
            {
                priceString = shopItemInfo.Info.GetPriceString();
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(noticeShopData.backgroundTextureName))
            {
                // The texture name is appended to a fixed Resources folder path; an empty name
                // clears the texture.
                m_backgroundTexture.GetTexture().mainTexture = Resources.Load<Texture>("UI/CashStoreAndAttendTexture/" + noticeShopData.backgroundTextureName);
            }
            else
            {
                m_backgroundTexture.GetTexture().mainTexture = null;
            }
            priceString = "000,000";
        }

        m_buyButton.SetText(UIStringDatas.GetString(UIStringDatas.StringData.NoticeShopDialogPurchaseButtonFormat, priceString));
        // Purchase Button Size
        var buttonRect = noticeShopData.purchaseButtonRect;
        var widget = m_buyButton.GetComponentInChildren<UIWidget>();
        // The rect's width and height are passed as both the minimum and the maximum size, so the
        // widget ends up exactly that size. For example, a 300 by 100 rect gives a 300 by 100
        // widget.
        NGUIMath.ResizeWidget(widget,
            widget.pivot,
            widget.transform.position.x,
            widget.transform.position.y,
            (int)buttonRect.width,
            (int)buttonRect.height,
            (int)buttonRect.width,
            (int)buttonRect.height);
        // Only x and y are replaced; the widget keeps its current z.
        var buttonPos = widget.transform.localPosition;
        buttonPos.x = buttonRect.x;
        buttonPos.y = buttonRect.y;
        widget.transform.localPosition = buttonPos;
        // The collider is rebuilt to match the new widget size, so clicks land on the resized
        // area.
        NGUITools.UpdateWidgetCollider(m_buyButton.gameObject);
    }

    private bool FindNoticeShopData(int shopTabldId, out NoticeShopData noticeShopData)
    {
        // The first entry with a matching ID is used.
        for (int i = 0; i < noticeShopDatas.Length; ++i)
        {
            if (noticeShopDatas[i].shopTableId == shopTabldId)
            {
                noticeShopData = noticeShopDatas[i];
                return true;
            }
        }

        // When no entry matches, a default entry is returned; callers must check the return value.
        noticeShopData = new NoticeShopData();
        return false;
    }

    public void OnButtonClick(GameObject target)
    {
        if (target == m_closeButton.gameObject)
        {
            fadeOutEffect(0f);
        }
        else if (target == m_withdrawnButton.gameObject)
        {
            Assets.Script.Engine.Engine.Instance.UIContainer.ShowWithdrawalWebView();

        }
        else if (target == m_buyButton.button.gameObject)
        {
            // Buys the ID stored by SetData; ProcessEnd then closes the dialog.
            m_noticeShopBuyProcess.TryPurchaseItem(_shopTabldId, ProcessEnd);
        }
    }

    public void OnToggleDontShow()
    {
        if (m_dontshowToggle.value)
        {
            fadeOutEffect(0f);
        }
    }

    void ProcessEnd()
    {
        this.fadeOutEffect(0f);
    }

    public bool DoNotShowState()
    {
        return m_dontshowToggle.value;
    }

    /// <summary>
    /// Shows or hides the don't-show toggle, leaving its value as it is.
    /// </summary>
    public void ShowCRMToggleState(bool state)
    {
        m_dontshowToggle.gameObject.SetActive(state);
    }
}
