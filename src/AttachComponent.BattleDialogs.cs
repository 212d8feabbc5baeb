/*
 * Creates, updates and tears down the battle, shop, matching and notice dialogs that sit under
 * this component. Most dialogs are held in one field each: a Create or Show call instantiates the
 * prefab only while that field is null, parents it to this transform at unit scale, and the
 * matching teardown method, where there is one, clears the field so the next call builds a fresh
 * instance. Shop and gacha menu dialogs come from the bundle loader's cache instead. When neither
 * is cached, a shop-open request goes to the game server, and its reply drives
 * RecieveShopOpenPacket, which loads the dialog and orders its modal depth against the mailbox and
 * the other shop dialog.
 */
using UnityEngine;
using Garneto;
using Assets.Script.Engine;



public partial class AttachComponent : MonoBehaviour 
{

	/// <summary>
	/// Shows the dialog when isShow is true and removes it when isShow is false. A show call while
	/// a dialog already exists does nothing, so a new value or position is ignored until it is
	/// hidden first. Only the two loading circles follow both x and y of position. The title and
	/// background keep fixed y offsets of -86 and -42, and position.z goes to the dialog root.
	/// </summary>
	public void ShowObjectLoadingWaitingDialog(Vector3 position, string value, bool isShow)
	{
		if( isShow && m_objectloadingWaitingDialog == null )
		{
			m_objectloadingWaitingDialog = Instantiate( _LoadingWaitingDialog ) as LoadingWaitingDialog;
			m_objectloadingWaitingDialog.transform.parent = transform;
			m_objectloadingWaitingDialog.transform.localScale = Vector3.one;
			// The modal child is switched off, so this loading dialog does not block the screen
			// the way the IAP variants can.
			m_objectloadingWaitingDialog.gameObject.transform.FindChild("Modal").gameObject.SetActive(false);
			m_objectloadingWaitingDialog.gameObject.transform.FindChild("LoadingCircle").transform.localPosition = new Vector3(position.x, position.y, 0);
			m_objectloadingWaitingDialog.gameObject.transform.FindChild("LoadingCircleType2").transform.localPosition = new Vector3(position.x, position.y, 0);
			m_objectloadingWaitingDialog.gameObject.transform.FindChild("TitleLabel").transform.localPosition = new Vector3(position.x, -86, 0);
			m_objectloadingWaitingDialog.gameObject.transform.FindChild("sprite_back").transform.localPosition = new Vector3(position.x, -42, 0);
			m_objectloadingWaitingDialog.gameObject.transform.localPosition = new Vector3(0, 0, position.z);
			m_objectloadingWaitingDialog.setData(value, false);
		}
		else if( !isShow && m_objectloadingWaitingDialog != null )
		{
			Destroy(m_objectloadingWaitingDialog.gameObject);
			m_objectloadingWaitingDialog = null;
		}
	}
	
	/// <summary>
	/// Follows the same toggle rule as the object loading dialog, but it is centred at zero and
	/// shows the purchasing message. Its setData flag is true, where the object loading dialog
	/// passes false.
	/// </summary>
	public void ShowLoadingWaitingDialogForPurchaseIAP(bool isShow)
	{
		if( isShow && m_loadingWaitingDialogForPurchaseIAP == null )
		{
			m_loadingWaitingDialogForPurchaseIAP = Instantiate( _LoadingWaitingDialog ) as LoadingWaitingDialog;
			m_loadingWaitingDialogForPurchaseIAP.transform.parent = gameObject.transform;
			m_loadingWaitingDialogForPurchaseIAP.transform.localScale = Vector3.one;
			m_loadingWaitingDialogForPurchaseIAP.transform.localPosition = Vector3.zero;
			m_loadingWaitingDialogForPurchaseIAP.setData(UIStringDatas.GetString(UIStringDatas.StringData.IAPLoadingMessagePurchasing), true);
		}
		else if( !isShow && m_loadingWaitingDialogForPurchaseIAP != null )
		{
			Destroy(m_loadingWaitingDialogForPurchaseIAP.gameObject);
			m_loadingWaitingDialogForPurchaseIAP = null;
		}
	}
	
	/// <summary>
	/// Mirrors the purchase variant in its own field, so a purchase dialog and a recover dialog can
	/// both be up at the same time.
	/// </summary>
	public void ShowLoadingWaitingDialogForRecoverIAP(bool isShow)
	{
		if( isShow && m_loadingWaitingDialogForRecoverIAP == null )
		{
			m_loadingWaitingDialogForRecoverIAP = Instantiate( _LoadingWaitingDialog ) as LoadingWaitingDialog;
			m_loadingWaitingDialogForRecoverIAP.transform.parent = gameObject.transform;
			m_loadingWaitingDialogForRecoverIAP.transform.localScale = Vector3.one;
			m_loadingWaitingDialogForRecoverIAP.transform.localPosition = Vector3.zero;
			m_loadingWaitingDialogForRecoverIAP.setData(UIStringDatas.GetString(UIStringDatas.StringData.IAPLoadingMessageRecovering), true);
		}
		else if( !isShow && m_loadingWaitingDialogForRecoverIAP != null )
		{
			Destroy(m_loadingWaitingDialogForRecoverIAP.gameObject);
			m_loadingWaitingDialogForRecoverIAP = null;
		}
	}

	/// <summary>
	/// Returns early while a gacha dialog exists, so the gachaDatas and onComplete of a second call
	/// are dropped rather than replacing the first.
	/// </summary>
	public void CreateGachaDialog(GachaResult[] gachaDatas, System.Action<GachaResult[]> onComplete, bool noRetry)
	{
		if(m_gachaDialog != null)
		{
			return;
		}

		m_gachaDialog = Instantiate(_gachaDialog) as GachaDialog;
		m_gachaDialog.transform.parent = transform;
		m_gachaDialog.transform.localScale = Vector3.one;
		
		m_gachaDialog.SetData(gachaDatas, onComplete, noRetry);
	}

	/// <summary>
	/// Reuses the existing result dialog if there is one and refreshes its data on every call. The
	/// returned reference is the same object held in the field.
	/// </summary>
	public ResultDialog CreateResultDialog(string _battleResult, int _resultGrade, string _spendTime, string _deathNumber, string _killMonster, ServerLibrary.Packets.Exp _rewardExp, int _rewardGold, bool _revivalEnabled, System.Action onRevival, System.Action onExit, GachaResult[] _arguments, GachaResult gachaDatas, bool isShowNewStageNotice)
	{

		if(m_resultDialog == null)
		{
			m_resultDialog = (ResultDialog)Instantiate(_ResultDialog);
			m_resultDialog.transform.parent = transform;
			m_resultDialog.transform.localScale = Vector3.one;
		}
		// The handlers are added on every call, including when the dialog is reused, so the
		// subscriptions from earlier calls stay attached alongside the new ones.
		m_resultDialog.OnRevival += onRevival;
		m_resultDialog.OnExit += onExit;
		m_resultDialog.setData(_battleResult, _resultGrade, _spendTime, _deathNumber, _killMonster, _rewardExp, _rewardGold, _revivalEnabled, _arguments, gachaDatas, isShowNewStageNotice);

		return m_resultDialog;
	}

	/// <summary>
	/// Starts the fade-out and drops the reference at once. A CreateResultDialog that follows
	/// therefore instantiates a new dialog instead of reusing the one that is fading.
	/// </summary>
	public void ResultDialogDestroy()
	{
		if(m_resultDialog == null)
		{
			return;
		}

		m_resultDialog.fadeOutEffect ();

		m_resultDialog = null;
	}

	public void infinityTowerDialogDestroy()
	{
		// This dialog has no field of its own here; it is looked up among the dialogs loaded from
		// bundles, and nothing happens when it is not loaded.
		InfinityTowerDialog infinityTowerDialog = GetLoadedDialog<InfinityTowerDialog> (UIBundleType.InfinityTowerDialog);
		if (infinityTowerDialog != null)
			infinityTowerDialog.fadeOutEffect (0);
	}

	/// <summary>
	/// Builds the dialog once and wires the four callbacks only at creation. Later calls, with
	/// possibly different callbacks, return without changing anything.
	/// </summary>
	public void CreateMultiPlayDialog(System.Action<string, string> sendWhisper, System.Action<string> sendChat, System.Action onReady, System.Action onExit)
	{
		if(m_multiPlayDialog != null)
		{
			return;
		}
		
		m_multiPlayDialog = (MultiPlayDialog)Instantiate(_MultiPlayDialog, Vector3.zero, Quaternion.identity);
		m_multiPlayDialog.transform.parent = transform;
		m_multiPlayDialog.transform.localScale = Vector3.one;
		m_multiPlayDialog.OnSendChat += sendChat;
		m_multiPlayDialog.OnWhisperSend += sendWhisper;
		m_multiPlayDialog.OnReady += onReady;
		m_multiPlayDialog.OnExit += onExit;
	}

	public void MultiPlayDialogStateChage()
	{
		if(m_multiPlayDialog == null) return;
		m_multiPlayDialog.AllButtonLock();
	}

	public void MultiPlayDialogCowntDownStart()
	{
		if(m_multiPlayDialog == null) return;
		m_multiPlayDialog.CountDownStart();
	}

	public void MultiPlayDialogMakePublicRoom()
	{
		if(m_multiPlayDialog == null) return;
		m_multiPlayDialog.NowReady();
	}

	public void MultiPlayDialogGuildMakePublicRoom()
	{
		if(m_multiPlayDialog == null) return;
		m_multiPlayDialog.GuildBattleNowReady();
	}

	public void MultiPlayDialogExitButton()
	{
		if(m_multiPlayDialog == null) return;
		m_multiPlayDialog.GuildButtonLock();
	}

	public void MultiPlayDialogMatchingFail()
	{
		if(m_multiPlayDialog == null) return;
		m_multiPlayDialog.MultiBattleMatchingFail();
	}

	public void MultiPlayDialogShowRoomID(CombatType combatType, ServerLibrary.Packets.MapID mapID, int rawRoomID)
	{
		if(m_multiPlayDialog == null) return;

		// The raw room number is turned into a display ID through RoomIDUtil, using the combat
		// type and map.
		string roomID = Script.UIScripts.RoomIDUtil.GetRoomID(combatType, mapID, rawRoomID);
		m_multiPlayDialog.SetRoomID(roomID);
	}

	public void MatchingWaitingDialogEnd()
	{
		if(m_multiPlayDialog == null) return;
		
		m_multiPlayDialog.MatchingWaitingDialogEnd();
	}

	/// <summary>
	/// Creates the waiting screen once. Because FreeForAllwaitingHide only clears the screen and
	/// keeps the reference, a later call here returns early instead of building a new one.
	/// </summary>
	public void CreateFreeForAllwaiting(Material bgMaterial, System.Action onExit, bool isExploration = false)
	{
		if(m_freeForAllWaiting != null)
		{
			return;
		}

		m_freeForAllWaiting = (FreeForAllWaiting)Instantiate(_freeForAllWaitingDialog, Vector3.zero, Quaternion.identity);
		m_freeForAllWaiting.transform.parent = transform;
		m_freeForAllWaiting.transform.localScale = Vector3.one;
		m_freeForAllWaiting.SetWating(bgMaterial, onExit, isExploration);
	}

	public void FreeForAllwaitingHide()
	{
		if(m_freeForAllWaiting == null)
		{
			return;
		}

		m_freeForAllWaiting.OnClear();
	}

	public void FreeForAllwaitingFail()
	{
		if(m_freeForAllWaiting == null)
		{
			return;
		}

		m_freeForAllWaiting.SetMatchingFail();
	}

	/// <summary>
	/// Unlike the other multiplay wrappers, this method and MultiBattleMatchingEnd have no null
	/// check, so they need CreateMultiPlayDialog to have run first.
	/// </summary>
	public void MultiBattleChat(string sender, string msg)
	{
		m_multiPlayDialog.appendChatList(sender, msg);
	}
	public void MultiBattleMatchingEnd()
	{
		m_multiPlayDialog.OnMultiBattleMatchingEnd();
	}
	/// <summary>
	/// The four waiting flags are passed through to the dialog's setData one by one.
	/// </summary>
	public void MultiPlayDialogUpdate(CreatureScript pcInfo, CreatureScript[] otherPlayer, bool _playerWaiting0, bool _playerWaiting1, bool _playerWaiting2, bool _playerWaiting3, string _time, string _startButtonStr, bool _startButtonEnabled)
	{
		if(m_multiPlayDialog == null) return;
		
		m_multiPlayDialog.setData(pcInfo, otherPlayer, _playerWaiting0, _playerWaiting1, _playerWaiting2, _playerWaiting3, _time, _startButtonStr, _startButtonEnabled);
	}
	

	/// <summary>
	/// DisposeDialog is handed the teardown, and the field is cleared so the next
	/// CreateMultiPlayDialog builds a new dialog.
	/// </summary>
	public void MultiPlayDialogDestroy()
	{
		if(m_multiPlayDialog == null) return;

		m_multiPlayDialog.DisposeDialog();
		m_multiPlayDialog = null;
	}

	/// <summary>
	/// Creates the dialog only on first use but applies itemData and isReopen on every call, so
	/// calling it again retargets the open dialog to another item.
	/// </summary>
	public ItemLevelUpDialog CreateItemLevelupDialog(ServerLibrary.Packets.InventoryItem itemData, bool isReopen = false)
	{
		if(m_itemLevelUpDialog == null)
		{
			m_itemLevelUpDialog = Instantiate( _itemLevelUpDialog ) as ItemLevelUpDialog;
			m_itemLevelUpDialog.transform.parent = transform;
			m_itemLevelUpDialog.transform.localScale = Vector3.one;
			m_itemLevelUpDialog.transform.localPosition = Vector3.zero;
		}

		m_itemLevelUpDialog.SetData(itemData, isReopen);
		return m_itemLevelUpDialog;
	}
	/// <summary>
	/// This overload always opens the normal shop, with 8 as its default tab index.
	/// </summary>
	public void CreateShopDialog(int index = 8)
	{
		CreateShopDialog(ShopType.Normal, index, null);
	}

	/// <summary>
	/// There are two paths. A cached gacha menu dialog is raised above any cached mailbox and shop
	/// dialog and refreshed in place, and onCloseEvent is not used on that path. Otherwise the
	/// shop-open packet is requested first, and the reply chooses the dialog from shopType, so a
	/// non-Gacha shopType ends up loading the normal shop dialog.
	/// </summary>
	public void CreateGachaMenuDialog(ShopType shopType, int index = 0, System.Action onCloseEvent = null)
	{
		ShopDialog dialog;
		if(m_bundleLoader.GetCashedDialog<ShopDialog>(UIBundleType.GachaMenuDialog,  out dialog) == true)
		{
			MailBoxDialog mailBoxDialog;
			m_bundleLoader.GetCashedDialog<MailBoxDialog>(UIBundleType.MailBoxDialog, out mailBoxDialog);
			if (mailBoxDialog != null)
			{
				// The mailbox swap happens before the shop swap, so when both are cached, the
				// second swap settles the final depth order.
				SwapModalDepth(dialog, mailBoxDialog);
			}

			ShopDialog tempDialog;
			m_bundleLoader.GetCashedDialog<ShopDialog>(UIBundleType.ShopDialog, out tempDialog);
			if (tempDialog != null)
			{
				SwapModalDepth(dialog, tempDialog);
			}

			dialog.SetData(shopType, index);
		}
		else
		{
			var requestPacket = new ServerLibrary.Packets.ShopOpenRequestPacket();
			var packet = new PacketBoomerangForGameServer<ServerLibrary.Packets.ShopOpenRequestPacket, ServerLibrary.Packets.ShopOpenConfirmPacket>(requestPacket);

			StartCoroutine(packet.Go(this, (p) =>
			{
				RecieveShopOpenPacket(p, shopType, index, onCloseEvent);
			}));
		}
	}
	/// <summary>
	/// Mirrors CreateGachaMenuDialog with the roles reversed. The cached normal shop dialog is
	/// swapped against the mailbox and then against the gacha menu dialog.
	/// </summary>
	public void CreateShopDialog(ShopType shopType, int index = 0, System.Action onCloseEvent = null)
	{
		ShopDialog dialog;
		if(m_bundleLoader.GetCashedDialog<ShopDialog>(UIBundleType.ShopDialog, out dialog) == true)
		{
			MailBoxDialog mailBoxDialog;
			m_bundleLoader.GetCashedDialog<MailBoxDialog>(UIBundleType.MailBoxDialog, out mailBoxDialog);
			if (mailBoxDialog != null)
			{
				SwapModalDepth(dialog, mailBoxDialog);
			}

			ShopDialog tempDialog;
			m_bundleLoader.GetCashedDialog<ShopDialog>(UIBundleType.GachaMenuDialog, out tempDialog);
			if (tempDialog != null)
			{
				SwapModalDepth(dialog, tempDialog);
			}

			dialog.SetData(shopType, index);
		}
		else
		{
            var requestPacket = new ServerLibrary.Packets.ShopOpenRequestPacket();
            var packet = new PacketBoomerangForGameServer<ServerLibrary.Packets.ShopOpenRequestPacket, ServerLibrary.Packets.ShopOpenConfirmPacket>(requestPacket);

            StartCoroutine(packet.Go(this, (p) =>
            {
                RecieveShopOpenPacket(p, shopType, index, onCloseEvent);
            }));
		}
	}

	/// <summary>
	/// Runs when the server confirms the shop open. It fades out any mini shop dialog, stores the
	/// mileage values from the packet, loads the shop or gacha dialog from its bundle, and wires
	/// the close callback.
	/// </summary>
	private void RecieveShopOpenPacket(ServerLibrary.Packets.ShopOpenConfirmPacket packet, ShopType shopType, int tabIndex, System.Action onCloseEvent)
	{
		if (m_shopMiniDialog != null)
		{
			// The mini dialog's field is left set after its fade-out has started.
			m_shopMiniDialog.fadeOutEffect (0);
		}

		// Example: shopType Gacha selects GachaMenuDialog, and every other type selects
		// ShopDialog.
		UIBundleType dialogType = (shopType == ShopType.Gacha) ? UIBundleType.GachaMenuDialog : UIBundleType.ShopDialog;

		m_bundleLoader.OnLoadFromAssetBundle<ShopDialog>((UIBundleType)dialogType, (dialog) =>
		{
			MailBoxDialog mailBoxDialog;
			// The mailbox is read when the bundle load finishes. It may be null, in which case the
			// close handler skips its depth reset.
			m_bundleLoader.GetCashedDialog<MailBoxDialog>(UIBundleType.MailBoxDialog, out mailBoxDialog);

			dialog.transform.parent = transform;
			dialog.transform.localScale = Vector3.one;
			dialog.transform.localPosition = Vector3.zero;


			dialog.OnCloseEvent = () =>
			{
				if (onCloseEvent != null)
				{
					onCloseEvent();
				}
				if (mailBoxDialog != null)
				{
					mailBoxDialog.ResetDepth();
				}
			};
			ShopDataManager.SetMileageInfo(packet.MileagePoint, packet.MileageRewardStep);

			dialog.SetData(shopType, tabIndex);

			// The new dialog is swapped against the mailbox even when no mailbox is cached.
			SwapModalDepth(dialog, mailBoxDialog);

			ShopDialog tempDialog;
			// Show and hide, key depends on shopType
			UIBundleType key = (dialogType == UIBundleType.GachaMenuDialog) ? UIBundleType.ShopDialog : UIBundleType.GachaMenuDialog;
			if (m_bundleLoader.GetCashedDialog<ShopDialog>(key, out tempDialog) == true)
			{
				// When the other shop dialog is cached, the dialog is set again with tab 0, which
				// overrides tabIndex. Its close handler is replaced, so the caller's onCloseEvent
				// and the mailbox depth reset no longer run on close. Only the depths of the two
				// shop dialogs are restored.
				dialog.SetData(shopType, 0);

				dialog.OnCloseEvent = () =>
				{
					if (tempDialog != null)
					{
						tempDialog.ResetDepth();
					}
					if (dialog != null)
					{
						dialog.ResetDepth();
					}
				};

				SwapModalDepth(dialog, tempDialog);
			}
		});
	}

	/// <summary>
	/// Builds the dialog once and subscribes the callbacks only at creation. onChangeEnemy may be
	/// null and is added as given.
	/// </summary>
	public void CreatePvpWaitingDialog(System.Action onReady, System.Action onExit, System.Action onChangeEnemy = null)
	{
		if(m_pvpWaitingDialog != null)
		{
			return;
		}

		m_pvpWaitingDialog = Instantiate( _PvpWaitingDialog ) as PVPWaitingDialog;
		m_pvpWaitingDialog.transform.parent = transform;
		m_pvpWaitingDialog.transform.localScale = Vector3.one;
		m_pvpWaitingDialog.OnReady += onReady;
		m_pvpWaitingDialog.OnExit += onExit;
		m_pvpWaitingDialog.OnChangePlayer += onChangeEnemy;
	}
	
	public void PvpWaitingDialogUpdate(int myPVPLeague, int myRank, int mySuccessiveWin, ServerLibrary.Packets.CreatureInfo myInfo, int enemyPVPLeague, int enemyRank, int enemySuccessiveWin, ServerLibrary.Packets.CreatureInfo enemyInfo, string waitingStr, int countDown)
	{
		if(m_pvpWaitingDialog == null) return;
		m_pvpWaitingDialog.SetData(myPVPLeague, myRank, mySuccessiveWin, myInfo, enemyPVPLeague, enemyRank, enemySuccessiveWin, enemyInfo, waitingStr, countDown);
	}
	
	/// <summary>
	/// This overload differs from the previous one only in passing an extra time string through to
	/// SetData.
	/// </summary>
	public void PvpWaitingDialogUpdate(int myPVPLeague, int myRank, int mySuccessiveWin, ServerLibrary.Packets.CreatureInfo myInfo, int enemyPVPLeague, int enemyRank, int enemySuccessiveWin, ServerLibrary.Packets.CreatureInfo enemyInfo, string time, string waitingStr, int countDown)
	{
		if(m_pvpWaitingDialog == null) return;
		m_pvpWaitingDialog.SetData(myPVPLeague, myRank, mySuccessiveWin, myInfo, enemyPVPLeague, enemyRank, enemySuccessiveWin, enemyInfo, time, waitingStr, countDown);
	}
	
	/// <summary>
	/// Has no null guard, so the PVP waiting dialog must already exist. Both creatures default to
	/// null.
	/// </summary>
	public void PvpWaitingDialogCreatureInfo(CreatureScript myCreature = null, CreatureScript enemyCreature = null)
	{
		m_pvpWaitingDialog.SetCreatureInfo(myCreature, enemyCreature);
	}

	public void PvpDialogCountDown(int value)
	{
		if(m_pvpWaitingDialog == null) return;
		m_pvpWaitingDialog.CountDownShow( value );
	}
	
	/// <summary>
	/// The dialog fades out with 0 passed as its argument, and the field is cleared so the next
	/// CreatePvpWaitingDialog builds a new one.
	/// </summary>
	public void PvpDialogDestroy()
	{
		if(m_pvpWaitingDialog == null) return;
		
		m_pvpWaitingDialog.fadeOutEffect (0);
		m_pvpWaitingDialog = null;
	}
	/// <summary>
	/// The looting window is created once and then reused, and each call replaces its item and
	/// endAction through setData.
	/// </summary>
	public void CreateLooting( ItemInfo item, System.Action endAction = null )
	{
		if(m_LootingWindow == null)
		{
			m_LootingWindow = Instantiate( _LootingWindow ) as LootingWindow;
			m_LootingWindow.transform.parent = transform;
			m_LootingWindow.transform.localScale = Vector3.one;
		}
		
		m_LootingWindow.setData(item, endAction);
	}
	
	/// <summary>
	/// Same reuse rule as the ItemInfo overload, taking a reward description instead.
	/// </summary>
	public void CreateLooting(Garneto.RewardInfo rewradInfo, System.Action endAction = null)
	{
		if(m_LootingWindow == null)
		{
			m_LootingWindow = Instantiate( _LootingWindow ) as LootingWindow;
			m_LootingWindow.transform.parent =  transform;
			m_LootingWindow.transform.localScale = Vector3.one;
		}
		
		m_LootingWindow.setData(rewradInfo, endAction);
	}
	
	/// <summary>
	/// selfDestroy is handed the teardown, and the reference is cleared so CreateNotice builds a
	/// new window next time.
	/// </summary>
	public void KillNotice()
	{
		if(m_NoticeWindow != null)
		{
			m_NoticeWindow.selfDestroy();
			m_NoticeWindow = null;
		}
	}
	
	/// <summary>
	/// Hides or shows the window without destroying it, so the field and its DestroyComplete
	/// callback are kept.
	/// </summary>
	public void SwitchNoticeDialog(bool isActive)
	{
		if(m_NoticeWindow == null) return;
		m_NoticeWindow.gameObject.SetActive(isActive);
	}
	
	/// <summary>
	/// The window is parented to this component's parent rather than to this component. Position
	/// and DestroyComplete are applied only when the window is created, so later calls update only
	/// its content through setData. A yPosition of -1 means centred; for example, 200 gives a local
	/// position of (0, 200, 0).
	/// </summary>
	public void CreateNotice(bool _refreshData, string _dataStr, System.Action dialogDestroy = null, string _imageUrl = "", NoticeWindow.CloseType closeType = NoticeWindow.CloseType.Timer, float time = 1.5f, int yPosition = -1)
	{
		if(m_NoticeWindow == null)
		{
			m_NoticeWindow = (NoticeWindow)Instantiate(_NoticeWindow, Vector3.zero, Quaternion.identity);
			m_NoticeWindow.transform.parent = transform.parent;
			m_NoticeWindow.transform.localScale = Vector3.one;
			m_NoticeWindow.transform.localPosition = (yPosition == -1) ? Vector3.zero : new Vector3(0, yPosition);
			m_NoticeWindow.DestroyComplete = dialogDestroy;
		}
		
		m_NoticeWindow.setData(_refreshData, _dataStr, _imageUrl, (NoticeWindow.CloseType)closeType, time);
	}

	public NoticeWindow GetIngameNoticeWindow()
	{
		return m_IngameNoticeWindow;
	}
	
	/// <summary>
	/// Does nothing for a null or empty message. The top and bottom notices are two separate
	/// instances of the same prefab, each kept in its own field, so both can show at once.
	/// </summary>
	public void CreateIngameNotice(bool _refreshData, string _dataStr, System.Action dialogDestroy = null, string _imageUrl = "", NoticeWindow.CloseType closeType = NoticeWindow.CloseType.Timer, float time = 1.5f, bool isBottom = false, float durationTime = 1f)
	{
		if (string.IsNullOrEmpty(_dataStr) == true)
		{
			return;
		}

		if (isBottom == false)
		{
			if(m_IngameNoticeWindow == null)
			{
				m_IngameNoticeWindow = (NoticeWindow)Instantiate(_IngameNoticeWindow, Vector3.zero, Quaternion.identity);
				m_IngameNoticeWindow.transform.parent = transform;
				m_IngameNoticeWindow.transform.localScale = Vector3.one;
				m_IngameNoticeWindow.DestroyComplete = dialogDestroy;
			}
			
			// Only the top window gets isBottom and durationTime. The bottom window below uses the
			// shorter setData overload.
			m_IngameNoticeWindow.setData(_refreshData, _dataStr, _imageUrl, (NoticeWindow.CloseType)closeType, time, isBottom, durationTime);
		}
		else
		{
			if(m_IngameNoticeWindowBottom == null)
			{
				m_IngameNoticeWindowBottom = (NoticeWindow)Instantiate(_IngameNoticeWindow, Vector3.zero, Quaternion.identity);
				m_IngameNoticeWindowBottom.transform.parent = transform;
				m_IngameNoticeWindowBottom.transform.localScale = Vector3.one;
				m_IngameNoticeWindowBottom.DestroyComplete = dialogDestroy;
			}
			
			m_IngameNoticeWindowBottom.setData(_refreshData, _dataStr, _imageUrl, (NoticeWindow.CloseType)closeType, time);
			
			// The y value is forced to -390 after setData on every call, while x and z are left
			// unchanged.
			Vector3 pos = m_IngameNoticeWindowBottom.transform.localPosition;
			pos.y = -390;
			m_IngameNoticeWindowBottom.transform.localPosition = pos;
		}

	}

	/// <summary>
	/// Shares the top in-game window with CreateIngameNotice but has no empty-message check. It
	/// also passes isBottom to that same top window instead of choosing the bottom instance.
	/// </summary>
	public void CreateFreeForAllNotice(bool _refreshData, string _dataStr, System.Action dialogDestroy = null, string _imageUrl = "", NoticeWindow.CloseType closeType = NoticeWindow.CloseType.Timer, float time = 1.5f, bool isBottom = false, float durationTime = 1f)
	{
		if(m_IngameNoticeWindow == null)
		{
			m_IngameNoticeWindow = (NoticeWindow)Instantiate(_IngameNoticeWindow, Vector3.zero, Quaternion.identity);
			m_IngameNoticeWindow.transform.parent = transform;
			m_IngameNoticeWindow.transform.localScale = Vector3.one;
			m_IngameNoticeWindow.DestroyComplete = dialogDestroy;
		}
		
		m_IngameNoticeWindow.setData(_refreshData, _dataStr, _imageUrl, (NoticeWindow.CloseType)closeType, time, isBottom, durationTime);
	}

	/// <summary>
	/// Both setData and the 2-second timer close are applied only at creation, so a typeNum given
	/// while the window exists is ignored. The existing window is returned as is.
	/// </summary>
	public TreasureChestNoticeWindow TreasureChestRewardNotice(int typeNum)
	{
		if(m_treasureChestNoticeWindow == null)
		{
			m_treasureChestNoticeWindow = Instantiate( _TreasureChestNoticeWindow ) as TreasureChestNoticeWindow;
			m_treasureChestNoticeWindow.transform.parent = transform;
			m_treasureChestNoticeWindow.transform.localScale = Vector3.one;
			m_treasureChestNoticeWindow.transform.localPosition = Vector3.zero;
			m_treasureChestNoticeWindow.setData(typeNum, TreasureChestNoticeWindow.CloseType.Timer, 2f);
		}
		
		return m_treasureChestNoticeWindow;
	}

	/// <summary>
	/// Creates the window once with setData(2) and returns the same instance on every later call.
	/// </summary>
	public TreasureChestFullNoticeWindow TreasureChestFullNotice()
	{
		if (m_treasureChestFullNoticeWindow == null)
		{
			m_treasureChestFullNoticeWindow = Instantiate(_TreasureChestFullNoticeWindow) as TreasureChestFullNoticeWindow;
			m_treasureChestFullNoticeWindow.transform.parent = transform;
			m_treasureChestFullNoticeWindow.transform.localScale = Vector3.one;
			m_treasureChestFullNoticeWindow.setData(2);
		}

		return m_treasureChestFullNoticeWindow;
	}
}
