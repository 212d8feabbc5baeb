/*
 * Creates and refreshes many UI dialogs as children of this component's transform, or of its
 * parent, and passes each call's data into them. Most methods keep one instance in a field. They
 * instantiate the prefab only while that field is null, parent it, reset local scale and position,
 * then call SetData on every call. Some dialogs come from m_bundleLoader by UIBundleType, and
 * their data is applied in the load callback. The league grade window, the sub-info notice and the
 * CRM dialog get a new instance on each call, and the shop and CRM dialogs return null on the iOS
 * review server.
 */
using ServerLibrary.Packets;
using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;
using UnityEngine;
using ServerLibrary.Packets;
using System;

public partial class AttachComponent : MonoBehaviour
{
    /// <summary>
    /// Reuses the cached ranking dialog, refreshes all of its ranking data on each call and returns
    /// it so the caller can work with it further.
    /// </summary>
    public RankingListDialog CreateRankingListDialog(LastWeekTotalRankerInfo[] rankerInfoList, LastWeekTotalRankerInfo myRankInfo, string[] speechInfoList, bool enableCheer, bool enableBuff, int ratio, Action<int, bool, Action> endEvent = null)
    {
        // UnityEngine.Object's == also counts a destroyed object as null, so a dialog destroyed
        // elsewhere is instantiated again here instead of being reused.
        if (m_rankingListDialog == null)
        {
            m_rankingListDialog = Instantiate(_RankingListDialog) as RankingListDialog;
            // Assigning transform.parent keeps the world transform, so local scale and position
            // are reset only after parenting to fit the dialog to its new parent.
            m_rankingListDialog.transform.parent = transform;
            m_rankingListDialog.transform.localScale = Vector3.one;
            m_rankingListDialog.transform.localPosition = Vector3.zero;
        }
        m_rankingListDialog.SetData(rankerInfoList, myRankInfo, speechInfoList, enableCheer, enableBuff, ratio);
        // This is an assignment, not +=, so each call replaces the previous buff handler, and a
        // call without endEvent clears it.
        m_rankingListDialog.OnUseBuffEvent = endEvent;
        return m_rankingListDialog;
    }

    public void CreateNewStageDialog(int openStage, Action OnCloseEvent = null)
    {
        if (m_newStageDialog == null)
        {
            m_newStageDialog = Instantiate(_NewStageDialog) as NewStageDialog;
            m_newStageDialog.transform.parent = transform;
            m_newStageDialog.transform.localScale = Vector3.one;
            m_newStageDialog.transform.localPosition = Vector3.zero;
        }
        // The close callback is handed to the dialog on every call, so it follows the latest
        // caller even when the instance is reused.
        m_newStageDialog.SetData(openStage, OnCloseEvent);
    }

    public void CreateLevelupNoticeDialog(int newLevel, Action onCloseEvent = null, bool isFirstGuardianLevelup = false)
    {
        if (m_levelupNoticeDialog == null)
        {
            m_levelupNoticeDialog = Instantiate(_LevelupNoticeDialog) as LevelupNoticeDialog;
            m_levelupNoticeDialog.transform.parent = transform;
            m_levelupNoticeDialog.transform.localScale = Vector3.one;
            m_levelupNoticeDialog.transform.localPosition = Vector3.zero;
        }
        // SetData takes the guardian flag before the callback, which is a different order from
        // this method's parameters.
        m_levelupNoticeDialog.SetData(newLevel, isFirstGuardianLevelup, onCloseEvent);
    }

    /// <summary>
    /// The parent argument only matters when the dialog is first created. Later calls keep the
    /// dialog under whichever parent it got then.
    /// </summary>
    public void CreateSetInfoDialog(ItemPrefixType type, string prefixName, int[] currentPartsEquipIndex, string[] effectDesc, bool isEquip, Transform parent = null)
    {
        if (m_setInfoDialog == null)
        {
            m_setInfoDialog = Instantiate(_setInfoDialog) as SetInfoDialog;
            // A null parent falls back to this component's transform.
            m_setInfoDialog.transform.parent = parent == null ? transform : parent;
            m_setInfoDialog.transform.localScale = Vector3.one;
            m_setInfoDialog.transform.localPosition = Vector3.zero;
        }
        m_setInfoDialog.SetData(type, prefixName, currentPartsEquipIndex, effectDesc, isEquip);
    }

    /// <summary>
    /// Sets no data, so the caller has to configure the returned dialog itself.
    /// </summary>
    public GrowthPackagePopupDialog CreateGrowthPackageDialog()
    {
        if (m_growthPackageDialog == null)
        {
            m_growthPackageDialog = Instantiate(_growthPackageDialog) as GrowthPackagePopupDialog;
            m_growthPackageDialog.transform.parent = transform;
            m_growthPackageDialog.transform.localScale = Vector3.one;
            m_growthPackageDialog.transform.localPosition = Vector3.zero;
        }
        return m_growthPackageDialog;
    }

    public void CreateCaptionDialog(bool state, string description = "")
    {
        if (m_captionDialog == null)
        {
            m_captionDialog = Instantiate(_captionDialog) as CaptionDialog;
            m_captionDialog.transform.parent = transform;
            m_captionDialog.transform.localScale = Vector3.one;
            m_captionDialog.transform.localPosition = Vector3.zero;
        }
        // description defaults to an empty string, so a caller can change only the state flag.
        m_captionDialog.SetData(state, description);
    }

    /// <summary>
    /// Returns null on the iOS review server, so callers must check the result before using it.
    /// </summary>
    public NoticeShopDialog CreateNoticeShopDialog(int shopTableId, bool forceReopen = false)
    {
        if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            return null;
        }

        // forceReopen only drops this component's reference. The earlier dialog object is left as
        // it is, and a new one is instantiated below.
        if (forceReopen)
        {
            m_noticeShopDialog = null;
        }

        if (m_noticeShopDialog == null)
        {
    		m_noticeShopDialog = Instantiate(_noticeShopDialog) as NoticeShopDialog;
    		m_noticeShopDialog.transform.parent = transform;
    		m_noticeShopDialog.transform.localScale = Vector3.one;
            m_noticeShopDialog.transform.localPosition = Vector3.zero;
	    }

	    // The table id is recorded as shown before SetData runs, and this happens again even when
	    // an existing dialog is reused.
	    Engine.Instance.ShopDataManager.AddShownPopupStoreList(shopTableId);
        m_noticeShopDialog.SetData(shopTableId);
        return m_noticeShopDialog;
	}

	/// <summary>
	/// Returns null on the iOS review server, and otherwise builds a new dialog on each call.
	/// </summary>
	public MultipleCRMDialog CreateMultipleCrmDialog(MultipleCRMDataTable.MultipleCRMElements multipleCRMID)
	{
        if (Engine.ServerType == LoginConfirmPacket.ServerTypeEnum.IosReview)
        {
            return null;
        }

        // Clearing the field first makes the null check below always true, so each call
        // instantiates a new CRM dialog.
        m_multipleCRMDialog = null;
        if (m_multipleCRMDialog == null)
        {
		    m_multipleCRMDialog = Instantiate(_multipleCRMDialog) as MultipleCRMDialog;
		    m_multipleCRMDialog.transform.parent = transform;
		    m_multipleCRMDialog.transform.localScale = Vector3.one;
            m_multipleCRMDialog.transform.localPosition = Vector3.zero;
	    }
	    
        m_multipleCRMDialog.SetData(multipleCRMID);
        return m_multipleCRMDialog;
	}
    
    /// <summary>
    /// The confirm callback passes an int and a string back to the caller, and it is given again on
    /// every call.
    /// </summary>
    public void CreateBlessSelectDialog(int rank, Action<int, string> onConfirmEvent)
    {
        if (m_blessSelectDialog == null)
        {
            m_blessSelectDialog = Instantiate(_BlessSelectDialog) as BlessSelectDialog;
            m_blessSelectDialog.transform.parent = transform;
            m_blessSelectDialog.transform.localPosition = Vector3.zero;
            m_blessSelectDialog.transform.localScale = Vector3.one;
        }
        m_blessSelectDialog.SetData(rank, onConfirmEvent);
    }
    #region Auto Game level 진행 UI
    /// <summary>
    /// Creates the auto-play progress dialog only when none exists. SetProgressCount runs just at
    /// creation, so calling this again while the dialog exists does nothing.
    /// </summary>
    public void CreateAutoPlayProgressDialog()
    {
        if (m_autoplayProgressDialog == null)
        {
            m_autoplayProgressDialog = Instantiate(_autoplayProgressDialog) as AutoPlayProgressDialog;
            m_autoplayProgressDialog.transform.parent = transform;
            m_autoplayProgressDialog.transform.localPosition = Vector3.zero;
            m_autoplayProgressDialog.transform.localScale = Vector3.one;
            m_autoplayProgressDialog.SetProgressCount();
        }
    }
    /// <summary>
    /// Like the next two methods, this quietly does nothing when no progress dialog exists.
    /// </summary>
    public void AutoPlayProgressDialogModalState(bool isPlaying)
    {
        if (m_autoplayProgressDialog == null)
        {
            return;
        }
        m_autoplayProgressDialog.StateCheck(isPlaying);
    }
    public void AutoPlayProgressDialogVisible(bool visible)
    {
        if (m_autoplayProgressDialog == null)
        {
            return;
        }
        // Hides or shows the dialog's GameObject without destroying it, so the field keeps its
        // reference.
        m_autoplayProgressDialog.gameObject.SetActive(visible);
    }

    public void AutoPlayProgressDialogDestroy()
    {
        // The auto game mode lock is released before the null check, so it is cleared even when no
        // progress dialog exists.
        Engine.Instance.AutoGameModeLock = false;
        if (m_autoplayProgressDialog == null)
        {
            return;
        }
        m_autoplayProgressDialog.DestoryDialog();
    }
    /// <summary>
    /// Because of Unity's == overload, a destroyed dialog comes back as a real null here rather
    /// than as a destroyed object.
    /// </summary>
    public AutoPlayProgressDialog GetAutoPlayProgressDialog()
    {
        if (m_autoplayProgressDialog == null)
        {
            return null;
        }
        else
        {
            return m_autoplayProgressDialog;
        }
    }
    #endregion
    #region 길드 보상 정보 팝업
    public void CreateGuildRewardsInfoDialog()
    {
        // The load callback is empty, so this call only loads and shows the dialog and passes it
        // no data.
        m_bundleLoader.OnLoadFromAssetBundle<GuildRewardsInfoDialog>(UIBundleType.GuildRewardDialog, dialog =>
        {

        });
    }

    public void CreateGuildContributeRewardsInfoDialog(GuildMemberInfo info)
    {
        // The callback keeps a reference to info and applies it once the bundle load finishes.
        m_bundleLoader.OnLoadFromAssetBundle<GuildContributeRewardDialog>(UIBundleType.GuildContributeRewardDialog, dialog => 
        {
            dialog.SetData(info);
        });
    }
    #endregion

    public void CreateTreasureChestRewardInfoDialog(int index)
    {
        if (m_treasureChestRewardDialog == null)
        {
            // NGUITools.AddChild instantiates the prefab straight under this GameObject instead of
            // using Instantiate and parenting it afterwards.
            m_treasureChestRewardDialog = NGUITools.AddChild(gameObject, _treasureChestRewardDialog.gameObject).GetComponent<TreasureChestRewardDialog>();
            // Initialize runs only at creation, so a later call with a different index is ignored
            // while this dialog exists.
            m_treasureChestRewardDialog.Initialize(index);
        }
    }

    /// <summary>
    /// Returns the cached popup without setting any data, and the caller configures it.
    /// </summary>
    public TreasureChestOpenPopupDialog CreateTreasureChestOpenPopupDialog()
    {
        if (m_treasureChestOpenPopupDialog == null) 
        {
            m_treasureChestOpenPopupDialog = Instantiate(_treasureChestOpenPopupDialog) as TreasureChestOpenPopupDialog;
            m_treasureChestOpenPopupDialog.transform.parent = transform;
            m_treasureChestOpenPopupDialog.transform.localPosition = Vector3.zero;
            m_treasureChestOpenPopupDialog.transform.localScale = Vector3.one;
        }
        return m_treasureChestOpenPopupDialog;
    }

	public void CreateLeagueGradeChangeWindow(bool type, int leagueClass, int ranking, float time)
	{
		// Not kept in a field. Each call adds another window that this component does not track.
		LeagueGradeChangeWindow temp = Instantiate(_leagueGradeChangeWindow) as LeagueGradeChangeWindow;
		temp.transform.parent = transform;
		temp.transform.localScale = Vector3.one;
		temp.transform.localPosition = Vector3.zero;
		temp.SetData(type, leagueClass, ranking, time);
	}


    #region BlessBoard
    /// <summary>
    /// 하단 상자의 Message
    /// </summary>
    /// <param name="_refreshData"> 새로 고침 할지 여부 </param>
    /// <param name="_dataStr"> 표시할 문자열 </param>
    /// <param name="dialogDestroy"> 다이얼로그 파괴 시 행동 </param>
    /// <param name="_imageUrl"> 이미지 URL </param>
    /// <param name="closeType"> 닫는 방식</param>
    /// <param name="time"> 닫히기 까지의 시간</param>
    public void CreateBlessNotice(bool _refreshData, string _dataStr, Action dialogDestroy = null, string _imageUrl = "", NoticeWindow.CloseType closeType = NoticeWindow.CloseType.Auto, float time = 1.5f)
    {
        // When no bless notice prefab is assigned, the call returns at once and dialogDestroy is
        // never stored or called.
        if (_blessNoticewindow == null)
        {
            return;
        }
        if (m_blessNoticeWindow == null)
        {
            m_blessNoticeWindow = Instantiate(_blessNoticewindow) as NoticeWindow;
            m_blessNoticeWindow.transform.parent = transform;
            m_blessNoticeWindow.transform.localPosition = Vector3.zero;
            m_blessNoticeWindow.transform.localScale = Vector3.one;
        }
        // Replaced on each call, so only the latest caller's destroy action stays attached to the
        // shared window.
        m_blessNoticeWindow.DestroyComplete = dialogDestroy;
        m_blessNoticeWindow.setData(_refreshData, _dataStr, _imageUrl, closeType, time);
    }

    public void CreateBlessRewardDialog(int ranking, string name, string message)
    {
        if (m_blessRewardDialog == null)
        {
            m_blessRewardDialog = Instantiate(_BlessRewardDialog) as BlessRewardDialog;
            m_blessRewardDialog.transform.parent = transform;
            m_blessRewardDialog.transform.localPosition = Vector3.zero;
            m_blessRewardDialog.transform.localScale = Vector3.one;
        }
        // Ranking, name and message are overwritten on each call to the shared dialog.
        m_blessRewardDialog.SetData(ranking, name, message);
    }

    public void CreateBlessNoticeDialog(int remainTime)
    {
        if (m_blessNoticeDialog == null)
        {
            m_blessNoticeDialog = Instantiate(_BlessNoticeDialog) as BlessNoticeDialog;
            m_blessNoticeDialog.transform.parent = transform;
            m_blessNoticeDialog.transform.localPosition = Vector3.zero;
            m_blessNoticeDialog.transform.localScale = Vector3.one;
        }
        // The remaining time is passed in again on every call, even when the dialog is reused.
        m_blessNoticeDialog.SetData(remainTime);
    }

    public void CreateBlessChangeDialog(string prevIconURL, string prevString, Action confrimEvent)
    {
        if (m_blessChangeDialog == null)
        {
            m_blessChangeDialog = Instantiate(_BlessChangeDialog) as BlessChangeDialog;
            m_blessChangeDialog.transform.parent = transform;
            m_blessChangeDialog.transform.localPosition = Vector3.zero;
            m_blessChangeDialog.transform.localScale = Vector3.one;
        }
        // The confirm action goes to the shared dialog on each call, together with the previous
        // icon URL and text.
        m_blessChangeDialog.SetData(prevIconURL, prevString, confrimEvent);
    }
    #endregion
    #region 패킷 받고 아이템 보여주기 Dialog
    public NormalDialog CreateNoticeSubInfoDialog(int index, string _title, string _confirmButtonStr, string _infoStr, string _subInfoStr, Action onConfirm = null, float lifeTime = -1, string confirmButtonSound = "", bool closeButtonActive = true)
    {
        // A new dialog is created on every call, so several can be open at the same time and none
        // is cached.
        NormalDialog noticeSubInfoDialog = Instantiate(_noticeSubInfoDialog);
        noticeSubInfoDialog.transform.parent = gameObject.transform;
        noticeSubInfoDialog.transform.localScale = Vector3.one;
        noticeSubInfoDialog.setData(index, _title, _confirmButtonStr, _infoStr, _subInfoStr, lifeTime, closeButtonActive);

        if (onConfirm != null)
        {
            // Handlers are added to this new instance only, so earlier dialogs keep their own
            // handlers.
            noticeSubInfoDialog.OnConfirm += onConfirm;
        }

        // An empty sound name leaves the dialog's default confirm sound in place.
        if (confirmButtonSound != string.Empty)
        {
            noticeSubInfoDialog.SetConfirmButtonSound(confirmButtonSound);
        }

        return noticeSubInfoDialog;
    }
    #endregion

    #region WorldMap - 월드맵
    /// <summary>
    /// Public entry point that just returns the cached world map dialog, creating it if needed.
    /// </summary>
    public WorldMapDialog CreateWorldmapDialogSwitchingType()
    {
        return CreateWorldMapDialog();
    }

    private WorldMapDialog CreateWorldMapDialog()
    {
        // The world map choice dialog is disposed before the world map is shown or reused.
        DestroyWorldMapChoiceDialog();
        if (m_worldMapDialog == null)
        {
            m_worldMapDialog = Instantiate(_worldMapDialog) as WorldMapDialog;
            m_worldMapDialog.transform.parent = transform;
            m_worldMapDialog.transform.localScale = Vector3.one;
            m_worldMapDialog.transform.localPosition = Vector3.zero;
            // The category display type is set only when the dialog is created. A reused dialog
            // keeps whatever category it holds now.
            m_worldMapDialog.WorldMapCategoryType = WorldMapCategorySelector.NowShowType.MapDisplayType;
        }
        
        return m_worldMapDialog;
    }

    /// <summary>
    /// Returns the world map dialog or null, and never creates one. A destroyed dialog reads as
    /// null through Unity's == overload.
    /// </summary>
    public WorldMapDialog GetWorldMapDialog()
    {
        if (m_worldMapDialog != null)
        {
            return m_worldMapDialog;
        }
        return null;
    }


    /// <summary>
    /// Reuses the cached choice dialog, sets its type and level, and returns it.
    /// </summary>
    public WorldMapChoiceDialog CreateWorldMapChoiceDialog(int type, int level, Action<int> shopLink, Action<int> linkWorldMapAction)
    {
        if (m_worldMapChoiceDialog == null)
        {
            m_worldMapChoiceDialog = Instantiate(_worldMapChoiceDialog) as WorldMapChoiceDialog;
            m_worldMapChoiceDialog.transform.parent = transform;
            m_worldMapChoiceDialog.transform.localScale = Vector3.one;
            m_worldMapChoiceDialog.transform.localPosition = Vector3.zero;

            // Both handlers are attached only at creation. While the dialog exists, the shopLink
            // and linkWorldMapAction passed by later calls are ignored.
            m_worldMapChoiceDialog.ShowShop += shopLink;
            m_worldMapChoiceDialog.CreateWorldMap = linkWorldMapAction;
        }

        m_worldMapChoiceDialog.SetData(type, level);

        return m_worldMapChoiceDialog;
    }


    /// <summary>
    /// Disposes the dialog but does not clear the field, so the create method reuses it unless the
    /// object has been destroyed.
    /// </summary>
    public void DestroyWorldMapChoiceDialog()
    {
        if (m_worldMapChoiceDialog != null)
        {
            m_worldMapChoiceDialog.DisposeDialog();
        }
    }

    public WorldMapRewardDialog CreateWorldMapRewardDialog(MapInfoKey worldMapCategory)
    {
        if (m_worldMapRewardDialog == null)
        {
            m_worldMapRewardDialog = Instantiate(_worldMapRewardDialog) as WorldMapRewardDialog;
            // Parented to this component's parent, so the reward dialog sits beside this component
            // rather than under it.
            m_worldMapRewardDialog.transform.parent = transform.parent;
            m_worldMapRewardDialog.transform.localScale = Vector3.one;
            m_worldMapRewardDialog.transform.localPosition = Vector3.zero; 
        }
        // Only the category is assigned and SetData is not called, so the caller finishes setting
        // up the returned dialog.
        m_worldMapRewardDialog.worldMapCategory = worldMapCategory;
        return m_worldMapRewardDialog;
    }

    #endregion

    public void CreatePassRewardDialog(int ticketCount, ExtinctStageConfirmPacket[] datas, Action onCheckBetterEquipItem)
    {
        if (m_passRewardDialog == null)
        {
            m_passRewardDialog = Instantiate(_PassRewardDialog) as PassRewardDialog;
            // Like the dialogs below it, this one is parented to transform.parent, not to this
            // component.
            m_passRewardDialog.transform.parent = transform.parent;
            m_passRewardDialog.transform.localPosition = Vector3.zero;
            m_passRewardDialog.transform.localScale = Vector3.one;
        }
        // The ticket count, the packet results and the better-equipment check callback are passed
        // in again on each call.
        m_passRewardDialog.SetData(ticketCount, datas, onCheckBetterEquipItem);
    }

    #region 패스권 전투 티켓 부족
    public void CreatePassTicketNoticeDialog(Action onConfirm = null, bool type = false, bool isStorageMove = false)
    {
        if (m_passTicketNoticeDialog == null)
        {
            m_passTicketNoticeDialog = Instantiate(_PassTicketNoticeDialog) as PassTicketNoticeDialog;
            m_passTicketNoticeDialog.transform.parent = transform.parent;
            m_passTicketNoticeDialog.transform.localPosition = Vector3.zero;
            m_passTicketNoticeDialog.transform.localScale = Vector3.one;
        }
        // isStorageMove takes priority. When it is true, type is ignored and the storage-move
        // variant is shown.
        if (isStorageMove)
        {
            m_passTicketNoticeDialog.SetStorageMoveData();
        }
        else
        {
            m_passTicketNoticeDialog.SetData(type);
        }
        // Replaced on every call, so a null onConfirm clears the previous confirm handler.
        m_passTicketNoticeDialog.OnConfirm = onConfirm;
    }
    #endregion

    #region 전투 티켓 구매
    public void CreatePassTicketBuyDialog(int nowMaxCount, Action<int> onConfirm)
    {
        if (m_passTicketBuyDialog == null)
        {
            m_passTicketBuyDialog = Instantiate(_passTicketBuyDialog) as PassTicketBuyDialog;
            m_passTicketBuyDialog.transform.parent = transform.parent;
            m_passTicketBuyDialog.transform.localPosition = Vector3.zero;
            m_passTicketBuyDialog.transform.localScale = Vector3.one;
        }
        // The buy callback receives an int from the dialog, and it is given again on every call
        // along with the current max count.
        m_passTicketBuyDialog.SetData(nowMaxCount, onConfirm);
    }
    #endregion

    #region 인벤토리 확장 팝업
    public void CreateExpandInventoryDialog(int needCount, Action onInventoryWindow)
    {
        if (m_expandInventoryDialog == null)
        {
            m_expandInventoryDialog = Instantiate(_expandInventoryDialog) as ExpandInventoryDialog;
            m_expandInventoryDialog.transform.parent = transform.parent;
            m_expandInventoryDialog.transform.localPosition = Vector3.zero;
            m_expandInventoryDialog.transform.localScale = Vector3.one;
        }
        // The needed count and the inventory window action are refreshed on every call.
        m_expandInventoryDialog.SetData(needCount, onInventoryWindow);
    }
    #endregion

    /// <summary>
    /// By default the making dialog opens on tab 0 with no preselected item (-1).
    /// </summary>
    public void CreateMakingDialog(int selectedTabIndex = 0, int selectedProducedID = -1)
    {
        if (m_makingDialog == null)
        {
            m_makingDialog = Instantiate(_MakingDialog) as MakingDialog;
            m_makingDialog.transform.parent = transform;
            m_makingDialog.transform.localPosition = Vector3.zero;
            m_makingDialog.transform.localScale = Vector3.one;
        }

        m_makingDialog.SetData(selectedTabIndex, selectedProducedID);
    }

    public void CreateMakingMaterialInfoDialog(StackItemTableID stackItemTableId)
    {
        if (m_makingMaterialInfoDialog == null)
        {
            m_makingMaterialInfoDialog = Instantiate(_MakingMaterialInfoDialog) as MakingMaterialInfoDialog;
            m_makingMaterialInfoDialog.transform.parent = transform.parent;
            m_makingMaterialInfoDialog.transform.localPosition = Vector3.zero;
            m_makingMaterialInfoDialog.transform.localScale = Vector3.one;
        }

        // Passes the current making dialog reference, which is null if the making dialog has not
        // been created or has been destroyed.
        m_makingMaterialInfoDialog.SetData(stackItemTableId, m_makingDialog);
    }

	public void CreateMakingLegendItemResultPopup(ItemProducedInfo producedInfo, int[] selectedOptionIDs, Action<int> onConfirm)
	{
		if (m_makingLegendItemResultPopup == null)
		{
			m_makingLegendItemResultPopup = Instantiate(_MakingLegendItemResultPopup) as MakingLegendItemResultPopup;
			m_makingLegendItemResultPopup.transform.parent = transform.parent;
			m_makingLegendItemResultPopup.transform.localPosition = Vector3.zero;
			m_makingLegendItemResultPopup.transform.localScale = Vector3.one;
		}

		// The produced info, the selected option ids and the confirm callback are refreshed on
		// each call.
		m_makingLegendItemResultPopup.SetData(producedInfo, selectedOptionIDs, onConfirm);
	}

    public void CreateMakingResultEffectDialog(Action onFinished)
    {
        // Returns early while an effect dialog exists, so the onFinished of an overlapping call is
        // dropped and only the first caller's callback is used.
        if (m_makingResultEffectDialog != null)
        {
            return;
        }

        m_makingResultEffectDialog = Instantiate(_makingResultEffectDialog) as MakingResultEffectDialog;
        m_makingResultEffectDialog.transform.parent = transform.parent;
        m_makingResultEffectDialog.transform.localPosition = Vector3.zero;
        m_makingResultEffectDialog.transform.localScale = Vector3.one;
        m_makingResultEffectDialog.SetData(onFinished);
    }

    public void CreateExplorationChoiceDialog()
    {
        // Returns early while a choice dialog exists. It has no data to refresh, so the existing
        // one is left unchanged.
        if (m_explorationChoiceDialog != null)
        {
            return;
        }

        m_explorationChoiceDialog = Instantiate(_explorationChoiceDialog) as ExplorationChoiceDialog;
        m_explorationChoiceDialog.transform.parent = transform;
        m_explorationChoiceDialog.transform.localScale = Vector3.one;
        m_explorationChoiceDialog.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns the cached exploration dialog, creating it if needed, and sets no data on it.
    /// </summary>
    public ExplorationDialog CreateExplorationDialog()
    {
        if (m_explorationDialog == null)
        {
            m_explorationDialog = Instantiate(_explorationDialog) as ExplorationDialog;
            m_explorationDialog.transform.parent = transform;
            m_explorationDialog.transform.localScale = Vector3.one;
            m_explorationDialog.transform.localPosition = Vector3.zero;
        }
        return m_explorationDialog;
    }

    /// <summary>
    /// Same pattern as the exploration dialog: create once, reparent, return without data.
    /// </summary>
    public ExplorationDifficultChoicePopup CreateExplorationDifficultChoicePopup()
    {
        if (m_explorationDifficultChoicePopup == null)
        {
            m_explorationDifficultChoicePopup = Instantiate(_explorationDifficultChoicePopup) as ExplorationDifficultChoicePopup;
            m_explorationDifficultChoicePopup.transform.parent = transform;
            m_explorationDifficultChoicePopup.transform.localScale = Vector3.one;
            m_explorationDifficultChoicePopup.transform.localPosition = Vector3.zero;
        }
        return m_explorationDifficultChoicePopup;
    }

    #region 파티
    public void CreatePartyCreateDialog()
    {
        // Loads the party create dialog by bundle type, and the empty callback passes it no data.
        m_bundleLoader.OnLoadFromAssetBundle<PartyCreateDialog>(UIBundleType.PartyCreateDialog, dialog =>
        {

        });
    }

    public void CreatePartyMemberListDialog()
    {
        // Loads the party member list dialog, and the empty callback passes it no data.
        m_bundleLoader.OnLoadFromAssetBundle<PartyMemberListDialog>(UIBundleType.PartyMemberListDialog, dialog =>
        {

        });
    }

    public void CreatePartyMenuBarDialog()
    {
        // Loads the party menu bar dialog, and the empty callback passes it no data.
        m_bundleLoader.OnLoadFromAssetBundle<PartyMenuBarDialog>(UIBundleType.PartyMenuBarDialog, dialog =>
        {

        });
    }

    public void CreatePartyOptionDialog(string partyName, PartyOption option)
    {
    }

    public void CreatePartyOptionMemberDialog(string partyName, PartyOption option)
    {
    }

    public void CreatePartyEntraceNoticeDialog(ServerLibrary.Packets.MapID mapId, int roomId)
    {
    }

    public void CreatePartyEntraceNoticeDialog(MapID mapId, Gem requireGem)
    {
    }

    public void CreatePartyEntranceNoticeDialog(string invitorName, MapID mapID, Action<CombatTicketType, bool[]> confirmCallback, Action deniedCallback)
    {
        // When MapTable has no entry for mapID, nothing is loaded and neither callback will ever
        // be called.
        MapTable.MapInfo mapInfo = MapTable.Get(mapID);
        if (mapInfo != null)
        {
            // Maps with CombatType.Defence use the PartyNotice2Dialog bundle and all others use
            // PartyNoticeDialog. Both load as PartyEntraceNoticeDialog.
            UIBundleType bundleType = mapInfo.CombatType == CombatType.Defence ? UIBundleType.PartyNotice2Dialog : UIBundleType.PartyNoticeDialog;
            m_bundleLoader.OnLoadFromAssetBundle<PartyEntraceNoticeDialog>(bundleType, dialog =>
            {
                dialog.SetData(mapInfo, invitorName);
                // The confirm callback receives a CombatTicketType and a bool array from the
                // dialog.
                dialog.OnConfirmCallback += confirmCallback;
                dialog.OnDeniedCallback += deniedCallback;
            });
        }
    }

    public void CreatePartyPopupDialog(string title, string message, string confirm, string refuse = "", PartyOption partyOption = PartyOption.PARTY_OPTION_MEMBER_PAY_ONLY, Action confirmCallBack = null, Action refuseCallBack = null, bool isOneButton = false, bool showProgressBar = false, float delayTime = 10.0f)
    {
        // Every argument is captured and applied in the load callback, so the popup shows its
        // content only after the bundle has loaded.
        m_bundleLoader.OnLoadFromAssetBundle<PartyPopupDialog>(UIBundleType.PartyPopupDialog, dialog =>
        {
            dialog.SetData(title, message, confirm, refuse, partyOption, confirmCallBack, refuseCallBack, isOneButton, showProgressBar, delayTime);
        });
    }

    /// <summary>
    /// Reports whether a cached party popup exists that has not yet processed its queue. It returns
    /// false when nothing is cached or when ProcessedQueue is true.
    /// </summary>
    public bool IsOpenPartyPopup()
    {
        PartyPopupDialog dialog = null;
        if (m_bundleLoader.GetCashedDialog<PartyPopupDialog>(UIBundleType.PartyPopupDialog, out dialog))
        {
            if (true == dialog.ProcessedQueue)
                return false;

            return true;
        }
        else
            return false;
    }

    public void CreatePartySearchDialog()
    {
        // Loaded under the PartyListDialog bundle key, and the empty callback passes no data.
        m_bundleLoader.OnLoadFromAssetBundle<PartySearchListDialog>(UIBundleType.PartyListDialog, dialog =>
        {

        });
    }

    public void CreatePartyStarterDialog()
    {
        // Loaded under the PartyMenuDialog bundle key, and the empty callback passes no data.
        m_bundleLoader.OnLoadFromAssetBundle<PartyStarterDialog>(UIBundleType.PartyMenuDialog, dialog =>
        {

        });
    }
    #endregion
}
