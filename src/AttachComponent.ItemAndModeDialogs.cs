/*
 * Opens the game's item, auction, exploration, event and mode-selection dialogs, and looks up
 * dialogs already loaded. Dialogs built from prefab fields are kept in one member field each and
 * reused: the first call instantiates and places them, and later calls only feed new data.
 * Bundle-backed dialogs are requested through m_bundleLoader, and each one is set up inside the
 * callback that receives the loaded instance. A few helpers close or destroy specific dialogs,
 * pages and popups and clear their fields so the next create call builds them again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Assets.Script.Engine;
using Assets.Script.Service;

using ServerLibrary.Packets;
using ServerLibrary;

//어태치 오브젝트, 비디오, 요정 후원, 웹메시지 박스, 확률표, 이벤트 팝업 출력
//다이얼로그 열기, 다이얼로그 가져오기
public partial class AttachComponent : MonoBehaviour
{
    /// <summary>
    /// Lazily creates the option-selection dialog under this component's parent with zero position
    /// and unit scale, then pushes the item and confirm callback on every call, so one instance
    /// serves repeated requests.
    /// </summary>
    public void CreateSelectOptionDialog(InventoryItem item, Action<DynamicOptionPrefixType> onConfirm)
    {
        if (m_selectOptionDialog == null)
        {
            m_selectOptionDialog = Instantiate(_selectOptionDialog) as SelectOptionDialog;
            m_selectOptionDialog.transform.parent = transform.parent;
            m_selectOptionDialog.transform.localPosition = Vector3.zero;
            m_selectOptionDialog.transform.localScale = Vector3.one;
        }

        m_selectOptionDialog.SetData(item, onConfirm);
    }

    /// <summary>
    /// Only adjusts the loaded dialog's z to 400, keeping its x and y; no data is passed.
    /// </summary>
    public void CreateGuildFlagDialog()
    {
        m_bundleLoader.OnLoadFromAssetBundle<GuildFlagDialog>(UIBundleType.GuildFlagDialog, (dialog) =>
            {
                dialog.transform.localPosition = new Vector3(dialog.transform.localPosition.x, dialog.transform.localPosition.y, 400f);
            });
    }

    /// <summary>
    /// 전투력 증명 합성 창(스냅 샷 그룹 선택 창) 다이얼로그 출력
    /// </summary>
    /// <param name="groupIDs"></param>
    /// <param name="onClickRenderer"></param>
    public void CreateMakingTypeSelectDialog(int[] groupIDs, Action<int> onClickRenderer)
    {
        // Instantiated once and reused; later calls only replace the group IDs and click callback
        // through SetData.
        if (m_makingTypeSelectDialog == null)
        {
            m_makingTypeSelectDialog = Instantiate(_makingTypeSelectDialog) as MakingTypeSelectDialog;
            m_makingTypeSelectDialog.transform.parent = transform.parent;
            m_makingTypeSelectDialog.transform.localPosition = Vector3.zero;
            m_makingTypeSelectDialog.transform.localScale = Vector3.one;
        }

        m_makingTypeSelectDialog.SetData(groupIDs, onClickRenderer);
    }

    /// <summary>
    /// The reused field is also what AuctionIsOpen checks, so the dialog counts as open from the
    /// first call until ForceDestroyAuction clears it.
    /// </summary>
    public void CreateAuctionDialog(long auctionKey)
    {
        if (m_auctionDialog == null)
        {
            m_auctionDialog = Instantiate(_auctionDialogPrefab) as AuctionDialog;
            m_auctionDialog.transform.parent = transform.parent;
            m_auctionDialog.transform.localPosition = Vector3.zero;
            m_auctionDialog.transform.localScale = Vector3.one;
        }

        m_auctionDialog.SetData(auctionKey);
    }

    /// <summary>
    /// Getter with a side effect: reading the property creates and places the dialog if it does not
    /// exist yet. It never sets data.
    /// </summary>
    public GuildBattleInGameDialog GuildBattleInGameDialog
    {
        get
        {
            if (m_guildBattleInGameDialog == null)
            {
                m_guildBattleInGameDialog = Instantiate(_guildBattleInGameDialog) as GuildBattleInGameDialog;
                m_guildBattleInGameDialog.transform.parent = transform.parent;
                m_guildBattleInGameDialog.transform.localPosition = Vector3.zero;
                m_guildBattleInGameDialog.transform.localScale = Vector3.one;
            }

            return m_guildBattleInGameDialog;
        }
    }

    /// <summary>
    /// Reused single instance: a second request replaces the texts and all three callbacks of the
    /// first. The instance is returned so callers can adjust it further.
    /// </summary>
    public NormalTwoButtonDialog CreateNormalTwoButtonDialog(string titleStr, string infoStr, string buttonStr1, string buttonStr2, Action onButton1, Action onButton2, Action onCancel = null)
    {
        if (m_normalTwoButtonDialog == null)
        {
            m_normalTwoButtonDialog = Instantiate(_normalTwoButtonDialog) as NormalTwoButtonDialog;
            m_normalTwoButtonDialog.transform.parent = transform.parent;
            m_normalTwoButtonDialog.transform.localPosition = Vector3.zero;
            m_normalTwoButtonDialog.transform.localScale = Vector3.one;
        }

        m_normalTwoButtonDialog.SetData(titleStr, infoStr, buttonStr1, buttonStr2, onButton1, onButton2, onCancel);

        return m_normalTwoButtonDialog;
    }

    public NormalDialog CreateNormalConfirmDialog(string title, string confirmButton, string info, string subInfo, Action confirmCallback = null, Action cancelCallback = null)
    {
        if (m_normalConfirmDialog == null)
        {
            // Built from m_normalConfirmDialogPrefab, unlike the other dialogs, which use
            // underscore-prefixed prefab fields.
            m_normalConfirmDialog = Instantiate(m_normalConfirmDialogPrefab) as NormalDialog;
            m_normalConfirmDialog.transform.parent = transform.parent;
            m_normalConfirmDialog.transform.localPosition = Vector3.zero;
            m_normalConfirmDialog.transform.localScale = Vector3.one;
        }

        // The fixed arguments 0, -1.0f and true are passed as they stand on every call. Only the
        // title, button text and info strings vary.
        m_normalConfirmDialog.setData(0, title, confirmButton, info, subInfo , -1.0f, true);

        // Callbacks are subscribed with += instead of assigned. A null callback adds nothing, so
        // the defaults leave the events as they were.
        m_normalConfirmDialog.OnConfirm += confirmCallback;
        m_normalConfirmDialog.OnCancel += cancelCallback;

        return m_normalConfirmDialog;
    }

    /// <summary>
    /// SetData runs only inside the creation branch. If the dialog already exists, a new
    /// CostumeRewardInfo is ignored and the old contents stay.
    /// </summary>
    public void CreateItemListDialog(CostumeRewardInfo data)
    {
        if (m_itemListDialog == null)
        {
            m_itemListDialog = Instantiate(_itemListDialog) as ItemListDialog;
            m_itemListDialog.transform.parent = transform.parent;
            m_itemListDialog.transform.localPosition = Vector3.zero;
            m_itemListDialog.transform.localScale = Vector3.one;
            m_itemListDialog.SetData(data);
        }
    }

	/// <summary>
	/// Uses its own field and prefab, separate from m_itemListDialog, but has the same create-only
	/// SetData behaviour as the CostumeRewardInfo overload above.
	/// </summary>
	public void CreateItemListVerticalDialog(CostumeRewardInfo data)
	{
		if(m_itemListVerticalScrollDialog == null)
		{
			m_itemListVerticalScrollDialog = Instantiate(_itemListVerticalScrollDialog) as ItemListDialog;
			m_itemListVerticalScrollDialog.transform.parent = transform.parent;
			m_itemListVerticalScrollDialog.transform.localPosition = Vector3.zero;
			m_itemListVerticalScrollDialog.transform.localScale = Vector3.one;
			m_itemListVerticalScrollDialog.SetData(data);
		}
	}

    /// <summary>
    /// Shares m_itemListDialog with the CostumeRewardInfo overload. Unlike that overload, it
    /// refreshes the item and stack-item lists on every call.
    /// </summary>
    public ItemListDialog CreateItemListDialog(ItemTableID[] itemList, StackItemTableID[] stackItemList)
    {
        if (m_itemListDialog == null)
        {
            m_itemListDialog = Instantiate(_itemListDialog) as ItemListDialog;
            m_itemListDialog.transform.parent = transform.parent;
            m_itemListDialog.transform.localPosition = Vector3.zero;
            m_itemListDialog.transform.localScale = Vector3.one;
        }

        m_itemListDialog.SetData(itemList, stackItemList);
        return m_itemListDialog;
    }

    public void CreateExplorationRaidPopupDialog(int zoneID)
    {
        if (m_explorationRaidPopupDialog == null)
        {
            m_explorationRaidPopupDialog = Instantiate(_explorationRaidPopupDialog) as ExplorationRaidPopupDialog;
            // Parented to this component's own transform, not its parent as the earlier dialogs
            // are.
            m_explorationRaidPopupDialog.transform.parent = transform;
            m_explorationRaidPopupDialog.transform.localPosition = Vector3.zero;
            m_explorationRaidPopupDialog.transform.localScale = Vector3.one;
        }

        // The zone is assigned as a field instead of through SetData, so the dialog sees only the
        // value set here.
        m_explorationRaidPopupDialog.zoneID = zoneID;

    }

    public ExplorationMiniMapDialog CreateExplorationMiniMapDialog(string textureName)
    {
        // With no combat HUD scene present this returns null before anything is created, so
        // callers must handle a null result.
        if (Engine.Instance.UIContainer.CombatHUDScene == null)
        {
            //탐험에서만 쓰는 기능이기 때문에 마을에서 호출되면 생성하지 않게 처리
            return null;
        }

        if (m_explorationMiniMapDialog == null)
        {
            m_explorationMiniMapDialog = Instantiate(_explorationMiniMapDialog) as ExplorationMiniMapDialog;
            // The minimap sits under the combat HUD scene, not under this component, with a fixed
            // 55-degree z rotation and fixed local offset (292, -383). If the HUD scene is
            // destroyed and rebuilt, the field still refers to the old instance until it becomes
            // null.
            m_explorationMiniMapDialog.transform.parent = Engine.Instance.UIContainer.CombatHUDScene.transform;
            m_explorationMiniMapDialog.transform.localRotation = Quaternion.Euler(0,0,55);
            m_explorationMiniMapDialog.transform.localPosition = new Vector3(292, -383, 0);
            m_explorationMiniMapDialog.transform.localScale = Vector3.one;
        }

        m_explorationMiniMapDialog.SetMapTextureName(textureName);
        return m_explorationMiniMapDialog;
    }

    public ExplorationMapDialog CreateExplorationMapDialog(string mapTextureName)
    {
        if (m_explorationMapDialog == null)
        {
            m_explorationMapDialog = Instantiate(_explorationMapDialog) as ExplorationMapDialog;
            m_explorationMapDialog.transform.parent = transform;
            m_explorationMapDialog.transform.localPosition = Vector3.zero;
            m_explorationMapDialog.transform.localScale = Vector3.one;
        }

        // The texture name is reapplied on each call, so one reused map dialog can show a
        // different map per request.
        m_explorationMapDialog.SetMapTextureName(mapTextureName);
        return m_explorationMapDialog;
    }

    /// <summary>
    /// Returns the shared instance without setting data; the caller fills it in.
    /// </summary>
    public ExplorationRewardDialog CreateExplorationRewardDialog()
    {
        if (m_explorationRewardDialog == null)
        {
            m_explorationRewardDialog = Instantiate(_explorationRewardDialog) as ExplorationRewardDialog;
            m_explorationRewardDialog.transform.parent = transform;
            m_explorationRewardDialog.transform.localPosition = Vector3.zero;
            m_explorationRewardDialog.transform.localScale = Vector3.one;
        }

        return m_explorationRewardDialog;
    }

    /// <summary>
    /// 마법 변경 다이얼로그 출력
    /// </summary>
    /// <param name="item"></param>
    public void CreateMagicChangeDialog(InventoryItem item)
    {
        // The field name is spelled m_magicChagneDialog; SetData always receives false as its
        // second argument.
        if (m_magicChagneDialog == null)
        {
            m_magicChagneDialog = Instantiate(_magicChangeDialog) as MagicChangeDialog;
            m_magicChagneDialog.transform.parent = gameObject.transform;
            m_magicChagneDialog.transform.localScale = Vector3.one;
            m_magicChagneDialog.transform.localPosition = Vector3.zero;
        }

        m_magicChagneDialog.SetData(item, false);
    }

    // 파티 던전 안에서 확정 부활 확산 팝업
    public RespawnDialog CreateRespawnDialog(CombatType combatType,Action confirmRevival,Action cancelRevival, string attackerinfo = null)
    {
        if (m_respawnDialog == null)
        {            
            m_respawnDialog = Instantiate(_respawnDialog) as RespawnDialog;
            m_respawnDialog.transform.parent = transform;
            m_respawnDialog.transform.localScale = Vector3.one;
            m_respawnDialog.transform.localPosition = Vector3.zero; 
            // ESC handling is turned off only when the instance is created. This stays in effect
            // for the reused instance because nothing here turns it back on.
            m_respawnDialog.IgnoreESCEvent = true;
        }
        // Each call replaces the combat type, both revival callbacks and the optional attacker
        // text on the shared instance.
        m_respawnDialog.SetData(combatType, confirmRevival, cancelRevival,attackerinfo);
        return m_respawnDialog;
    }

    // 파티 던전 안에서 파티 해체 부활 불가는 팝업
    public DivisionDeleteNoticeDialog CreateDivisionDeleteNoticeDialog(string desc)
    {
        if (m_divisionDeleteNoticeDialog == null)
        {
            m_divisionDeleteNoticeDialog = Instantiate(_divisionDeleteNoticeDialog) as DivisionDeleteNoticeDialog;
            m_divisionDeleteNoticeDialog.transform.parent = transform;
            m_divisionDeleteNoticeDialog.transform.localScale = Vector3.one;
            m_divisionDeleteNoticeDialog.transform.localPosition = Vector3.zero;
            // Like the respawn dialog, this notice ignores ESC, so it can only be closed through
            // its own controls.
            m_divisionDeleteNoticeDialog.IgnoreESCEvent = true;
        }
        m_divisionDeleteNoticeDialog.SetData(desc);
        return m_divisionDeleteNoticeDialog;
    }

    /// <summary>
    /// ForceDestroy is called but m_respawnDialog is not set to null here. Whether the next
    /// CreateRespawnDialog builds a new instance depends on Unity reporting the destroyed object as
    /// null.
    /// </summary>
    public void DestroyRespawnDialog()
    {
        if (m_respawnDialog != null)
        {
            m_respawnDialog.ForceDestroy();
        }
    }

    public bool AuctionIsOpen
    {
        get { return m_auctionDialog != null; }
    }

    /// <summary>
    /// Clearing the field after ForceDestroy makes AuctionIsOpen false immediately and lets
    /// CreateAuctionDialog build a new instance.
    /// </summary>
    public void ForceDestroyAuction()
    {
        if (m_auctionDialog != null)
        {
            m_auctionDialog.ForceDestroy();
            m_auctionDialog = null;
        }
    }

    /// <summary>
    /// Swaps panel depths only when sour is below dest, so sour always ends on top. Example: sour 3
    /// and dest 7 become 7 and 3. With sour 7 and dest 3, or equal depths, nothing changes. A null
    /// argument also does nothing.
    /// </summary>
    void SwapModalDepth(ModalComponent sour, ModalComponent dest)
    {
        if (sour == null || dest == null)
        {
            return;
        }

        int a = sour.Depth;
        int b = dest.Depth;

        if (a < b)
        {
            sour.SetDepthPanel(b);
            dest.SetDepthPanel(a);
        }
    }

    public void CloseEventPopUp()
    {
        // Destroys the stored popup object and clears the field, so a second call does nothing.
        if (m_eventPopUp != null)
        {
            Destroy(m_eventPopUp);
            m_eventPopUp = null;
        }
    }

    public void CloseEventNoticePopUp()
    {
        if (m_eventNoticePopUp != null)
        {
            Destroy(m_eventNoticePopUp);
            m_eventNoticePopUp = null;
        }
    }

    /// <summary>
    /// A null or empty url keeps the previously stored withdrawal URL, so calling without arguments
    /// reopens the last page.
    /// </summary>
    public void ShowWithdrawalWebView(string url = null)
    {
        if (!Util.IsNullOrEmpty(url))
        {
            m_withrawalURL = url;
        }

        // Any existing web view is closed first, so at most one is tracked in m_webView.
        OnCloseWebView(false);
        // The same 96 is used here, as the y of the second vector, and as the second argument of
        // the popup call below.
        m_webView = Util.CreateWebView(Engine.Instance.UIRoot, m_withrawalURL, Vector2.zero, new Vector2(0, 96), null);

        // OnCloseWebView is given as the popup's close callback, so closing the popup also closes
        // the web view.
        CreateEventPopUp(null, 96, OnCloseWebView, true, string.Empty);
    }
    /// <summary>
    /// The bool argument is not read. The null check makes repeated closes harmless, and the field
    /// is cleared after Close.
    /// </summary>
    void OnCloseWebView(bool check)
    {
        if (m_webView == null)
            return;

        m_webView.Close();
        m_webView = null;
    }
}

// 다이얼로그 열기
public partial class AttachComponent
{
    /// <summary>
    /// Only reports whether the loader has this bundle's dialog cached; the cached object itself is
    /// discarded.
    /// </summary>
    public bool IsLoaded(UIBundleType bundleType)
    {
        GameObject result;
        if (m_bundleLoader.GetCashedDialog(bundleType, out result) == false)
            return false;
        return true;
    }

    /// <summary>
    /// Returns null when the dialog is not cached; it never triggers a load.
    /// </summary>
    public T GetLoadedDialog<T>(UIBundleType bundleType) where T : Component
    {
        T t = null;
        if (m_bundleLoader.GetCashedDialog<T>(bundleType, out t) == false)
            return (T)null;
        return t;
    }

    /// <summary>
    /// Show and dispose callbacks are assigned, not added, so each call replaces any handlers the
    /// loaded dialog already had.
    /// </summary>
    public void CreateInventoryDialog(Action<bool> onShow, Action onDispose)
    {
        m_bundleLoader.OnLoadFromAssetBundle<InventoryDialog>(UIBundleType.InventoryDialog, (dialog) =>
            {
                dialog.dialogShow = onShow;
                dialog.OnDispose = onDispose;
            });
    }

    public void CreatePetInventoryDialog(Action onDispose)
    {
        m_bundleLoader.OnLoadFromAssetBundle<PetInventoryDialog>(UIBundleType.PetInventoryDialog, (dialog) =>
            {
                dialog.OnDispose = onDispose;
            });
    }

    public void CreatePetEvolveDialog(InventoryItem item)
    {
        m_bundleLoader.OnLoadFromAssetBundle<PetEvolveDialog>(UIBundleType.PetEvolveDialog, (dialog) =>
            {
                dialog.SetData(item);
            });
    }

    /// <summary>
    /// The shop ID and price are handed to the result dialog together with the retry callback, so a
    /// retry purchase uses them.
    /// </summary>
    public void CreatePetBuyResultDialog(InventoryItem item, int shopID, int price, Action<int> retryCallback)
    {
        m_bundleLoader.OnLoadFromAssetBundle<PetBuyResultDialog>(UIBundleType.PetBuyResultDialog, (dialog) =>
            {
                dialog.SetData(item);
                dialog.SetRetryPurchase(shopID, price, retryCallback);
            });
    }

    public void CreatePetEvolveResultDialog(InventoryItem prevItem, InventoryItem item)
    {
        m_bundleLoader.OnLoadFromAssetBundle<PetEvolveResultDialog>(UIBundleType.PetEvolveResultDialog, (dialog) =>
            {
                dialog.SetData(prevItem, item);
            });
    }

    public void CreateItemUpgradeDialog(InventoryItem itemData, Action OnUpgrade = null)
    {
        // Loaded as a generic DialogComponent, with the ItemUpgradeDialog component looked up
        // afterwards. If that component is missing, the dialog opens without a target item.
        m_bundleLoader.OnLoadFromAssetBundle<DialogComponent>(UIBundleType.ItemUpgradeDialog, (dialog) =>
            {
                var itemDlg = dialog.GetComponent<ItemUpgradeDialog>();
                if (itemDlg != null)
                    itemDlg.SetTargetSlot(itemData, OnUpgrade);
            });
    }

    public void CreateItemUpgradeSuccessDialog(InventoryItem oldItem, InventoryItem newItem, Action upGrade)
    {   
        m_bundleLoader.OnLoadFromAssetBundle<ItemUpgradeSuccessDialog>(UIBundleType.ItemUpgradeSuccessDialog, (dialog) =>
            {
                dialog.SetData(oldItem, newItem);
                dialog.OnUpgrade = upGrade;
            });
    }

    public void CreateItemSocketDialog(InventoryItem item, bool bRefresh = false)
    {
        // Same pattern as the upgrade dialog: when ItemSocketDialog is absent, the item and
        // refresh flag are silently not applied.
        m_bundleLoader.OnLoadFromAssetBundle<DialogComponent>(UIBundleType.ItemSocketDialog, (dialog) =>
            {
                var socketDlg = dialog.GetComponent<ItemSocketDialog>();
                if (socketDlg != null)
                    socketDlg.SetData(item, bRefresh);
            });
    }

    public void CreateStackItemChangeDialog(bool isUpgrade, StackInventoryItem selectedItem)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DialogComponent>(UIBundleType.StackItemChangeDialog, (dialog) =>
            {
                var stackDlg = dialog.GetComponent<StackItemChangeDialog>();
                if (stackDlg != null)
                    stackDlg.SetData(isUpgrade, selectedItem);
            });
    }

    public void CreateValueChangeDialog(InventoryItem item)
    {
        m_bundleLoader.OnLoadFromAssetBundle<ValueChangeDialog>(UIBundleType.ValueChangeDialog, (dialog) =>
            {
                dialog.SetData(item);
            });
    }

    public void CreateUpdateGuideDialog(Action<bool> onClose)
    {
        m_bundleLoader.OnLoadFromAssetBundle<UpdateGuideDialog>(UIBundleType.UpdateGuideDialog, (dialog) =>
            {
                dialog.SetData(onClose);
            });
    }

	public void CreateAbyssDungeonPopupDialog()
	{
		m_bundleLoader.OnLoadFromAssetBundle<AbyssDungeonPopupDialog>(UIBundleType.AbyssDungeonPopupDialog, (dialog) =>
			{
				dialog.SetData();
			});
	}

    //캐릭터 상세 정보 창 열기
    public void CreateCharacterInfoDialog(CreatureInfo info, CreatureRankingInfo rankingInfo,string guildName, Action<bool> showCharacterInfoEvent = null, Action onClose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<CharacterInfoDialog>(UIBundleType.CharacterInfoDialog, (dialog) =>
            {
                // Reparented to this component's parent before data is set; the show event is
                // assigned after SetData.
                dialog.transform.parent = transform.parent;
                dialog.SetData(info, rankingInfo,guildName, onClose);
				dialog.showCharacterInfoEvent = showCharacterInfoEvent;
            });
    }

    public void CreateSyntheticDialog(InventoryItem itemID)
    {
        

        m_bundleLoader.OnLoadFromAssetBundle<SyntheticDialog>(UIBundleType.SyntheticDialog, (dialog) =>
        {
            dialog.SetData(itemID);
        });
    }
}

//출석체크 팝업
public partial class AttachComponent
{
    public void CreateAttendEventDialog(AuthorizeConfirmPacket.AttendInfo info, Action onDispose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<AttendEventDialog>(UIBundleType.AttendEventDialog, (dialog) =>
            {
                dialog.SetData(info);
                // OnDispose is added with +=, unlike the inventory dialogs, so a dialog that is
                // reused keeps its earlier dispose handlers as well.
                dialog.OnDispose += onDispose;
            });
    }

    public void CreateAttendPurchaseDialog(AuthorizeConfirmPacket.AttendInfo info, bool firstTime = false, Action onDispose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<AttendPurchaseDialog>(UIBundleType.AttendPurchaseDialog, (dialog) =>
            {
                // Only the reward table ID and attend count are taken from info, and they are read
                // inside the callback. A null info fails there, not at the call.
                dialog.SetData(info.EventRewardTableID, info.AttendCount, firstTime);
                dialog.OnDispose += onDispose;
            });
    }

    public void CreateAttenDialog(bool isFirst = false, Action onDispose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<AttendDialog>(UIBundleType.AttendDialog, (dialog) =>
            {
                dialog.SetFirstTime(isFirst);
                dialog.OnDispose += onDispose;
            });
    }
}
    
// 파견
public partial class AttachComponent
{
    public void CreateDispatchDialog(Action onDispose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DispatchDialog>(UIBundleType.DispatchDialog, (dialog) =>
            {
                // The only setup is the dispose handler; the dialog gets no data from this method.
                dialog.OnDispose += onDispose;
            });
    }

    public void DispatchStartDialog(List<int> dispatchInfo, Action onDispose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DispatchStartDialog>(UIBundleType.DispatchStartDialog, (dialog) =>
            {
                dialog.OnDispose += onDispose;
                // The dispose handler is attached before the animation starts, so it is in place
                // during the whole animation.
                dialog.StartAnimationData(dispatchInfo);
            });
    }

    public void DispatchFinishDialog(List<RewardInfo> infoList, DispatchMapInfo dispatchInfo, Action onDispose = null)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DispatchFinishDialog>(UIBundleType.DispatchFinishDialog, (dialog) =>
             {
                 dialog.OnDispose += onDispose;
                 dialog.StartAnimationData(infoList, dispatchInfo);
             });
    }
}

// 深淵のダンジョン
public partial class AttachComponent
{
    // 深淵のダンジョン
    public void CreateAbyssDungeonDialog(MapID id, int strategyPoint, byte strategyRewardCount, CreateRoomDialog.StartAction onStart, Action<int> onShopCreate)
    {
        m_bundleLoader.OnLoadFromAssetBundle<AbyssDungeonDialog>(UIBundleType.AbyssDungeonDialog, (dialog) =>
            {
                // onStart is both subscribed to the start event and passed into SetData, so the
                // dialog holds it through two routes.
                dialog.OnStartActionEvent += onStart;
                dialog.SetData(id, strategyPoint, strategyRewardCount, onStart, onShopCreate);

				// Records the chosen map on the engine singleton as part of opening the dialog.
				// The infinity tower dialog writes the same field.
				Engine.Instance.SeleteLevelChoice = id;
            });
    }

    public void CreateAbyssDungeonChoiceDialog(Action<int> onShopCreate, Action<MapID> id)
    {
        m_bundleLoader.OnLoadFromAssetBundle<AbyssDungeonChoiceDialog>(UIBundleType.AbyssDungeonChoiceDialog, (dialog) =>
            {
                dialog.OnShopCreate = onShopCreate;
                dialog.OnLevelChoice = id;
            });
    }
}

//PVP 
public partial class AttachComponent
{
    public void CreatePVPDialog(RankingLeagueInfo info, Action<CombatTicketType> onStart, Assets.Script.VillageUI villageUI)
    {
        m_bundleLoader.OnLoadFromAssetBundle<AsyncPVPDialog>(UIBundleType.AsyncPVPDialog, (dialog) =>
            {
                // CreateShopDialog is passed as a method group, so the dialog opens shops through
                // this component.
                dialog.SetData(info, onStart, villageUI, CreateShopDialog);
            });
    }
}

// 요일던전
public partial class AttachComponent
{
    public void CreateWeekdayDungeonDialog(CreateRoomDialog.StartAction onStart, Action<int> onShopCreate, WeekdayType dayType, int level, int ticketCount)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DayDungeonDialog>(UIBundleType.DayDungeonDialog, (dialog) =>
            {
                dialog.SetData(onStart, onShopCreate, dayType, level, ticketCount);
            });
    }

    public void CreateWeekdayDungeonChoiceDialog(WeekdayDungeonInfo[] weekdayDungeonInfos, Action<WeekdayType, int> onCreateChoiceDialog, Action<int> onShopCreate, int openType)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DayModeSelectDialog>(UIBundleType.DayModeSelectDialog, (dialog) =>
            {
                // openType goes into SetData, and the shop opener is assigned afterwards as a
                // separate field.
                dialog.SetData(weekdayDungeonInfos, onCreateChoiceDialog, openType);
                dialog.OnShopCreate = onShopCreate;
            });
    }

    public void CreateDayChoiceDialog(Action<WeekdayType, int, int> onDayDungeon, Action<int> onShopCreate, WeekdayType dayType, int ticketCount)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DayChoiceDialog>(UIBundleType.DayChoiceDialog, (dialog) =>
            {
                dialog.SetData(onDayDungeon, onShopCreate, dayType, ticketCount);
            });
    }

    public void CreateDayRewardPopupDialog(WeekdayType weekDayType)
    {
        m_bundleLoader.OnLoadFromAssetBundle<DayRewardPopupDialog>(UIBundleType.DayRewardPopupDialog, (dialog) =>
            {
                dialog.SetData(weekDayType);
            });
    }
}

// フリーファイダルム

public partial class AttachComponent
{
    // フリーファイダルム ダイアログ オープン
    public void CreateFreeForAllDialog(Action<CombatTicketType> onStart, Action<int> onShopCreate, Action<MissionType, int> OnRecieveMissionReward)
    {
        m_bundleLoader.OnLoadFromAssetBundle<FreeForAllDialog>(UIBundleType.FreeForAllDialog, (dialog) =>
            {
                // The lower-case Setdata receives only the start and shop callbacks; the mission
                // reward handler is assigned separately.
                dialog.Setdata(onStart, onShopCreate);
                dialog.OnRecieveMissionReward = OnRecieveMissionReward;
            });
    }
}

// 골드 던전

public partial class AttachComponent
{
    public void CreateGoldModeDialog(CreateRoomDialog.StartAction onStart, Action<int> onShopCreate, WeekdayType dayType, int level, int ticketCount)
    {
        m_bundleLoader.OnLoadFromAssetBundle<GoldDungeonDialog>(UIBundleType.GoldDungeonDialog, (dialog) =>
            {
                dialog.SetData(onStart, onShopCreate, dayType, level, ticketCount);
            });
    }
}

//無限の塔
public partial class AttachComponent
{
    // 無限の塔
    public void CreateInfinityTowerDialog(MapID id, int _rankStr, int level, int stage, int score, int _time, bool isReward, 
        CreateRoomDialog.StartAction onStart, Action onExit, CharacterData[] infos, Action<int> shopDialog)
    {
        m_bundleLoader.OnLoadFromAssetBundle<InfinityTowerDialog>(UIBundleType.InfinityTowerDialog, (dialog) =>
            {
                // The lower-case setData takes the tower values and character data. The shop,
                // start and exit callbacks are assigned afterwards with plain assignment,
                // replacing earlier handlers.
                dialog.setData(id, _rankStr, level, stage, score, _time, isReward, infos);
                dialog.OnCreateShop = shopDialog;
                dialog.OnStartActionEvent = onStart;
                dialog.OnExit = onExit;

				// Overwrites the same engine-wide level choice as the abyss dungeon dialog, so the
				// last dialog opened decides the stored map.
				Engine.Instance.SeleteLevelChoice = id;
            });
    }

    public void CreateInfinityTowerChoiceDialog(Action<int> onShopCreate, Action<MapID> id)
    {
        m_bundleLoader.OnLoadFromAssetBundle<InfinityTowerChoiceDialog>(UIBundleType.InfinityTowerChoiceDialog, (dialog) =>
        {
            // Only callbacks are set; the dialog reports the chosen map through OnLevelChoice.
            dialog.OnShopCreate = onShopCreate;
            dialog.OnLevelChoice = id;
        });
    }
}

//襲撃クエスト
public partial class AttachComponent
{
    // 襲撃クエスト
    public void CreateRaidChoiceDialog(Action<int> onShopCreate)
    {
        m_bundleLoader.OnLoadFromAssetBundle<RaidChoiceDialog>(UIBundleType.RaidChoiceDialog, (dialog) =>
            {
                // The raid choice dialog only needs the shop opener; no other data is passed.
                dialog.OnShopCreate = onShopCreate;
            });
    }
}
