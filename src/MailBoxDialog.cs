/*
 * Shows a mailbox dialog with one tab per mail category, and claims mail rewards from the game
 * server either one at a time or for a whole category. Awake builds the tabs and selects the first
 * one that has mail. Switching tabs pulls that category's list from the shared MailBoxManager,
 * sorts it newest first and feeds it to the wrap-content scroll view. A row click stores the mail
 * number in m_receiveMailBoxIndex and then either opens a choice dialog or sends a receive
 * request. Each confirm packet carries new totals, so rewards are worked out as the new total
 * minus the current inventory value, queued, and shown one notice at a time before the totals are
 * written back.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameDefines;

using MailBoxInfo = ServerLibrary.Packets.MailBoxInfo;

public class MailBoxDialog : DialogComponent
{
	/// <summary>
	/// Seconds the refresh button stays locked after a mail list reload. Update counts it down in
	/// whole steps.
	/// </summary>
	private const float m_refreshStateTime = 10f;

	public UIWrapContentEx scrollViewWrap;

	public TopGoodsBar TopGoodsBarPrefeb;

	public UIButton receiveAllButton;

	public UIButton refreshButton;

	public UILabel infoLabel;

	public TabContainer tabContainer;

	public UILabel recieveAllButtonLabel;

	public UILabel m_emptyLabel;

	protected UIScrollView m_scrollViewTarget;

	/// <summary>
	/// Mails of the selected tab in display order. The scroll view rows index into this list by
	/// their real index.
	/// </summary>
	List<MailBoxInfo> m_mailInfos = new List<MailBoxInfo>();

	/// <summary>
	/// Reward notices waiting to be shown. ShowReward pops one per closed notice.
	/// </summary>
	private Queue<RewardInfo> m_rewardElements = new Queue<RewardInfo>();

	private MailBoxManager mailboxManager;

	public Action OnClose;

	public Action<bool> dialogShow;

	public Action<int> ShopDialog;

	private TopGoodsBar m_topGoodsBar;

	/// <summary>
	/// Set by the name-change and jewelry flows, whose dialogs call RemoveRenderer directly. When
	/// it is set, RemoveRenderer also marks the mail as received in the manager.
	/// </summary>
	private bool isNotStackItem;

	private float m_timeChecker;

	/// <summary>
	/// Seconds left on the refresh lock. A value of zero or less means the lock is not running.
	/// </summary>
	private float m_refreshButtonCooltime = -1;

	/// <summary>
	/// Mail number of the request in progress. The response and failure handlers reset it to -1.
	/// </summary>
	private long m_receiveMailBoxIndex;

	/// <summary>
	/// Category sent with the receive-all request. The response clears this category, even if the
	/// user has changed tabs since.
	/// </summary>
	private MailBoxCategory m_allRecieveCategory;

    protected override void Awake()
    {
        TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.05f, 1f);
        tweenAlpha.from = 0f;
        tweenAlpha.method = UITweener.Method.EaseOut;
        tweenAlpha.eventReceiver = gameObject;
        tweenAlpha.callWhenFinished = "FadeInFinished";

        mailboxManager = Engine.Instance.MailBoxManager;
        setDefault();

        recieveAllButtonLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AllReceive);
        infoLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.AllMailKeep30Days);

        // Tabs are added in enum order. Elsewhere, selectedTabbuttonIndex is cast straight to
        // MailBoxCategory, so a tab's position must equal its enum position.
        var mailboxList = (MailBoxCategory[])System.Enum.GetValues(typeof(MailBoxCategory));

        m_emptyLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MailBoxEmptyStr);
        m_emptyLabel.gameObject.SetActive(false);
        receiveAllButton.isEnabled = false;

        for(int i = 0, iCount = mailboxList.Length; i < iCount; i++)
        {
            // The switch matches on the enum member's name. A category not listed here still gets
            // a tab, with an empty title.
            var value = mailboxList.GetValue(i).ToString();
            var mailBoxTabName = string.Empty;
            switch (value)
            {
                case "Presents":
                    mailBoxTabName = UIStringDatas.GetStringData(UIStringDatas.StringData.PresentsBox);
                    break;
                case "Tickets":
                    mailBoxTabName = UIStringDatas.GetStringData(UIStringDatas.StringData.Ticket);
                    break;
                case "SubContentsTickets":
                    mailBoxTabName = UIStringDatas.GetStringData(UIStringDatas.StringData.SubContentsTicket);
                    break;
                case "Gachas":
                    mailBoxTabName = UIStringDatas.GetStringData(UIStringDatas.StringData.ItemName);
                    break;
                case "Auction":
                    // When the local formula value is 0, continue skips AddTabbutton, so no
                    // Auction tab is created.
                    if (LocalFormulaTable.Get(LocalFormulaDataTitle.UIControl_Mail_AuctionTab).Value == 0)
                        continue;
                    mailBoxTabName = UIStringDatas.GetStringData(UIStringDatas.StringData.AuctionLabel);
                    break;
                default:
                    break;
            }

            tabContainer.AddTabbutton(mailBoxTabName);
        }
        tabContainer.OnTabSelected += tabButtonChange;
        // Picks the starting tab before tabButtonChange is subscribed? No: the handler is attached
        // first, so the selection set here can load the list straight away.
        ToggleStateChange();

        InitDepth();

        // Rows are filled lazily: the wrap content calls this for each recycled row as it scrolls.
        scrollViewWrap.onInitializeItem = OnInitializeItemRenderer;
    }

    void OnInitializeItemRenderer(GameObject go, int wrapIndex, int realIndex, object data)
    {
        // realIndex can come in negative, so its absolute value is used as the list index. Rows
        // past the end of m_mailInfos, or rows without a MailBoxListRenderer, are hidden rather
        // than bound.
        realIndex = Mathf.Abs(realIndex);
        var renderer = go.GetComponent<MailBoxListRenderer>();
        if(renderer == null || m_mailInfos.Count <= realIndex)
        {
            go.SetActive(false);
            return;
        }
        go.SetActive(true);
        renderer.setData(m_mailInfos[realIndex], mailButtonClick);
    }

    private void Start()
	{
        base.Start();

        if (dialogShow != null)
		{
			dialogShow(true);
		}
	}

	/// <summary>
	/// Walks the tabs from last to first and keeps overwriting lastIndex, so it ends on the lowest
	/// tab index with mail. If no tab has mail it falls back to 0. Example: counts [0,3,0,5] give
	/// index 1.
	/// </summary>
	private void ToggleStateChange()
	{
		var mailboxList = (MailBoxCategory[])System.Enum.GetValues(typeof(MailBoxCategory));
		var lastIndex = 0;
		for (var index = this.tabContainer.tabbuttons.Count - 1; index >= 0; index--)
		{
			var mailCount = Engine.Instance.MailBoxManager.GetMailTypeCount(mailboxList[index]);
			if (mailCount > 0)
			{
				lastIndex = index;
			}
		}

		tabContainer.selectedTabbuttonIndex = lastIndex;
	}

	private void Update()
	{
		// Runs every frame. The new-mail marker on each tab follows the manager's count for the
		// matching category.
		var mailboxList = (MailBoxCategory[])System.Enum.GetValues(typeof(MailBoxCategory));
		for (int i = 0; i < tabContainer.tabbuttons.Count; i++)
		{
			var mailCount = Engine.Instance.MailBoxManager.GetMailTypeCount(mailboxList[i]);
			this.tabContainer.tabbuttons[i].newIconVisible = mailCount == 0 ? false : true;
		}

		if (m_refreshButtonCooltime <= 0)
			return;

		// Unscaled time is used, so the lock keeps counting while time scale is changed. Once
		// m_timeChecker reaches 1 second, one tick is taken.
		m_timeChecker += Engine.Instance.UnscaledDeltaTime;
		if (m_timeChecker >= 1)
		{
			RefreshButtonStateChecker();
		}
	}

	/// <summary>
	/// Takes one second off both the accumulator and the lock. Any extra time carries over to the
	/// next frame. CreateMailBox starts the lock at 10 with the checker at 1, so the first frame
	/// ticks right away to 9 and disables the button. About nine seconds later it reaches 0,
	/// re-enables the button, and Update stops counting.
	/// </summary>
	private void RefreshButtonStateChecker()
	{
		--m_timeChecker;
		--m_refreshButtonCooltime;
		this.refreshButton.isEnabled = m_refreshButtonCooltime <= 0;
	}

	public void SetShopDialog(Action<int> OnShopCreate)
	{
		this.ShopDialog = OnShopCreate;

        // The top goods bar is created only once. Later calls just replace the shop callback. Its
        // close action is fadeoutEffect.
        if (m_topGoodsBar == null)
        {
            m_topGoodsBar = Instantiate(TopGoodsBarPrefeb) as TopGoodsBar;
            m_topGoodsBar.transform.parent = this.transform;
            m_topGoodsBar.transform.localScale = Vector3.one;
            m_topGoodsBar.transform.localPosition = Vector3.zero;
            m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.MailBox), fadeoutEffect, ShopDialog, null, TopGoodsBarType.NormalType);
            m_topGoodsBar.SetEnableMailBox(false);
        }
    }

    protected override void FadeInFinished()
	{
        base.FadeInFinished();
        Engine.CullingMask(false);
	}

	/// <summary>
	/// Removes a mail row after it has been claimed, then rebuilds the list. If several rows share
	/// mailNo, the last match is removed. An unknown number removes nothing but still refreshes the
	/// view.
	/// </summary>
	private void RemoveRenderer(long mailNo)
	{
		if (isNotStackItem)
		{
			var mailBoxCategory = (MailBoxCategory)tabContainer.selectedTabbuttonIndex;
			mailboxManager.ReceiveMail(mailBoxCategory, m_receiveMailBoxIndex);
		}

		int removeIndex = -1;
		for (int i = 0; i < m_mailInfos.Count; ++i)
		{
			if (m_mailInfos[i].MailNO == mailNo)
			{
				removeIndex = i;
			}
		}

		if (removeIndex != -1)
		{
			m_mailInfos.RemoveAt(removeIndex);
		}

		setData(m_mailInfos.ToArray());
	}

	/// <summary>
	/// Handles the single-mail receive response. It compares the server's new totals with local
	/// values and queues each positive difference as a reward. Example: packet gold 1500 with
	/// current gold 1000 queues a 500 gold notice. The local totals are overwritten only at the
	/// end, because doing it first would make every difference zero.
	/// </summary>
	private void ProcessMailReceiveConfirmPackt(MailItemReceiveConfirmPacket packet)
	{
		m_receiveMailBoxIndex = -1;

        if (packet.Result == MailItemReceiveConfirmPacket.ResultType.Success)
        {
            var mailBoxCategory = (MailBoxCategory)tabContainer.selectedTabbuttonIndex;

            m_rewardElements.Clear();
            mailboxManager.ReceiveMail(mailBoxCategory, packet.MailNO);

            var ui = Engine.Instance.UIContainer;
            var inven = Engine.Instance.InventoryManager;

            var gold = packet.Gold.RawValue - inven.CurrentGold.RawValue;
            var gem = packet.Gem.RawValue - inven.CurrentGem.RawValue;
            var honor = packet.HonorPoint - inven.CurrentHonor;
            var akkad = packet.Akkad - inven.CurrentAkkad;

            var currentTicket = Engine.Instance.TicketManager.GetUserTicketCount(ServerLibrary.Packets.UserTicketType.PVE);
            var ticketCount = (packet.TicketCount - currentTicket);

            if (gold > 0)
            {
                m_rewardElements.Enqueue(new RewardInfo(RewardType.Gold, (int)gold));
            }

            if (gem > 0)
            {
                m_rewardElements.Enqueue(new RewardInfo(RewardType.Gem, (int)gem));
            }

            if (akkad > 0)
            {
                m_rewardElements.Enqueue(new RewardInfo(RewardType.Akkad, akkad));
            }

            if (honor > 0)
            {
                m_rewardElements.Enqueue(new RewardInfo(RewardType.Honor, honor));
            }

            // The PVE ticket notice is only queued on tab index 2. The other ticket kinds are only
            // checked on tab index 3.
            if (ticketCount > 0 && tabContainer.selectedTabbuttonIndex == 2)
            {
                m_rewardElements.Enqueue(new RewardInfo(RewardType.RewardTicketCount, ticketCount));
            }

            if (tabContainer.selectedTabbuttonIndex == 3)
            {
                var defanceTicket = packet.DefenceTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.DEFENCE);
                if (defanceTicket > 0)
                {
                    m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_DEFENCE, defanceTicket));
                }

                //새로운 티켓타입 반영
                var leagueTicket = packet.LeagueTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.PVP);
                if (leagueTicket > 0)
                {
                    m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_PVP_LEAGUE, leagueTicket));
                }

                var ffaTicket = packet.FfaTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.FREE_FOR_ALL);
                if (ffaTicket > 0)
                {
                    m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_FREE_FOR_ALL, ffaTicket));
                }

                // Raid and guild battle tickets use the received amount sent by the server, not a
                // difference from a local count.
                if (packet.RaidTicketCountReceive > 0)
                {
                    m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_COOP, packet.RaidTicketCountReceive));
                }

                if (packet.GuildBattleTicketCountReceive > 0)
                {
                    m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_GUILD_BATTLE, packet.GuildBattleTicketCountReceive));
                }
            }

            // Notices are started before any item dialogs are created.
            ShowReward();

            // Item result dialogs are put 50 above the scroll view's parent panel depth, or at
            // depth 0 before any data has been shown.
            var depth = m_scrollViewTarget != null ? m_scrollViewTarget.transform.parent.GetComponent<UIPanel>().depth + 50 : 0;
            if (packet.InventoryItem.Length > 0)
            {
                inven.AddOrAppendItem(packet.InventoryItem, false, true);

                if (packet.InventoryItem.Length == 1)
                {
                    ui.CreateItemBuyResultDialog(packet.InventoryItem[0], UIDefines.ItemRecieveType.Reward, null, -1, PurchaseType.None, nDepth: depth);
                }
                else
                {
                    ((AttachComponent)ui).CreateItemMultiBuyResultDialog(packet.InventoryItem, null, PurchaseType.None);
                }
            }

            if (packet.StackInventoryItem.Length > 0)
            {
                var stackItems = new List<StackInventoryItem>();
                for (int index = 0; index < packet.StackInventoryItem.Length; ++index)
                {
                    var item = new ServerLibrary.Packets.StackInventoryItem();
                    // Each stack item's shown count is the server total minus the count held now,
                    // or the full total if the item is new. Example: server 12 with 5 held shows
                    // 7. This has to be read before RefreshStackItem stores the new total.
                    var curItem = Engine.Instance.InventoryManager.GetStackInventoryItem(packet.StackInventoryItem[index].StackItemTableID);
                    item.StackItemTableID = packet.StackInventoryItem[index].StackItemTableID;
                    item.Count = (curItem != null ? packet.StackInventoryItem[index].Count - curItem.Count : packet.StackInventoryItem[index].Count);
                    inven.RefreshStackItem(packet.StackInventoryItem[index].StackItemTableID, packet.StackInventoryItem[index].Count);
                    stackItems.Add(item);
                }

                if (stackItems.Count == 1)
                {
                    ui.CreateItemBuyResultDialog(stackItems[0], UIDefines.ItemRecieveType.Reward, depth);
                }
                else
                {
                    ((AttachComponent)ui).CreateItemMultiBuyResultDialog(stackItems.ToArray(), null, PurchaseType.None);
                }
            }

            // A ticket count of -1 means the packet carries no value for that ticket, so the local
            // state is left as it is.
            if (packet.TicketCount != -1)
            {
                var ticket = new ServerLibrary.Packets.UserTicketInfo();
                ticket.TicketCount = packet.TicketCount;
                ticket.RemainSec = packet.RemainTime;
                Engine.Instance.TicketManager.Set(UserTicketType.PVE, ticket);
            }

            if (packet.DefenceTicketCount != -1)
            {
                var ticket = new ServerLibrary.Packets.TicketInfo();
                ticket.TicketType = TicketType.DEFENCE;
                ticket.TicketCount = packet.DefenceTicketCount;
                ticket.RemainSec = packet.DefenceTicketRemainTime;
                Engine.Instance.TicketManager.Set(TicketType.DEFENCE, ticket);
            }

            if (packet.FfaTicketCount != -1)
            {
                var ticket = new ServerLibrary.Packets.TicketInfo();
                ticket.TicketType = TicketType.FREE_FOR_ALL;
                ticket.TicketCount = packet.FfaTicketCount;
                ticket.RemainSec = packet.FfaicketRemainTime;
                Engine.Instance.TicketManager.Set(TicketType.FREE_FOR_ALL, ticket);
            }

            if (packet.LeagueTicketCount != -1)
            {
                var ticket = new ServerLibrary.Packets.TicketInfo();
                ticket.TicketType = TicketType.PVP;
                ticket.TicketCount = packet.LeagueTicketCount;
                ticket.RemainSec = packet.LeagueTicketRemainTime;
                Engine.Instance.TicketManager.Set(TicketType.PVP, ticket);
            }

            if (packet.RaidTicketCount != -1 && Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData != null)
            {
                Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.TicketCount = packet.RaidTicketCount;
                Engine.Instance.UIContainer.updateUIRaidTicketCount();
            }

            if (packet.GuildBattleTicketCount != -1 && Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData != null)
            {
                Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.TicketCount = packet.GuildBattleTicketCount;
                Engine.Instance.UIContainer.updateUIGuildTicketCount();
            }

            // Removes the claimed row before the currency totals are written back.
            RemoveRenderer(packet.MailNO);

            inven.CurrentGold = packet.Gold;
            inven.CurrentGem = packet.Gem;
            inven.CurrentHonor = packet.HonorPoint;
            inven.CurrentAkkad = packet.Akkad;
        }
        else
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(UIDefines.NoticeType.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), ErrorTable.Get((int)packet.Result));
        }

        DisableDimmer();
    }

    /// <summary>
    /// Records which mail is being handled, then picks a flow by mail type. Name-change and jewelry
    /// mails open dialogs that call RemoveRenderer when done. Selected-item mails go through
    /// SendItemSelectedPacket. Every other type is claimed directly.
    /// </summary>
    private void mailButtonClick(long mailNo, MailType type, int mailTypeValue)
	{
		m_receiveMailBoxIndex = mailNo;

		switch (type)
		{
			case MailType.NickNameChange:
				onNickNameChange();
				break;

			case MailType.UserNameChange:
				onUserNameChange();
				break;

			case MailType.JewerlySelection:
				onJewelryItemSelect(mailTypeValue);
				break;

			case MailType.SelectedItem:
				OnEquipmentItemSelect(mailTypeValue);
				break;

			default:
				onSendMailItem();
				break;
		}
	}

	private void onNickNameChange()
	{
		// The mail number is cast to int for the dialog.
		Engine.Instance.UIContainer.CreateNameChangeDialog((int)m_receiveMailBoxIndex, RemoveRenderer);
        isNotStackItem = true;
    }

    private void onUserNameChange()
	{
		Engine.Instance.UIContainer.CreateUserNameChangeDialog((int)m_receiveMailBoxIndex, RemoveRenderer);
        isNotStackItem = true;
    }

	private void onJewelryItemSelect(int mailId)
	{
		// Ids of zero or below are ignored and the flag is not set.
		if(mailId <= 0)
			return;

		var accessoryDropList = GameDefines.AccessoriesSelectTable.GetAccessoriesItemList(mailId);
		// With more than one entry in the accessory check list, the user picks in a selection
		// dialog. Otherwise checkIndex becomes the last position in the drop list that holds 1, or
		// 0 if none does.
		if(GameDefines.AccessoriesSelectTable.GetCheckAccessoriesList().Count > 1)
			Engine.Instance.UIContainer.CreateJewarlySelectDialog((int)m_receiveMailBoxIndex, RemoveRenderer, mailId);
		else
		{
            var checkIndex = 0;
            for (int i = 0; i < accessoryDropList.Count; i++)
            {
                if (accessoryDropList[i] == 1)
                {
                    checkIndex = i;
                }
            }

            AccessoriesSelectInfo selectData = AccessoriesSelectTable.Get(mailId);
            // When the table has no entry for this id, no dialog opens, but the flag is still set
            // below.
            if (selectData != null)
            {
                Engine.Instance.UIContainer.CreateItemSelectDialog((int)m_receiveMailBoxIndex, checkIndex, selectData.Grade, RemoveRenderer);
            }
        }
        isNotStackItem = true;
    }

    private void OnEquipmentItemSelect(int mileageStep)
    {
        Engine.Instance.UIContainer.CreateEquipItemTypeSelectDialog(mileageStep, GradeType.X, SendItemSelectedPacket);
    }

    void onSendMailItem()
    {
        // Blocks the screen for up to 3 seconds while the request is in flight. Success goes to
        // ProcessMailReceiveConfirmPackt and failure goes to OnFailPacketReceive.
        Engine.Instance.UIContainer.BlockScreen(false, 3f);
        var packet = new MailItemReceiveRequestPacket();
        packet.MailNO = m_receiveMailBoxIndex;
        var mailboxInfoPacket = new PacketBoomerangForGameServer<MailItemReceiveRequestPacket, MailItemReceiveConfirmPacket>(packet);
        StartCoroutine(mailboxInfoPacket.Go(this, this.ProcessMailReceiveConfirmPackt, true, OnFailPacketReceive));
    }

    void setDefault()
    {
        var tweenAlpha = TweenAlpha.Begin(gameObject, 0.05f, 1f);
        tweenAlpha.method = UITweener.Method.EaseIn;
        tweenAlpha.from = 0f;
    }

    /// <summary>
    /// The empty label and receive-all button state come from m_mailInfos, not from the array
    /// passed in. Callers are expected to pass a copy of that list. The scroll is then reset to the
    /// top.
    /// </summary>
    public void setData(MailBoxInfo[] _arguments)
    {
        RefreshRenderers();

        scrollViewWrap.SetDatas(_arguments, false);

        if (m_scrollViewTarget == null)
        {
            // The scroll view is looked up once, on the wrap content's parent, and cached.
            m_scrollViewTarget = scrollViewWrap.transform.parent.GetComponent<UIScrollView>();
        }

        m_scrollViewTarget.SetDragAmount(0f, 0f, false);
    }

    void RefreshRenderers()
    {
        // The empty label is shown and the button disabled first, then both are corrected from the
        // list below. A null or empty list leaves the label visible and sets the row count to 0.
        m_emptyLabel.gameObject.SetActive(true);
        receiveAllButton.isEnabled = false;

        var renderersEnabled = (m_mailInfos != null && m_mailInfos.Count > 0);
        m_emptyLabel.gameObject.SetActive(!renderersEnabled);
        receiveAllButton.isEnabled = renderersEnabled;

        if (!renderersEnabled)
        {
            scrollViewWrap.totalDataCount = 0;
        }
    }

    /// <summary>
    /// The argument is not used: the category comes from the tab container's current selection. The
    /// sort runs on the manager's list in place.
    /// </summary>
    void tabButtonChange(int _value)
    {
        m_mailInfos = mailboxManager.Get((MailBoxCategory)this.tabContainer.selectedTabbuttonIndex);

        if (m_mailInfos == null || m_mailInfos.Count <= 0)
        {
            RefreshRenderers();
        }
        else
        { 
            m_mailInfos.Sort(CompareMailBoxInfo);
            setData(m_mailInfos.ToArray());
        }

        // Receive-all is hidden on tab indices 1 and 3 and shown on every other tab.
        this.receiveAllButton.gameObject.SetActive(this.tabContainer.selectedTabbuttonIndex != 1 && this.tabContainer.selectedTabbuttonIndex != 3);
    }

    /// <summary>
    /// Orders by mail number, largest first. Example: numbers 3 and 7 sort as 7 then 3.
    /// </summary>
    public static int CompareMailBoxInfo(MailBoxInfo x, MailBoxInfo y)
    {
        if (x.MailNO < y.MailNO)
        { return 1; }
        else if (x.MailNO > y.MailNO)
        { return -1; }
        else
        { return 0; }
    }

    /// <summary>
    /// Click handler that decides the action by comparing the clicked object with the two buttons.
    /// Refresh reloads the list from the server.
    /// </summary>
    public void OnButtonClick(GameObject _target)
	{
		if (_target == refreshButton.gameObject)
		{
			ShowMailBox();
		}
		else if (_target == this.receiveAllButton.gameObject)
		{
			MailBoxAllRecieveButtonClick();
		}
	}

    /// <summary>
    /// Close path given to the top goods bar. It restores the culling mask, tells the owner, and
    /// fades out over 0.05 seconds. The tween then calls selfDestroyDialog by name.
    /// </summary>
    void fadeoutEffect()
    {
        Engine.CullingMask(true);

        if (OnClose != null)
        {
            OnClose();
        }

        var tweenAlpha = TweenAlpha.Begin(gameObject, 0.05f, 0f);
        tweenAlpha.method = UITweener.Method.EaseOut;
        tweenAlpha.eventReceiver = gameObject;
        tweenAlpha.callWhenFinished = "selfDestroyDialog";
    }

    /// <summary>
    /// Requests every mail in the current tab's category. The category is saved because the
    /// response does not say which one it cleared.
    /// </summary>
    private void MailBoxAllRecieveButtonClick()
    {
        var packet = new ServerLibrary.Packets.MailItemReceiveRequestAllPacket();
		packet.MailBoxCategory = (MailBoxCategory)this.tabContainer.selectedTabbuttonIndex;
		m_allRecieveCategory = packet.MailBoxCategory;
        var RecieveAllMailInfo = new PacketBoomerangForGameServer<ServerLibrary.Packets.MailItemReceiveRequestAllPacket, ServerLibrary.Packets.MailItemReceiveAllConfirmPacket>(packet);
        StartCoroutine(RecieveAllMailInfo.Go(this, RecieveAllMailsConfirmPacket));
	}

	/// <summary>
	/// Handles the receive-all response. It clears the remembered category's list, queues positive
	/// currency and ticket differences the same way the single-mail path does, then writes back
	/// totals. Unlike the single path, every ticket state is set without checking for -1, and no
	/// tab check is done.
	/// </summary>
	private void RecieveAllMailsConfirmPacket(ServerLibrary.Packets.MailItemReceiveAllConfirmPacket packet)
	{
		if (packet.IsSuccess == true)
		{
			m_rewardElements.Clear();
			var mailBoxInfo = Engine.Instance.MailBoxManager.Get(m_allRecieveCategory);
			mailBoxInfo.Clear();
			var gold = packet.Gold.RawValue - Engine.Instance.InventoryManager.CurrentGold.RawValue;
			var gem = packet.Gem.RawValue - Engine.Instance.InventoryManager.CurrentGem.RawValue;
			var akkad = packet.Akkad - Engine.Instance.InventoryManager.CurrentAkkad;
			var honor = packet.HonorPoint - Engine.Instance.InventoryManager.CurrentHonor;
			var ticket = packet.TicketCount - Engine.Instance.TicketManager.GetUserTicketCount(ServerLibrary.Packets.UserTicketType.PVE);

			if (gold > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.Gold, (int)gold));

			if (gem > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.Gem, (int)gem));

			if (honor > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.Honor, honor));

			if (akkad > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.Akkad, akkad));

			if (ticket > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.RewardTicketCount, ticket));


			var defanceTicket = packet.DefenceTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.DEFENCE);
			var pvpLeagueTicket = packet.LeagueTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.PVP);
			var ffaTicket = packet.FfaTicketCount - Engine.Instance.TicketManager.GetTicketCount(TicketType.FREE_FOR_ALL);
			
			if (defanceTicket > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_DEFENCE, defanceTicket));
			
			//새로운 티켓타입 반영
			if (pvpLeagueTicket > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_PVP_LEAGUE, pvpLeagueTicket));

			if (ffaTicket > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_FREE_FOR_ALL, ffaTicket));
			
			if (packet.RaidTicketCountReceive > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_COOP, packet.RaidTicketCountReceive));
			
			if (packet.GuildBattleTicketCountReceive > 0)
				m_rewardElements.Enqueue(new RewardInfo(RewardType.TICKET_TYPE_GUILD_BATTLE, packet.GuildBattleTicketCountReceive));
			
			var inven = Engine.Instance.InventoryManager;
			var ui = Engine.Instance.UIContainer;

			ShowReward();

			inven.CurrentGold = packet.Gold;
			inven.CurrentGem = packet.Gem;
			inven.CurrentHonor = packet.HonorPoint;
			inven.CurrentAkkad = packet.Akkad;

			var newTickInfo = new ServerLibrary.Packets.UserTicketInfo();
			newTickInfo.UserTicketType = ServerLibrary.Packets.UserTicketType.PVE;
			newTickInfo.TicketCount = packet.TicketCount;
			newTickInfo.RemainSec = packet.RemainTime;
			Engine.Instance.TicketManager.Set(newTickInfo.UserTicketType, newTickInfo);

			ServerLibrary.Packets.TicketInfo defenceInfo = new ServerLibrary.Packets.TicketInfo();
			defenceInfo.TicketType = TicketType.DEFENCE;
			defenceInfo.TicketCount = packet.DefenceTicketCount;
			defenceInfo.RemainSec = packet.DefenceTicketRemainTime;
			Engine.Instance.TicketManager.Set(TicketType.DEFENCE, defenceInfo);

			ServerLibrary.Packets.TicketInfo ffaInfo = new ServerLibrary.Packets.TicketInfo();
			ffaInfo.TicketType = TicketType.FREE_FOR_ALL;
			ffaInfo.TicketCount = packet.FfaTicketCount;
			ffaInfo.RemainSec = packet.FfaTicketRemainTime;
			Engine.Instance.TicketManager.Set(TicketType.FREE_FOR_ALL, ffaInfo);

			ServerLibrary.Packets.TicketInfo leagueInfo = new ServerLibrary.Packets.TicketInfo();
			leagueInfo.TicketType = TicketType.PVP;
			leagueInfo.TicketCount = packet.LeagueTicketCount;
			leagueInfo.RemainSec = packet.LeagueTicketRemainTime;
			Engine.Instance.TicketManager.Set(TicketType.PVP, leagueInfo);

			if (Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData != null)
			{
				Engine.Instance.ChallengeModeDataManager.EliteRaidInfoData.TicketCount = packet.RaidTicketCount;
				Engine.Instance.UIContainer.updateUIRaidTicketCount();
			}

			if (Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData != null)
			{
				Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.TicketCount = packet.GuildBattleTicketCount;
				Engine.Instance.UIContainer.updateUIGuildTicketCount();
			}

            // RefreshRenderers runs against m_mailInfos. The current tab is then reloaded from the
            // manager and sorted before being rebound.
            RefreshRenderers();

			var mailInfos = mailboxManager.Get((MailBoxCategory)this.tabContainer.selectedTabbuttonIndex);
			mailInfos.Sort(CompareMailBoxInfo);
			setData(mailInfos.ToArray());
		}
		else
		{
            UIContainer ui = Engine.Instance.UIContainer;
            ui.CreateNoticeDialog(UIDefines.NoticeType.OK, UIStringDatas.GetStringData(UIStringDatas.StringData.Failed), UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm), UIStringDatas.GetStringData(UIStringDatas.StringData.MailAllReceiveFailed));
        }
    }

    /// <summary>
    /// Shows the first queued reward and hooks itself to that notice's DestroyComplete. This chains
    /// the notices one after another until the queue is empty.
    /// </summary>
    void ShowReward()
    {
        if (m_rewardElements.Count == 0)
            return;

        var reward = m_rewardElements.Dequeue();

        var ui = Engine.Instance.UIContainer;
        var rewardNoticeDialog = ui.CreateRewardNotice(reward);
        rewardNoticeDialog.DestroyComplete += ShowReward;
    }

    /// <summary>
    /// Tells the owner the dialog is hidden before destroying its GameObject.
    /// </summary>
    void selfDestroyDialog()
    {
        if(dialogShow != null)
        {
            dialogShow(false);
        }

        Destroy(this.gameObject);
    }

    protected override void DisposeImplement()
    {
        selfDestroyDialog();

        Engine.CullingMask(true);
    }

    /// <summary>
    /// Asks the server for the current mail list. The response is handled by CreateMailBox.
    /// </summary>
    public void ShowMailBox()
	{
        var newPacket = new NewMailRequestPacket();
        var credencialPacket = new PacketBoomerangForGameServer<NewMailRequestPacket, NewMailConfirmPacket>(newPacket);
        StartCoroutine(credencialPacket.Go(this, this.CreateMailBox));
	}

	void CreateMailBox(NewMailConfirmPacket packet)
	{
        // The manager is refreshed only on success. The refresh lock starts and the tab reloads
        // either way.
        if (packet.IsSuccess)
        {
            Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);
        }

		m_refreshButtonCooltime = m_refreshStateTime;
		m_timeChecker = 1;
		tabButtonChange(tabContainer.selectedTabbuttonIndex);
        AttendEventHelper.UpdatePurchaseInfo(packet.PurchaseAttendInfos);
    }

    /// <summary>
    /// Request failure: clears the pending mail number and hides the dimmer.
    /// </summary>
    private void OnFailPacketReceive(PacketBoomerangResult packet)
    {
        m_receiveMailBoxIndex = -1;

        DisableDimmer();
    }

    /// <summary>
    /// Sends the item type chosen for a selected-item mail, using the mail number stored by
    /// mailButtonClick.
    /// </summary>
    public void SendItemSelectedPacket(ItemType selectedType)
    {
        Engine.Instance.UIContainer.BlockScreen(false, 3f);
        var packet = new ItemSelectedRequestPacket();
        packet.MailNO = m_receiveMailBoxIndex;
        packet.ItemType = selectedType;

        var goldInfo = new PacketBoomerangForGameServer<ItemSelectedRequestPacket, ItemSelectedConfirmPacket>(packet,
            UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed), 
            UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse), 
            UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));
        StartCoroutine(goldInfo.Go(this, this.ReceiveItemSelectedPacket, true, FailItemSelectedPacket));
    }

    /// <summary>
    /// On success, the returned item is added and shown, and the mail row stored in
    /// m_receiveMailBoxIndex is removed. A failed result is only logged.
    /// </summary>
    public void ReceiveItemSelectedPacket(ItemSelectedConfirmPacket packet)
    {
        Engine.Instance.UIContainer.DisableDimmer();

        if (packet.IsSuccess)
        {
            var mailBoxCategory = (MailBoxCategory)tabContainer.selectedTabbuttonIndex;

            var ui = Engine.Instance.UIContainer;
            var inven = Engine.Instance.InventoryManager;
            var depth = m_scrollViewTarget != null ? m_scrollViewTarget.transform.parent.GetComponent<UIPanel>().depth + 50 : 0;

            if (packet.InventoryItem != null)
            {
                inven.AddOrAppendItem(packet.InventoryItem, false);
                ui.CreateItemBuyResultDialog(packet.InventoryItem, UIDefines.ItemRecieveType.Reward, null, -1, PurchaseType.None, nDepth: depth);
            }

            RemoveRenderer(m_receiveMailBoxIndex);
        }
        else
        {
            Debug.Log("ItemSelectedConfirmPacket : Success : false");
        }
    }

    public void FailItemSelectedPacket(PacketBoomerangResult packet)
    {
        Engine.Instance.UIContainer.DisableDimmer();

        Debug.Log("ItemSelectedConfirmPacket : Fail");
    }

    /// <summary>
    /// Hides the UI container's dimmer if one exists.
    /// </summary>
    void DisableDimmer()
    {
        if (Engine.Instance.UIContainer.GetDimmer != null)
        {
            Engine.Instance.UIContainer.GetDimmer.gameObject.SetActive(false);
        }
    }
}
