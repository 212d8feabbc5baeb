/*
 * Creates, reuses and configures the reward, purchase, popup, tooltip and guild dialogs that this
 * component hosts as children of its own transform. Most dialogs are built in one of two ways.
 * Either a prefab field is passed to Instantiate and the result is reparented and given unit
 * scale, or m_bundleLoader loads the dialog and hands it to a callback that finishes setup. The m_
 * fields hold the current instance of each dialog. Some methods reuse that instance and refresh
 * its data, some set data only on first creation, and some always create a new instance and
 * overwrite the field. Guild dialogs route their shop requests to CreateShopDialog, and
 * CloseALLGuildDialog releases several of them through the bundle loader.
 */
using UnityEngine;
using System.Collections;
using ServerLibrary.Packets;
using System.Collections.Generic;
using ServerLibrary.Packets.Guild;
using Assets.Script.Engine;
using System;

public partial class AttachComponent : MonoBehaviour
{
    #region RelativeComponent

    #region ItemRewardTextureComplete

    /// <summary>
    /// 획득한 아이템 목록을 보여주는 UI를 표시하는 메서드.
    /// </summary>
    public ItemRewardCompleteTextureDialog CreateItemRewardTextureCompleteDialog(GetItemCause getType, RewardInfo Info, string prefix = null, System.Action onConfirm = null)
    {
        // Always builds a fresh instance, then fills it. The dialog is returned so the caller can
        // keep working with it after SetData.
        ItemRewardCompleteTextureDialog dialog = InstantiateItemRewardTextureCompleteDialog();
        dialog.SetData(getType, Info, prefix, onConfirm);
        return dialog;
    }

    private ItemRewardCompleteTextureDialog InstantiateItemRewardTextureCompleteDialog()
    {
        // Each call instantiates anew and overwrites m_itemRewardCompleteTextureDialog, so the
        // field only tracks the latest instance. Earlier instances are not touched here.
        m_itemRewardCompleteTextureDialog = Instantiate(_itemRewardCompleteTextureDialog) as ItemRewardCompleteTextureDialog;
        // Assigning Transform.parent this way keeps the world transform, so localScale is reset to
        // one afterwards. That makes the dialog take on its parent's scale instead of a
        // compensated scale.
        m_itemRewardCompleteTextureDialog.transform.parent = gameObject.transform;
        m_itemRewardCompleteTextureDialog.transform.localScale = Vector3.one;
        return m_itemRewardCompleteTextureDialog;
    }
    #endregion

    #region ItemChangeResultDialog

    public void CreateItemChangeResultDialog(int type, InventoryItem oldItem, InventoryItem newItem)
    {
        // Only the first call creates the dialog. Later calls reuse it and just replace its data
        // through SetData.
        if (m_itemChangeResultDialog == null)
        {
            m_itemChangeResultDialog = Instantiate(_itemChangeResultDialog) as ItemChangeResultDialog;
            m_itemChangeResultDialog.transform.parent = transform;
            m_itemChangeResultDialog.transform.localScale = Vector3.one;
        }
        m_itemChangeResultDialog.SetData(type, oldItem, newItem);
    }
    #endregion


    #region GoodsRewardTextureComplete
    /// <summary>
    /// 획득한 재화 목록을 보여주는 UI를 표시하는 메서드.
    /// </summary>
    public GoodsRewardDialog CreateGoodsRewardTextureCompleteDialogDialog(GoodsRewardDialog.GoodsRewardType type, List<RewardInfo> treasureChestList = null, InventoryRenderer costumeInfo = null, RewardInfo rewardInfo = null, System.Action onConfirm = null)
    {
        // A new GoodsRewardDialog is created on every call, whatever the type.
        GoodsRewardDialog dialog = InstantiateGoodsRewardTextureCompleteDialogDialog();
        // Each reward type reads a different optional argument. TYPE_ITEM_COUPON uses
        // treasureChestList, TYPE_COSTUME uses costumeInfo and TYPE_GUILDRANKINGPOINT uses
        // rewardInfo. The other arguments are ignored for that type.
        switch (type)
        {
            case GoodsRewardDialog.GoodsRewardType.TYPE_ITEM_COUPON:
                dialog.SetData(type, treasureChestList, onConfirm);
                break;
            case GoodsRewardDialog.GoodsRewardType.TYPE_COSTUME:
                dialog.SetData(type, costumeInfo, onConfirm);
                break;
            case GoodsRewardDialog.GoodsRewardType.TYPE_GUILDRANKINGPOINT:
                dialog.SetData(type, rewardInfo, onConfirm);
                break;
            // Any other type leaves the new dialog without SetData, but the dialog is still
            // returned.
            default:
                break;
        }
        return dialog;
    }
    private GoodsRewardDialog InstantiateGoodsRewardTextureCompleteDialogDialog()
    {
        m_goodsRewardDialog = Instantiate(_goodsRewardDialog) as GoodsRewardDialog;
        m_goodsRewardDialog.transform.parent = gameObject.transform;
        m_goodsRewardDialog.transform.localScale = Vector3.one;
        return m_goodsRewardDialog;
    }
    #endregion
    #region EventPopUp

    public void CreateEventPopUp(Action webViewEvent, int clickAreaPos, Action<bool> closeButtonEvent, bool dontShowToggle = false, string title = "")
    {
        // Any existing event popup is closed through CloseEventPopUp before a new instance
        // replaces m_eventPopUp.
        CloseEventPopUp();
        m_eventPopUp = Instantiate(m_eventPopUpPrefab) as EventPopUp;
        m_eventPopUp.transform.parent = transform;
        m_eventPopUp.transform.localScale = Vector3.one;
        // Unlike many dialogs here, the popup is also placed at its parent's local origin.
        m_eventPopUp.transform.localPosition = Vector3.zero;
        // The don't-show toggle is switched on before SetData runs.
        if (dontShowToggle)
        {
            m_eventPopUp.DontShowToggle();
        }
        m_eventPopUp.SetData( webViewEvent, clickAreaPos, closeButtonEvent);

    }
    #endregion

    #region EventNoticePopUp

    public EventNoticeDialog CreateEventNoticePopUp(string title, Action webViewEvent, Action closeButtonEvent)
    {
        // Uses the same close-then-create order as CreateEventPopUp, so every call produces a new
        // notice dialog.
        CloseEventNoticePopUp();

        m_eventNoticePopUp = Instantiate(m_eventNoticePopUpPrefab) as EventNoticeDialog;
        m_eventNoticePopUp.transform.parent = transform;
        m_eventNoticePopUp.transform.localScale = Vector3.one;
        m_eventNoticePopUp.transform.localPosition = Vector3.zero;

        m_eventNoticePopUp.SetData(title, webViewEvent, closeButtonEvent);

        return m_eventNoticePopUp;
    }
    #endregion
    #region TooltipRenderer
    public TooltipRenderer CreateTooltipRenderer(string data, int xPos, int yPos, bool showArrow, bool modalEnabled = false, float interpoationTime = 0)
    {
        // The tooltip is created and centred once. Every later call refills the same instance
        // through SetData with the new text, coordinates and arrow setting.
        if (m_tooltipRenderer == null)
        {
            m_tooltipRenderer = Instantiate(_tooltipRenderer) as TooltipRenderer;
            m_tooltipRenderer.transform.parent = transform;
            m_tooltipRenderer.transform.localScale = Vector3.one;
            m_tooltipRenderer.transform.localPosition = Vector3.zero;
        }

        m_tooltipRenderer.SetData(data, xPos, yPos, showArrow, modalEnabled, interpoationTime);
        return m_tooltipRenderer;
    }

    #endregion
    #region SkipButtonDialog

    /// <summary>
    /// Waits the given number of seconds, then invokes action if one was supplied, so a null action
    /// is harmless. It runs through StartCoroutine on this component, so it stops if this
    /// GameObject is deactivated or destroyed first.
    /// </summary>
    IEnumerator DoSomethingWithDelay(System.Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (action != null)
        {
            action();
        }
    }
    public void CreateSkipButtonDialog(System.Action onClick, float delay, bool type = false)
    {
        // When SkipCutScene is set, no button is shown and onClick is scheduled to fire on its
        // own. For example, a delay of 2 makes onClick run about two seconds later with no user
        // input.
        if (Engine.Instance.SkipCutScene)
        {
            StartCoroutine(DoSomethingWithDelay(onClick, delay));
            return;
        }
        if (m_skipButtonDialog == null)
        {
            // A type of false picks the regular skip button prefab and true picks the cut scene
            // one. The choice only matters on creation, because an existing dialog is reused
            // whatever type a later call passes.
            m_skipButtonDialog = Instantiate((type == false) ? _skipButtonDialog : _cutSceneSkipButtonDialog) as SkipButtonDialog;
            m_skipButtonDialog.transform.parent = transform;
            m_skipButtonDialog.transform.localScale = Vector3.one;
        }
        // onClick and delay are reapplied on every call, including when the dialog already
        // existed.
        m_skipButtonDialog.SetData(onClick, delay);
    }
    public void DestroySkipButtonDialog()
    {
        // This only calls the dialog's own Destroy. m_skipButtonDialog itself is not cleared here.
        if (m_skipButtonDialog != null)
        {
            m_skipButtonDialog.Destroy();
        }
    }
    #endregion
    #region StorytellingDialog
    public void CreateStorytellingDialog(string data, float interpolationTime, float delay, float buttonShowtime = 0, string infoStr = "", EventReceiveSocket[] targets = null)
    {
        // Data is set only when the dialog is first created. A call while m_storyTellingDialog is
        // still set does nothing, so that call's text and timings are dropped.
        if (m_storyTellingDialog == null)
        {
            m_storyTellingDialog = Instantiate(_storyTellingDialog) as StorytellingDialog;
            m_storyTellingDialog.transform.parent = transform;
            m_storyTellingDialog.transform.localScale = Vector3.one;
            m_storyTellingDialog.SetData(data, interpolationTime, delay, buttonShowtime, infoStr, targets);
        }
    }
    #endregion
    #region ItemBuyResult
    public void CreateItemBuyResultDialog(InventoryItem data, UIDefines.ItemRecieveType recieveType, Action<int> retryAction, int shopID = -1, PurchaseType type = PurchaseType.None, int cost = -1, int nDepth = 0)
    {
        // Grade X items go to the separate RewardImmortalItemDialog, which also receives
        // retryAction, shopID, type and cost. Other grades use the shared ItemBuyResultDialog,
        // which only gets the item and the receive type.
        if (data.Info.Grade == GradeType.X)
        {
            if (m_rewardImmortalItemDialog == null)
            {
                m_rewardImmortalItemDialog = Instantiate(_rewardImmortalItemDialog) as RewardImmortalItemDialog;
                m_rewardImmortalItemDialog.transform.parent = transform;
                m_rewardImmortalItemDialog.transform.localPosition = Vector3.zero;
                m_rewardImmortalItemDialog.transform.localScale = Vector3.one;
            }
            m_rewardImmortalItemDialog.SetData(data, recieveType, retryAction, shopID, type, cost);
        }
        else
        {
            if (m_itemBuyResultDialog == null)
            {
                MakeItemBuyDialog();
            }
            m_itemBuyResultDialog.SetData(data, recieveType);
        }

        // A depth of zero leaves panel depths as they are. A non-zero depth is applied to every
        // cached result dialog that exists, including one left from an earlier call that took the
        // other branch.
        if (0 != nDepth)
        {
            if (m_itemBuyResultDialog != null)
                m_itemBuyResultDialog.SetDepthPanel(nDepth);
            if (m_rewardImmortalItemDialog != null)
                m_rewardImmortalItemDialog.SetDepthPanel(nDepth);
        }
    }
    /// <summary>
    /// Stack items always use ItemBuyResultDialog, with no grade check on this path.
    /// </summary>
    public void CreateItemBuyResultDialog(StackInventoryItem data, UIDefines.ItemRecieveType recieveType, int nDepth = 0)
    {
        if (m_itemBuyResultDialog == null)
        {
            MakeItemBuyDialog();
        }

        m_itemBuyResultDialog.SetData(data, recieveType);

        if (0 != nDepth)
            m_itemBuyResultDialog.SetDepthPanel(nDepth);
    }

    /// <summary>
    /// Shared by both CreateItemBuyResultDialog overloads, so the buy result dialog is always built
    /// the same way.
    /// </summary>
    private void MakeItemBuyDialog()
    {
        m_itemBuyResultDialog = Instantiate(_itemBuyResultDialog) as ItemBuyResultDialog;
        m_itemBuyResultDialog.transform.parent = transform;
        m_itemBuyResultDialog.transform.localScale = Vector3.one;

    }
    #endregion
    #region ItemMultiBuyResult
    /// <summary>
    /// Both overloads reuse one ItemMultiBuyResultDialog and pass the whole array and purchase
    /// details on every call. cost and buyShopID default to -1 when not given.
    /// </summary>
    public void CreateItemMultiBuyResultDialog(InventoryItem[] data, Action<int> retryAction, PurchaseType type, int cost = -1, int buyShopID = -1)
    {
        if (m_itemMultiButResultDialog == null)
        {
            MakeItemMultiBuyDialog();
        }
        m_itemMultiButResultDialog.SetData(data, retryAction, type, cost, buyShopID);
    }
    public void CreateItemMultiBuyResultDialog(StackInventoryItem[] data, Action<int> retryAction, PurchaseType type, int cost = -1, int buyShopID = -1)
    {
        if (m_itemMultiButResultDialog == null)
        {
            MakeItemMultiBuyDialog();
        }
        m_itemMultiButResultDialog.SetData(data, retryAction, type, cost, buyShopID);

    }
    private void MakeItemMultiBuyDialog()
    {
        m_itemMultiButResultDialog = Instantiate(_itemMultiButResultDialog) as ItemMultiBuyResultDialog;
        m_itemMultiButResultDialog.transform.parent = transform;
        m_itemMultiButResultDialog.transform.localScale = Vector3.one;

    }
    #endregion

    #region QuestionDialog
    public void CreateQuestionDialog(string title, string desc)
    {
        // The title and description are set only at creation. While the question dialog exists,
        // further calls are ignored.
        if (m_questionDialog == null)
        {
            m_questionDialog = Instantiate(_questionDialog) as QuestionDialog;

            m_questionDialog.transform.parent = transform;
            m_questionDialog.transform.localPosition = Vector3.zero;
            m_questionDialog.transform.localScale = Vector3.one;

            m_questionDialog.SetData(title, desc);
        }

    }
    #endregion
    #region FriendInviteDialog
    public void CreateFriendInviteDialog(Assets.Script.WarppedFriendInfo[] friendInfos, Transform parent = null)
    {
        // As with CreateQuestionDialog, friendInfos are applied only on first creation.
        if (m_friendInviteDialog == null)
        {
            m_friendInviteDialog = Instantiate(_friendInviteDialog) as FriendInviteDialog;

            // A supplied parent takes precedence. With null, the dialog is placed under this
            // component.
            m_friendInviteDialog.transform.parent = parent ?? transform;
            m_friendInviteDialog.transform.localPosition = Vector3.zero;
            m_friendInviteDialog.transform.localScale = Vector3.one;

            m_friendInviteDialog.SetData(friendInfos);
        }
    }
    #endregion

    #region InviteNoticeDialog
    public void CreateInviteNoticeDialog(string playerName, MapID mapid, Action<CombatTicketType> join, Action reject)
    {
        // Both invite overloads share m_inviteNoticeDialog. While one invite notice is open, a
        // second invite of either kind is ignored rather than queued.
        if (null == m_inviteNoticeDialog)
        {
            m_inviteNoticeDialog = Instantiate(_inviteNoticeDialog) as InviteNoticeDialog;

            m_inviteNoticeDialog.transform.parent = transform;
            m_inviteNoticeDialog.transform.localPosition = Vector3.zero;
            m_inviteNoticeDialog.transform.localScale = Vector3.one;

            m_inviteNoticeDialog.SetData(playerName, mapid, join, reject, 10f);
        }
    }
    /// <summary>
    /// This overload takes a rootName and a plain accept Action instead of a MapID and a join
    /// callback typed by CombatTicketType.
    /// </summary>
    public void CreateInviteNoticeDialog(string playerName, string rootName, Action accept, Action reject)
    {
        if (null == m_inviteNoticeDialog)
        {
            m_inviteNoticeDialog = Instantiate(_inviteNoticeDialog) as InviteNoticeDialog;

            m_inviteNoticeDialog.transform.parent = transform;
            m_inviteNoticeDialog.transform.localPosition = Vector3.zero;
            m_inviteNoticeDialog.transform.localScale = Vector3.one;

            m_inviteNoticeDialog.SetData(playerName, rootName, accept, reject, 10f);
        }
    }
    #endregion

    #region BlockUserDialog
    public void CreateBlockUserDialog()
    {
        if (null == m_blockUserDialog)
        {
            // NGUITools.AddChild instantiates the prefab's GameObject as a child of this one, so
            // no manual reparenting follows. The dialog takes no data.
            m_blockUserDialog = NGUITools.AddChild(gameObject, _blockUserDialog.gameObject).GetComponent<BlockUserDialog>();
        }
    }
    #endregion

    #region StorageItemMoveDialog
    public void CreateStorageItemMoveDialog(InventoryItem item, string buttonStr = "", Action confirmAction = null, bool showArrowAndButton = false, int nDepth = 0, bool isAccessoriSelect = false)
    {
        if (null == m_storageItemMoveDialog)
        {
            // The dialog is created as a child through NGUITools.AddChild, then positioned and
            // scaled like the others.
            m_storageItemMoveDialog = NGUITools.AddChild(gameObject, _storageItemMoveDialog.gameObject).GetComponent<StorageItemMoveDialog>();

            m_storageItemMoveDialog.transform.parent = transform;
            m_storageItemMoveDialog.transform.localPosition = Vector3.zero;
            m_storageItemMoveDialog.transform.localScale = Vector3.one;

            // confirmAction and the button label are bound only at creation. A later call while
            // the dialog exists keeps the first caller's action and label.
            m_storageItemMoveDialog.MoveItem = confirmAction;
            // Passing the default buttonStr keeps the label the prefab already has.
            if (buttonStr != string.Empty)
            {
                m_storageItemMoveDialog.SetButtonString = buttonStr;
            }

        }

        // The depth and item data are applied on every call, so an existing dialog is refilled
        // with the new item. The second SetData argument is always true here.
        if (nDepth != 0)
            m_storageItemMoveDialog.SetDepthPanel(nDepth);


        m_storageItemMoveDialog.SetData(item, true, showArrowAndButton, StorageItemMoveDialog.E_ALIGN.Center, isAccessoriSelect);
    }
    #endregion
    #region CommonMenuBar

    public CommonMenuBar CreateCommonMenuBar(Transform parent)
    {
        // The menu bar is created once under the given parent. Later calls return the same
        // instance and ignore their parent argument.
        if (m_commonMenuBar == null)
        {
            m_commonMenuBar = Instantiate(_commonMenuBar) as CommonMenuBar;
            m_commonMenuBar.transform.parent = parent;
            m_commonMenuBar.transform.localPosition = Vector3.zero;
            m_commonMenuBar.transform.localScale = Vector3.one;
        }
        return m_commonMenuBar;
    }
    #endregion
    #region KnightageCreateDialog

    public void CreateKnightageDialog()
    {
        // Only creates the guild creation dialog. No data is passed, and a second call while it
        // exists does nothing.
        if (null == m_knightageCreateDialog)
        {
            m_knightageCreateDialog = Instantiate(_knightageCreateDialog) as KnightageCreateDialog;
            m_knightageCreateDialog.transform.parent = transform;
            m_knightageCreateDialog.transform.localPosition = Vector3.zero;
            m_knightageCreateDialog.transform.localScale = Vector3.one;
        }
    }
    #endregion
    #region SkillPointBuyDialog
    public void CreateSkillBuyDialog(int defaultSp, Action<int> OnClickBuyButton)
    {
        if (m_skillPointBuyDialog == null)
        {
            // Built through NGUITools.AddChild on first use. defaultSp and the buy callback are
            // replaced on every call.
            m_skillPointBuyDialog = NGUITools.AddChild(gameObject, _skillPointBuyDialog.gameObject).GetComponent<SkillPointBuyDialog>();
        }
        m_skillPointBuyDialog.SetData(defaultSp, OnClickBuyButton);
    }
    #endregion

    #region ItemRewardTextureComplete

    /// <summary>
    /// 보상획득시 보여주는 UI를 표시하는 메서드.
    /// </summary>
    public void CreateQuestRewardCompleteDialog(GetItemCause getType, int packageItemId)
    {
        // Both quest reward overloads set data only when the dialog is created. A reward shown
        // while m_QuestRewardCompleteDialog is still set is skipped.
        if (m_QuestRewardCompleteDialog == null)
        {
            m_QuestRewardCompleteDialog = Instantiate(_QuestRewardCompleteDialog) as ItemRewardCompleteDialog;
            m_QuestRewardCompleteDialog.transform.parent = gameObject.transform;
            m_QuestRewardCompleteDialog.transform.localScale = Vector3.one;
            m_QuestRewardCompleteDialog.SetData(getType, packageItemId);
        }
    }

    /// <summary>
    /// Same as the overload above, but also forwards onConfirm to the dialog.
    /// </summary>
    public void CreateQuestRewardCompleteDialog(GetItemCause getType, int packageItemId, System.Action onConfirm)
    {
        if (m_QuestRewardCompleteDialog == null)
        {
            m_QuestRewardCompleteDialog = Instantiate(_QuestRewardCompleteDialog) as ItemRewardCompleteDialog;
            m_QuestRewardCompleteDialog.transform.parent = gameObject.transform;
            m_QuestRewardCompleteDialog.transform.localScale = Vector3.one;
            m_QuestRewardCompleteDialog.SetData(getType, packageItemId, onConfirm);
        }
    }
    #endregion

    #region RewardsList
    public void CreateRewardsListDialog(CombatType combatType)
    {
        if (m_RewardsListDialog == null)
        {
            // The rewards list is created once and refreshed for the given combat type on every
            // call.
            m_RewardsListDialog = NGUITools.AddChild(gameObject, _RewardsListDialog.gameObject).GetComponent<RewardsListDialog>();
        }
        m_RewardsListDialog.SetData(combatType);
    }
    #endregion

    #region CountEventDialog
    public void CreateCountEventDialog(bool isOnInventory, StackInventoryItem item, string title, Action<int> callBack, bool isKeep = false)
    {
        // Without an assigned prefab, the method returns silently and callBack is never invoked.
        if (_countEventDialog == null)
        {
            return;
        }

        // A new count dialog is instantiated on every call, and m_countEventDialog is pointed at
        // it.
        m_countEventDialog = Instantiate(_countEventDialog) as CountEventDialog;
        m_countEventDialog.transform.parent = transform;
        m_countEventDialog.transform.localScale = Vector3.one;
        // title is passed for two of the SetData parameters.
        m_countEventDialog.SetData(isOnInventory, item, title, title, isKeep);
        // callBack is added with +=, so it is attached to this new instance only.
        m_countEventDialog.OnCountEvent += callBack;
    }
    #endregion
    #region ShopDialog
    public void CreateShopMiniDialog(LinkShopInfo.ShopLinkType linkType, string title, Action closeButtonEvent = null)
    {
        if (m_shopMiniDialog == null)
        {
            // The mini shop is created once. The link type, title and close handler are replaced
            // on every call.
            m_shopMiniDialog = Instantiate(_ShopMiniDialog) as ShopMiniDialog;
            m_shopMiniDialog.transform.parent = transform;
            m_shopMiniDialog.transform.localScale = Vector3.one;
            m_shopMiniDialog.transform.localPosition = Vector3.zero;

        }

        m_shopMiniDialog.SetData(linkType,
                                 title,
                                 closeButtonEvent);
    }

    #endregion
    #region HelpDialog
    public void CreateHelpDialog(HelpType type, SubHelpType subType = SubHelpType.None, Transform parent = null, bool isShopDialog = true)
    {
        if (m_helpDialog == null)
        {
            m_helpDialog = Instantiate(_HelpDialog) as HelpDialog;
            // The parent is chosen only when the help dialog is created. A later call with a
            // different parent reuses the dialog where it already is.
            m_helpDialog.transform.parent = parent ?? transform;
            m_helpDialog.transform.localScale = Vector3.one;
            m_helpDialog.transform.localPosition = Vector3.zero;
        }

        m_helpDialog.SetData(type, subType, isShopDialog);
    }
    #endregion

    #region GuildInfoDialog
    public void CreateGuildInfoDialog(GuildID guildId, int initTabIndex = 0, bool forceOpen = false, Action closeEvent = null)
    {
        // The dialog comes from m_bundleLoader, and all setup happens inside the callback the
        // loader invokes with the GuildInfoDialog.
        m_bundleLoader.OnLoadFromAssetBundle<GuildInfoDialog>(UIBundleType.GuildInfoDialog, (dialog) =>
        {
            // Only the local z changes, to 400, while x and y are kept. The guild dialogs in this
            // file use z values of 300, 400 or 800.
            dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, 400);
            // closeEvent may be null, and adding null to a delegate leaves it unchanged.
            dialog.m_dialogDisposeEvent += closeEvent;
            // Shop requests from the guild dialog are routed to CreateShopDialog on this
            // component.
            dialog.ShowShopDialog += CreateShopDialog;
            // The guild id and starting tab are set after the events are wired.
            dialog.SetTargetGuildId(guildId, initTabIndex);
        });
    }
    public void RefreshGuildInfoDialog(GuildID guildId, int initTabIndex = 0)
    {
        GuildInfoDialog info = null;
        // Refresh only acts on a dialog the bundle loader already holds. If none is cached,
        // nothing happens.
        if (m_bundleLoader.GetCashedDialog<GuildInfoDialog>(UIBundleType.GuildInfoDialog, out info))
        {
            // CreateShopDialog is added only when no handler is attached, so repeated refreshes do
            // not stack duplicate subscriptions.
            if (info.ShowShopDialog == null) info.ShowShopDialog += CreateShopDialog;
            info.SetTargetGuildId(guildId, initTabIndex);
        }
    }
    #endregion

    #region GuildInfoPopupDialog
    public void CreateGuildInfoPopupDialog(GuildID guildID, GuildID backGuildID, int initTabIndex = 0, bool forceOpen = false)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildInfoPopupDialog>(UIBundleType.GuildInfoPopupDialog, (dialog) =>
        {
            dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, 300);
            // backGuildID is passed along with the target guild.
            dialog.SetTargetGuildId(guildID, backGuildID);
        });
    }
    #endregion

    #region GuildListDialog

    public void CreateGuildListDialog()
    {
        // Only the shop request event is wired. The list dialog receives no data.
        m_bundleLoader.OnLoadFromAssetBundle<GuildListDialog>(UIBundleType.GuildListDialog, (dialog) =>
        {
            dialog.ShowShopDialog += CreateShopDialog;
        });
    }
    #endregion

    #region GuildCreateGuildDialog
    public void CreateGuildCreateGuildDialog()
    {
        // The empty callback just loads the creation dialog with no extra setup.
        m_bundleLoader.OnLoadFromAssetBundle<GuildCreateGuildDialog>(UIBundleType.GuildCreateDialog, (dialog) => { });
    }
    #endregion

    #region GuildChangeMemberGradeDialog
    public void CreateGuildChangeMemberGradeDialog(GuildMemberInfo member, Action<UserID, GuildMemberGrade> OnChangeMemberPosition)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildChangeMemberGradeDialog>(UIBundleType.GuildChangeMemberGradeDialog, (dialog) =>
        {
            // The member is set before OnChangeMemberPosition is subscribed to the dialog's
            // ChangeMemberPosition event.
            dialog.SetData(member);
            dialog.ChangeMemberPosition += OnChangeMemberPosition;
        });
    }
    #endregion

    #region GuildChangeNotificationDialog
    public NormalInputDialog CreateGuildChangeNotificationOrRecommendDialog(string title, string notification, int maxChar = 270)
    {
        // The input dialog is created once through NGUITools.AddChild and reused for both notices
        // and recommendations.
        if (m_guildChangeNotificationDialog == null)
        {
            m_guildChangeNotificationDialog = NGUITools.AddChild(gameObject, _GuildChangeNotificationDialog.gameObject).GetComponent<NormalInputDialog>();
        }

        // The placeholder text is chosen by maxChar alone. The default of 270 selects the
        // notification alert text, and any other value, such as 100, selects the guild description
        // text.
        var descStr = maxChar == 270 ? UIStringDatas.GetStringData(UIStringDatas.StringData.GuildChangeGuildNotificationAlertDefaultText) : UIStringDatas.GetStringData(UIStringDatas.StringData.GuildCreateDialogGuildDescDefaultText);

        // Only the title, placeholder text, maxChar and the Confirm label are supplied. The other
        // slots get null or PurchaseType.None.
        m_guildChangeNotificationDialog.SetData(title,
                                                null,
                                                null,
                                                descStr,
                                                maxChar,
                                                UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                                                PurchaseType.None,
                                                null);
        // The current text is written after SetData, so it is what the input holds afterwards. A
        // null notification becomes an empty field.
        m_guildChangeNotificationDialog.input.value = notification ?? string.Empty;

        return m_guildChangeNotificationDialog;
    }
    #endregion

    #region GuildMapDialog
    public void CreateGuildMapDialog()
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildMapDialog>(UIBundleType.GuildMapDialog, (dialog) =>
        {
            // The map dialog is moved to local z 800 before OpenGuildMapDialog runs.
            dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, 800);
            dialog.m_showShopDialog += CreateShopDialog;
            dialog.OpenGuildMapDialog();
        });
    }
    /// <summary>
    /// This and the next two map helpers only act on a GuildMapDialog already cached by the bundle
    /// loader, and otherwise do nothing.
    /// </summary>
    public void SetGuildMapGuildFlag(bool isActive)
    {
        GuildMapDialog info = null;
        if (m_bundleLoader.GetCashedDialog<GuildMapDialog>(UIBundleType.GuildMapDialog, out info))
        {
            info.SetGuildMapGuildFlag(isActive);
        }
    }
    public void UpdateGuildMapGuildFlag()
    {
        GuildMapDialog info = null;
        if (m_bundleLoader.GetCashedDialog<GuildMapDialog>(UIBundleType.GuildMapDialog, out info))
        {
            info.SetGuildFlagObject();
        }
    }
    public void CloseGuildMapDialog()
    {
        GuildMapDialog info = null;
        if (m_bundleLoader.GetCashedDialog<GuildMapDialog>(UIBundleType.GuildMapDialog, out info))
        {
            info.CloseGuildMapDialog();
        }
    }
    #endregion

    #region CloseALLGuildDialog
    public void CloseALLGuildDialog()
    {
        // Releases six guild dialog types through the bundle loader. The popup, list, create and
        // member grade dialogs are not cleared by this call.
        m_bundleLoader.Clear(UIBundleType.GuildInfoDialog);
        m_bundleLoader.Clear(UIBundleType.GuildRankingDialog);
        m_bundleLoader.Clear(UIBundleType.GuildMissionDialog);
        m_bundleLoader.Clear(UIBundleType.GuildVersusDialog);
        m_bundleLoader.Clear(UIBundleType.GuildBoardDialog);
        m_bundleLoader.Clear(UIBundleType.GuildMapDialog);
    }
    #endregion
    #region GuildRankingDialog
    /// <summary>
    /// The ranking, mission, versus and board dialogs share one pattern. closeEvent is subscribed
    /// to disposal and shop requests go to CreateShopDialog, then OpenDialog is called last so both
    /// handlers are already attached when the dialog opens.
    /// </summary>
    public void CreateGuildRankingDialog(Action closeEvent = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildRankingDialog>(UIBundleType.GuildRankingDialog, (dialog) =>
        {
            dialog.m_dialogDisposeEvent += closeEvent;
            dialog.m_showShopDialog += CreateShopDialog;
            dialog.OpenDialog();
        });
    }
    #endregion

    #region GuildMissionDialog
    public void CreateGuildMissionDialog(Action closeEvent = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildMissionDialog>(UIBundleType.GuildMissionDialog, (dialog) =>
        {
            dialog.m_dialogDisposeEvent += closeEvent;
            dialog.m_showShopDialog += CreateShopDialog;
            dialog.OpenDialog();
        });
    }
    #endregion

    #region GuildVersusDialog
    public void CreateGuildVersusDialog(Action closeEvent = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildVersusDialog>(UIBundleType.GuildVersusDialog, (dialog) =>
        {
            // Of these four dialogs, only the versus dialog also sets its local z, to 400.
            dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, 400);
            dialog.m_dialogDisposeEvent += closeEvent;
            dialog.m_showShopDialog += CreateShopDialog;
            dialog.OpenDialog();
        });
    }
    #endregion

    #region GuildBoardDialog
    public void CreateGuildBoardDialog(Action closeEvent = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildBoardDialog>(UIBundleType.GuildBoardDialog, (dialog) =>
        {
            dialog.m_dialogDisposeEvent += closeEvent;
            dialog.m_showShopDialog += CreateShopDialog;
            dialog.OpenDialog();
        });
    }
    #endregion


    #region RebornConfirmDialog
    public void CreateRebornConfirmDialog(Action OnEvent = null)
    {
        // OnEvent is subscribed to the dialog's m_rebornComplete event. With the default null,
        // nothing is added.
        m_bundleLoader.OnLoadFromAssetBundle<RebornConfirmDialog>(UIBundleType.RebornConfirmDialog, (dialog) =>
        {
            dialog.m_rebornComplete += OnEvent;
        });
    }
    #endregion

    #region RebornComplete
    public void CreateRebornComplete(Action OnEvent = null)
    {
        // OnEvent is subscribed to RebornDialog's m_onCompleteEvent, again a no-op when it is
        // null.
        m_bundleLoader.OnLoadFromAssetBundle<RebornDialog>(UIBundleType.RebornDialog, (dialog) =>
        {
            dialog.m_onCompleteEvent += OnEvent;
        });
    }
    #endregion

    #region FailDialog

    public void CreateFailDialog(Action openInven, Action endEvent = null)
    {
        // The fail dialog is created once, but its handlers are reassigned on every call,
        // replacing the previous caller's.
        if (m_failDialog == null)
        {
            m_failDialog = Instantiate(_FailDialog) as FailDialog;
            m_failDialog.transform.parent = transform;
            m_failDialog.transform.localScale = Vector3.one;
            m_failDialog.transform.localPosition = Vector3.zero;
        }
        // openInven is assigned to the inventory, shop and skill handlers alike, so all three run
        // the same action. Only endEvent differs, as the exit handler.
        m_failDialog.OnOpenInventory = openInven;
        m_failDialog.OnOpenShop = openInven;
        m_failDialog.OnOpenSkill = openInven;
        m_failDialog.OnExit = endEvent;
    }

    #endregion
    #endregion
}
