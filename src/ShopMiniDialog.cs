/*
 * Builds a small shop dialog for one link-shop type. SetData loads that type's items from
 * LinkShopTable and creates one ShopRenderer per item under the scroll grid. The best flag goes to
 * every item whose RequireMinLevel equals the lowest minimum level the player already meets. The
 * dialog fades in on Awake; the close button fades it out and then destroys it, and OnDisable runs
 * the close callback passed to SetData. After a purchase, queued rewards are shown one dialog at a
 * time, each opening the next when it is disposed.
 */
using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

//===================================================================================
// 게임 상점 다이얼로그입니다.
//===================================================================================
public class ShopMiniDialog : ShopBaseDialog
{
    //-------------------------------------------------------------------------
    // Public Field
    //-------------------------------------------------------------------------
    public UIPanel _scrollViewPanel;					// 스크롤 뷰를 가진 패널
    public UIGrid _scrollViewGrid;						// 스크롤 뷰 그리드
    /// <summary>
    /// Template only: CreateShopRenderer instantiates a copy of it for each item and never shows it
    /// directly.
    /// </summary>
    public ShopRenderer _shopRenderer;					// 상점 아이템 렌더러 (스크롤 뷰 안에 배치되는 렌더러입니다)

    //-------------------------------------------------------------------------
    // Public Field - Prefeb
    //-------------------------------------------------------------------------
    public TopGoodsBar m_topGoodsBarPrefeb;					// 재화 바

    //-------------------------------------------------------------------------
    // Public Field - Widget
    //-------------------------------------------------------------------------
    public UIButton m_closeButton;							// 닫기 버튼
    public UIButton m_infoButton;							// 출금 안내 웹뷰 버튼
    public UILabel m_infoButtonLabel;						// 안내 버튼 텍스트
    public UILabel m_withDrawalInfoStr;						// 출금에 대한 정보 다이얼로그
    public UILabel m_titleInfoLabel;						// 상점 이용의 종류에 대한 상단 라벨입니다.
    public Action<bool> ShowSystemDialog;					// 상점으로 이동할 때 시스템 다이얼로그를 출력하는 이벤트

    //-------------------------------------------------------------------------
    // Protected field
    //-------------------------------------------------------------------------
	protected UIScrollView _scrollViewTarget;                   // 목표 스크롤

    //-------------------------------------------------------------------------
    // Private Field
    //-------------------------------------------------------------------------
    private LinkShopInfo.ShopLinkType m_shopLinkType;	// 링크 상점 타입
    /// <summary>
    /// Set by SetData and run from OnDisable, so it also fires when selfDestroyDialog destroys the
    /// dialog.
    /// </summary>
    private Action OnCloseEvent;

    //-------------------------------------------------------------------------
    // Private Field - prefeb
    //-------------------------------------------------------------------------
    private List<ShopRenderer> m_rendererList = new List<ShopRenderer>();		// 렌더러입니다.
    /// <summary>
    /// Replaced on each SetData call; CreateShopRenderer reads it, so it must be filled first.
    /// </summary>
    private List<WrapShopItemInfo> m_shopItemInfos = new List<WrapShopItemInfo>();  // 상품 정보 리스트
    #region Monobehaviour

    /// <summary>
    /// 상점 다이얼로그가 켜질때
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        var tweenAlpha_ = TweenAlpha.Begin(this.gameObject, 0.2f, 1f);
        tweenAlpha_.method = UITweener.Method.EaseIn;
        // Setting from to 0 after Begin makes the fade start fully transparent and rise to 1 over
        // 0.2 seconds.
        tweenAlpha_.from = 0f;

        m_infoButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.ShopInfoButton);
    }

    /// <summary>
    /// 다이얼로그가 꺼질 때
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();

        // The callback is optional, and it is still null if the dialog is disabled before SetData
        // has run.
        if (OnCloseEvent != null)
        {
            OnCloseEvent();
        }
    }
    #endregion

    #region public

    /// <summary>
    /// 다이얼로그 셋팅
    /// </summary>
    /// <param name="linkType"></param>
    public void SetData(LinkShopInfo.ShopLinkType linkType, string titleString, Action onCloseEvent)
    {
        /// 리뷰 서버에서는 출금 안내를 숨깁니다.
        if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            // Both the info button and the withdrawal text are hidden here, and nothing in this
            // class shows them again.
            m_infoButton.gameObject.SetActive(false);
            m_withDrawalInfoStr.gameObject.SetActive(false);
        }

        m_shopLinkType = linkType;
        OnCloseEvent = onCloseEvent;
        m_titleInfoLabel.text = titleString;
        m_shopItemInfos = LinkShopTable.GetShopItemInfoList(m_shopLinkType);

        // Runs last because it reads m_shopItemInfos, which the line above has just loaded.
        CreateShopRenderer();
    }

    #endregion

    //----------------------------------------------- Private -------------------------------------------------------
    #region private

    /// <summary>
    /// 상점 아이템 렌더러 생성
    /// </summary>
    private void CreateShopRenderer()
    {
        int level = Engine.Instance.PlayerInfo.Level.RawValue;
        // int.MaxValue marks that no item was found yet; if the player meets no item's level, no
        // real level equals it and no renderer is flagged.
        int bestLevelItem = int.MaxValue;

        for (int i = 0; i < m_shopItemInfos.Count; i++)
        {
            // For player level 15 and items requiring 10, 20 and 5, the value goes 10, then 20 is
            // skipped because it is above 15, then 5. Every item requiring 5 is flagged.
            if (m_shopItemInfos[i].Info.RequireMinLevel <= level && m_shopItemInfos[i].Info.RequireMinLevel < bestLevelItem)
                bestLevelItem = m_shopItemInfos[i].Info.RequireMinLevel;
        }
       
        // Destroys the renderers from an earlier SetData so that repeated calls do not stack
        // cards.
        DestroyRenderer();

        // Unity's Destroy takes effect at the end of the frame, so old children are detached now
        // to keep the grid layout to the new cards only.
        _scrollViewGrid.transform.DetachChildren();

        if (m_shopItemInfos.Count > 0)
        {
            for (int i = 0; i < m_shopItemInfos.Count; i++) // 총 갯수만큼 렌더러를 만듬
            {
                ShopRenderer shopRenderer = Instantiate(_shopRenderer) as ShopRenderer;
                m_rendererList.Add(shopRenderer);

                // The index is zero-padded, so i = 7 gives "ShopRenderer007" and the names sort in
                // creation order.
                shopRenderer.name = "ShopRenderer" + i.ToString("000");
                // The parent is set before scale and position so that both are local to the grid.
                shopRenderer.transform.parent = _scrollViewGrid.transform;
                shopRenderer.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                shopRenderer.transform.localPosition = Vector3.zero;
                // OnShopClick receives the ShopTableID chosen by the renderer's click handler.
                shopRenderer.SetData(m_shopItemInfos[i], (m_shopItemInfos[i].Info.RequireMinLevel == bestLevelItem) ? true : false, OnShopClick);
            }

			// Runs only when at least one card was created.
			scrollViewpositionReset();
        }
    }
    /// <summary>
    /// 스크롤뷰 포지션을 0으로.
    /// </summary>
    public void scrollViewpositionReset()
    {
        _scrollViewGrid.Reposition();
        // Reposition lays out the grid now, and repositionNow asks it to lay out again on a later
        // update.
        _scrollViewGrid.repositionNow = true;

        _scrollViewTarget = _scrollViewPanel.transform.GetComponent<UIScrollView>();
        // A drag amount of (0, 0) moves the content back to its starting edge without updating the
        // scrollbars.
        _scrollViewTarget.SetDragAmount(0f, 0f, updateScrollbars: false);
    }

    /// <summary>
    /// 렌더러를 파괴합니다.
    /// </summary>
    private void DestroyRenderer()
    {
        for (int i = 0; i < m_rendererList.Count; i++)
        {
            ShopRenderer renderer = m_rendererList[i];
            renderer.Dispose();
        }
        // Cleared so that the list holds no references to destroyed renderers.
        m_rendererList.Clear();
    }
    #endregion
    //-------------------------------------------- Event --------------------------------------------
    # region Event

    /// <summary>
    /// 버튼 클릭에 대한 이벤트 처리를 합니다.
    /// </summary>
    /// <param name="target">target gameobject</param>
    public void OnButtonClick(GameObject target)
    {
        if (target == m_closeButton.gameObject)
        {
            // Closing starts the fade; destruction happens only when the tween finishes.
            fadeoutEffect();
        }
        else if (target == m_infoButton.gameObject)
        {
            Engine.Instance.UIContainer.ShowWithdrawalWebView(null);
        }
    }
    #endregion

    /// <summary>
    /// 보상의 처리입니다.
    /// </summary>
    protected override void ShowReward()
    {
        // An empty queue ends the chain of reward dialogs.
        if (m_rewardElements.Count == 0)
        {
            return;
        }

        var reward = m_rewardElements.Dequeue();

        var rewardDialog = Engine.Instance.UIContainer.CreateItemRewardCompleteDialog(GetItemCause.Buy, reward);
        // Each reward dialog calls ShowReward again when it is disposed, so three queued rewards
        // appear as three dialogs one after another.
        rewardDialog.OnDispose += ShowReward;
    }

    /// <summary>
    /// 상품을 구매한 후 결과를 출력합니다.
    /// </summary>
    /// <param name="resultProduct"></param>
    protected override void RecieveItemProcess(ShopResultProduct resultProduct)
    {
        // The base processing runs before the reward queue is read.
        base.RecieveItemProcess(resultProduct);

        ShowReward();

        // Shows a notice only when at least one mailbox entry came back.
        if (resultProduct.MailBoxInfos.Length > 0)
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(0, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.ResultSendToMailBox));
        }

        // The item is looked up by the table ID the buy process recorded as selected.
        WrapShopItemInfo wrapShopItem = Engine.Instance.ShopDataManager.GetShopItem(m_shopBuyProcess.SelectedShopTableID);
        UIRecieveItemResult(resultProduct, wrapShopItem.Info);
    }

    /// <summary>
    /// 다이얼로그 사라지는 효과
    /// </summary>
    private void fadeoutEffect()
    {
        var tweenAlpha_ = TweenAlpha.Begin(this.gameObject, 0.2f, 0f);
        tweenAlpha_.method = UITweener.Method.EaseOut;
        tweenAlpha_.eventReceiver = this.gameObject;
        // The method is called by its name as a string, so renaming selfDestroyDialog silently
        // breaks the close.
        tweenAlpha_.callWhenFinished = "selfDestroyDialog";
    }

    /// <summary>
    /// 셀프 파괴
    /// </summary>
    private void selfDestroyDialog()
    {
        // Destroying the object also disables it, which triggers OnDisable and the close callback.
        Destroy(this.gameObject);
    }
}
