/*
 * Shows the player's chest list and three opening slots, and sends chest actions to the game
 * server. On Start it builds the UI from TreasureChestManager's cached data, then asks for fresh
 * box info; that reply rebuilds the UI only when the unlocked-slot count changed. Slot components
 * call back into the request methods for starting an open, expanding slots and finishing an open.
 * Each request goes through RunBoomerang, which allows one request at a time via m_isSignalling
 * and routes a successful reply by packet ID to its Confirm handler. A finished open that yields
 * rewards plays the open effect, then the reward dialog, then a reward notice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;
using Assets.Script.Engine;
using Engine = Assets.Script.Engine;

public class TreasureChestDialog : DialogComponent
{
    public GameObject m_noneChestGO;
    public UIButton m_gainMethodButton;
    public UILabel m_discripttionLabel;
    public UIButton m_qusetionButton;
    public UIButton m_rewardButton;
    public TreasureChestReleaseSlot[] m_ReleaseSlots;
    public TreasureChestInvenSlot[] m_ChestInvenSlots;
    public GameObject m_openEffectPrefab;

    /// <summary>
    /// Reads the engine's manager on first access and caches it, so later reads return the same
    /// reference.
    /// </summary>
    public TreasureChestManager TreasureChestManager
    {
        get
        {
            if (m_treasureChestManager == null)
            {
                m_treasureChestManager = Engine.Engine.Instance.TreasureChestManager;
            }
            return m_treasureChestManager;
        }
    }

    private TreasureChestManager m_treasureChestManager;
    /// <summary>
    /// Chest of the most recent open-end request, kept so the reply handler can find that chest's
    /// reward table row.
    /// </summary>
    private TreasureBoxItem m_opendEndItem;
    /// <summary>
    /// Rewards from the latest open-end reply, held from the start of the open effect until its
    /// finish callback hands them to the reward dialog.
    /// </summary>
    private List<RewardInfo> m_rewardList;

    /// <summary>
    /// True while a request coroutine is in flight. RunBoomerang refuses new requests while it is
    /// set, and both the coroutine's end and the fail callback clear it.
    /// </summary>
    private bool m_isSignalling;

    protected override void Start()
    {        
        base.Start();

        // Fills the slots from the manager's current data before the info reply arrives.
        Init();

        // The manager sends the info request and delivers the reply to TreasureBoxInfoConfirm.
        StartCoroutine(Engine.Engine.Instance.TreasureChestManager.RequestTreasureBoxInfoRequestPacketGO(this, TreasureBoxInfoConfirm));
    }

    public void TreasureBoxInfoConfirm(TreasureBoxInfoConfirmPacket packet)
    {
        // The comparison must run before the manager takes in the packet, because afterwards the
        // old maximum is gone. For example, a cached max of 1 and a packet max of 2 give true, so
        // the UI is rebuilt and slot 1 unlocks. When the counts match, the packet is stored but
        // the UI is not rebuilt.
        bool init = (Engine.Engine.Instance.TreasureChestManager.ReleaseSlotMaxCount
            != packet._TreasureBoxInfos._OpenSlotMaxCount);

        Engine.Engine.Instance.TreasureChestManager.TreasureBoxInfoConfirm(packet);
        if (init)
        {
            Init();
        }
        
    }


    /// <summary>
    /// 초기화 
    /// </summary>
    private void Init()
    {
        m_discripttionLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.BoxOpenGuide);

        InitChestInvenSlots();
        InitReleaseSlots();
    }

    private void ResetUI()
    {
        Init();
    }

    /// <summary>
    /// 보물상자 오픈 슬롯 초기화 
    /// </summary>
    private void InitReleaseSlots()
    {
        // Always walks three release slots, so m_ReleaseSlots needs at least three entries. A slot
        // counts as unlocked when its index is below ReleaseSlotMaxCount; with a max of 1,
        // only index 0 is unlocked.
        for (int i = 0; i < 3; ++i)
        {
            // Each release slot gets the manager's item at its own index and an unlocked flag.
            m_ReleaseSlots[i].Init(this, i, TreasureChestManager.GetTreasureItem(i) ,i < TreasureChestManager.ReleaseSlotMaxCount);
        }
    }

    /// <summary>
    /// 보물 상자 초기화 
    /// </summary>
    private void InitChestInvenSlots()
    {
        List<TreasureChestManager.WrappedTreasureBoxItem> items = TreasureChestManager.GetTreasureInfoList();

        // Shows at most five chests, and list entries past index 4 are not displayed. For example,
        // with 3 items slots 0–2 are filled and shown, and slots 3–4 are hidden.
        for (int i = 0; i < 5; ++i)
        {
            if (items.Count > i)
            {
                m_ChestInvenSlots[i].gameObject.SetActive(true);
                m_ChestInvenSlots[i].Init(this, items[i].m_item);
            }
            else
            {
                m_ChestInvenSlots[i].gameObject.SetActive(false);
            }
        }

        // The empty-state object shows only when the manager returns no chests.
        if (items.Count == 0)
        {
            m_noneChestGO.SetActive(true);
        }
        else
        {
            m_noneChestGO.SetActive(false);
        }
    }

    /// <summary>
    /// The reward, help and gain-method buttons each run their action and return. Any other click
    /// target falls through and fades the dialog out.
    /// </summary>
    public void OnClickEvent(GameObject target)
    {
        if (target == m_rewardButton.gameObject)
        {
            ShowRewardInfo(0);
            return;
        }

        if(target == m_qusetionButton.gameObject)
        {
           ShowQusetion();
            return;
        }

        if (target == m_gainMethodButton.gameObject)
        {
            GainMethod();
            return;
        }

        fadeOutEffect();
    }

    private void GainMethod()
    {
        // The HUD is looked up before the popup opens so the confirm lambda can use it. It may be
        // null, and GoCChallenge then logs and does nothing.
        VillageHUDScene _villageHUD = Engine.Engine.Instance.UIContainer.HudScene.GetComponentInChildren<VillageHUDScene>();
        Engine.Engine.Instance.UIContainer.CreateDialog(DialogType.POPUP, UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxGetTitle),
                                                        UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxGetButton1),
                                                        UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxGetTip),
                                                        ()=>
                                                        {
                                                            // On confirm, this opens the game mode dialog and
                                                            // then fades this dialog out.
                                                            GoCChallenge(_villageHUD);
                                                            DestroyChestDialog();
                                                        });
    }

    public void GoConquest(VillageHUDScene villageHUD)
    {
        if (villageHUD == null)
        {
            Util.DevLog("VillageHUDScene을 찾을 수 없음");
            return;
        }

        villageHUD.GetMissionData(3, 0, -1);
    }

    /// <summary>
    /// villageHUD serves only as a guard here; the dialog that opens does not receive it.
    /// </summary>
    public void GoCChallenge(VillageHUDScene villageHUD)
    {
        if (villageHUD == null)
        {
            Util.DevLog("VillageHUDScene을 찾을 수 없음");
            return;
        }

        Engine.Engine.Instance.UIContainer.CreateGameModeDialog();
    }

    public void GoCExploration(VillageHUDScene villageHUD)
    {
        if (villageHUD == null)
        {
            Util.DevLog("VillageHUDScene을 찾을 수 없음");
            return;
        }

        Engine.Engine.Instance.UIContainer.CreateExplorationChoiceDialog();
    }

    private void ShowQusetion()
    {
        Engine.Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_challenge, SubHelpType.Help_challenge_7);
    }

	public void ShowRewardInfo(int tableID = 0)
	{
	}

    /// <summary>
    /// Chests are identified to the server by sort number. The reply reaches ConfirmOpenStartChest
    /// through ProcessBoomerangPacket.
    /// </summary>
    public void RequestOpenStartChest(TreasureBoxItem item)
    {
        TreasureBoxOpenStartRequestPacket packet = new TreasureBoxOpenStartRequestPacket();
        packet._SortNum = item._SortNum;

        RunBoomerang<TreasureBoxOpenStartRequestPacket, TreasureBoxOpenStartConfirmPacket>(packet);
    }

    public void ConfirmOpenStartChest(TreasureBoxOpenStartConfirmPacket packet)
    {
        ClientDataUpdater.ClientDataUpdate(packet._ClientUpdater);

        ResetUI();
    }

    public void RequestSlotExpansion(int slotIdx)
    {
        // The cost row is keyed by slot index. If no row exists, a warning is logged and nothing
        // is sent.
        TreasureBox_OpenCostInfo openInfo = TreasureBox_OpenCostTable.GetOpenCostInfo(slotIdx);
        if (openInfo == null)
        {
            Util.EditorLogWarning("not Find TreasureBox_OpenCostTable Info");
            return;
        }

		// A false result from the gem check stops the request. The expansion packet carries no
		// fields, so slotIdx only chooses which cost row is checked.
		bool buyResult = Engine.Engine.Instance.InventoryManager.CanBuy(openInfo.Box_Open_Cost_Gem, PurchaseType.Gem, true, null);
		if(buyResult == false)
		{
            return;
		}

        TreasureBoxOpenSlotExpansionRequestPacket packet = new TreasureBoxOpenSlotExpansionRequestPacket();
        RunBoomerang<TreasureBoxOpenSlotExpansionRequestPacket, TreasureBoxOpenSlotExpansionConfirmPacket>(packet);
    }

    public void ConfirmSlotExpansion(TreasureBoxOpenSlotExpansionConfirmPacket packet)
    {
        // The new maximum is stored before ResetUI so InitReleaseSlots marks the extra slot
        // unlocked.
        TreasureChestManager.ReleaseSlotMaxCount = packet._OpenSlotMaxCount;
        ClientDataUpdater.ClientDataUpdate(packet._ClientUpdater);

        ResetUI();
    }

    /// <summary>
    /// The gem check runs only when type is not SUCCESS and cost is positive. For example, USEGEM
    /// with cost 30 and a failed CanBuy returns without sending, while a cost of 0 sends with no
    /// check.
    /// </summary>
    public void RequestTreasureBoxOpenEnd(TreasureBoxItem item, int cost, TreasureBoxOpenEndRequestPacket.OPCodeType type)
    {
        if(type!= TreasureBoxOpenEndRequestPacket.OPCodeType.SUCCESS && cost > 0)
        {
			bool buyResult = Engine.Engine.Instance.InventoryManager.CanBuy(cost, PurchaseType.Gem, true, null);
			if(buyResult == false)
			{
				return;
			}
        }

        TreasureBoxOpenEndRequestPacket packet = new TreasureBoxOpenEndRequestPacket();
        packet._SortNum = item._SortNum;
        packet._OPCode = type;

        // Stored before sending because the reply carries nothing that ConfirmTreasureBoxOpenEnd
        // uses to pick the reward row.
        m_opendEndItem = item;
        RunBoomerang<TreasureBoxOpenEndRequestPacket, TreasureBoxOpenEndConfirmPacket>(packet);
    }


    public void ConfirmTreasureBoxOpenEnd(TreasureBoxOpenEndConfirmPacket packet)
    {
        // With no pending chest, the reply is ignored and its client update is not applied.
        if(m_opendEndItem == null)
        {
            return;
        }

        TreasureBox_RewardInfo tableInfo = TreasureBox_RewardTable.GetTreasureBoxRewardInfo(m_opendEndItem._ItemTableID);
        if(tableInfo == null)
        {
            Util.EditorLogWarning("not Find TreasureBox_RewardTable Info");
            return;
        }

        ClientDataUpdater.ClientDataUpdate(packet._ClientUpdater);
        ResetUI();
        // Rewards are read from the updater after it has been applied. An empty list shows a
        // notice dialog instead of the open effect.
        m_rewardList = packet._ClientUpdater.GetRewardInfos();
        
        if (m_rewardList.Count == 0)
        {
            Engine.Engine.Instance.UIContainer.CreateNoticeDialog(DialogType.TITLE, UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                                                                                   UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                                                   UIStringDatas.GetStringData(UIStringDatas.StringData.TreasureBoxClear));
        }
        else
        {
            CreateOpenEffect(tableInfo);
        }
    }

	/// <summary>
	/// 이펙트 만들기
	/// </summary>
	/// <param name="tableInfo"></param>
    private void CreateOpenEffect(TreasureBox_RewardInfo tableInfo)
    {
        // The effect is parented under this dialog at unit scale, and it calls OnEffectFinish when
        // it completes.
        GameObject effect = Instantiate(m_openEffectPrefab) as GameObject;
        effect.transform.parent = gameObject.transform;
        effect.transform.localScale = Vector3.one;

        effect.GetComponent<TreasureChest_OpenEffect>().Init(tableInfo, OnEffectFinish);
    }

	/// <summary>
	/// 이펙트 끝
	/// </summary>
    private void OnEffectFinish()
    {
        // EndEvent runs when the reward dialog completes. The list is cleared after being handed
        // over.
        Engine.Engine.Instance.UIContainer.CreateGoodsRewardTextureCompleteDialogDialog(GoodsRewardDialog.GoodsRewardType.TYPE_TREASURECHEST, m_rewardList, null, null, EndEvent);
        m_rewardList = null;
    }

    public void DestroyChestDialog()
    {
        fadeOutEffect();
    }


    private void RunBoomerang<TSend, TReceive>(TSend send)
        where TSend : AbstractRequestPacket, IPacket
        where TReceive : ISuccessCheckPacket
    {

        // A second request while one is pending is logged and dropped, not queued.
        if (m_isSignalling)
        {
            Util.EditorLogWarning("Signalling...");
            return;
        }

        // If starting the coroutine throws, the flag is reset so later requests are not blocked,
        // and the exception is rethrown.
        try
        {
            m_isSignalling = true;

            StartCoroutine(Go<TSend, TReceive>(send));
           
        }
        catch (Exception e)
        {
            Util.EditorLogWarning("Exception " + e.ToString());
            m_isSignalling = false;
            throw;
        }
    }

    IEnumerator Go<TSend, TReceive>(TSend send)
        where TSend : AbstractRequestPacket, IPacket
        where TReceive : ISuccessCheckPacket
    {
        PacketBoomerangForGameServer<TSend, TReceive> boo = new PacketBoomerangForGameServer<TSend, TReceive>(send, "ConnectionFail", "NoResponse", "Fail");

        // Waits for the send-and-receive coroutine to finish. A failure reports through
        // OnFailBoomerang.
        yield return StartCoroutine(boo.Go(this, null, false, OnFailBoomerang, true));

        // The flag is cleared whatever the result, and before any handler runs, so a handler can
        // issue a new request.
        m_isSignalling = false;

        // Only a successful exchange is dispatched; other results end here.
        if (boo.Result == PacketBoomerangResult.Success)
        {
            ProcessBoomerangPacket(boo.receivedPacket);
        }
    }

    private void OnFailBoomerang(PacketBoomerangResult obj)
    {
        m_isSignalling = false;
    }

    private void ProcessBoomerangPacket(ISuccessCheckPacket received)
    {
        // A reply whose IsSuccess is false is logged and dropped, and the UI is not rebuilt.
        if (received.IsSuccess == false)
        {
            Util.EditorLogWarning("can not received Packet");
            return;
        }

        // Packet IDs not listed below are ignored.
        switch (received.ID)
        {
            case PacketID.TreasureBoxOpenSlotExpansionConfirm:
                ConfirmSlotExpansion(received as TreasureBoxOpenSlotExpansionConfirmPacket);
                break;
            case PacketID.TreasureBoxOpenEndConfirm:
                ConfirmTreasureBoxOpenEnd(received as TreasureBoxOpenEndConfirmPacket);
                break;
            case PacketID.TreasureBoxOpenStartConfirm:
                ConfirmOpenStartChest(received as TreasureBoxOpenStartConfirmPacket);
                break;
        }
    }

    /// <summary>
    /// 보상획득 
    /// </summary>
    public void EndEvent()
    {
        // The notice is created as a gem reward of 1, and its type is then switched to
        // RewardMailBox before it is shown.
        RewardInfo info = new RewardInfo(RewardType.Gem, 1L);
        info.RewardType = RewardType.RewardMailBox;
        Engine.Engine.Instance.UIContainer.CreateRewardNotice(info, null);
    }

}
