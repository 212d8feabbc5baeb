/*
 * Opens the game's raid, proof tower, sealed book, mission, kingdom stone, quest, storage,
 * friends, mail, room and split-download dialogs. Each method passes a bundle type and a
 * configuration lambda to m_bundleLoader.OnLoadFromAssetBundle. That lambda receives the loaded
 * dialog, typed as the requested class, and wires the caller's data and callbacks into it. Nothing
 * is set on a dialog until the loader invokes the lambda. Several dialogs get this component's
 * CreateShopDialog as their shop hook, so their shop requests come back here. NarrativeContents is
 * a plain holder for the content of one narrator dialog.
 */
using UnityEngine;
using ServerLibrary.Packets;
using System.Collections.Generic;
using System;
using Assets.Script.Engine;

public partial class AttachComponent : MonoBehaviour
{
	public partial class NarrativeContents
	{
		/// <summary>
		/// Main speaker's image; the 1 and 2 variants below are filled only by AddNpcContents.
		/// </summary>
		public string narratorImgUrl;
		public string narratorImgUrl1;
		public string narratorImgUrl2;
		/// <summary>
		/// Optional: the constructor leaves AudioID null and AudioDelay 0 when callers omit them.
		/// </summary>
		public string AudioID;
		public float AudioDelay;
		public string npcName;
		public string npcName1;
		public string npcName2;
		/// <summary>
		/// The positions for all three speakers are set only by AddNpcContents.
		/// </summary>
		public NarrativeDialogEventReceiver.SerifPosition npcPos;
		public NarrativeDialogEventReceiver.SerifPosition npc1Pos;
		public NarrativeDialogEventReceiver.SerifPosition npc2Pos;
		public bool isActiveNpcUrl;
		public bool isActiveNpcUrl1;
		public bool isActiveNpcUrl2;
		public bool addNpc;
		public string narrativeStr;
		public bool skipButtonEnabled;
		public bool interfaceHide;
		public float lifeTime;
		public float buttonActiveTime;
		/// <summary>
		/// Neither the constructor nor AddNpcContents sets pause, so it stays false unless assigned
		/// directly.
		/// </summary>
		public bool pause;
		public Action onEnd;

		/// <summary>
		/// Fills only the single-speaker fields. The second and third speaker fields, the
		/// positions, the isActive flags and addNpc keep their defaults (null, false, the enum's
		/// zero value) until AddNpcContents is called.
		/// </summary>
		public NarrativeContents(string _narratorImgUrl, string _npcName, string _narrativeStr, bool _skipButtonEnabled, bool _intefaceHide, float _lifeTime, float _buttonActiveTime, Action _onEnd, string _audioID=null, float _audioDelay = 0)
		{
			narratorImgUrl = _narratorImgUrl;
			AudioID = _audioID;
			AudioDelay = _audioDelay;
			npcName = _npcName;
			narrativeStr = _narrativeStr;
			skipButtonEnabled = _skipButtonEnabled;
			interfaceHide = _intefaceHide;
			lifeTime = _lifeTime;
			buttonActiveTime = _buttonActiveTime;
			onEnd = _onEnd;
		}

		/// <summary>
		/// Overwrites every multi-speaker field at once, including the main speaker's position and
		/// active flag, so a caller must pass all of them even to change one.
		/// </summary>
		public void AddNpcContents(string _narratorImgUrl1, string _narratorImgUrl2, string _npcName1,
			string _npcName2, NarrativeDialogEventReceiver.SerifPosition _npcPos,
			NarrativeDialogEventReceiver.SerifPosition _npc1Pos, NarrativeDialogEventReceiver.SerifPosition _npc2Pos,
			bool _isActiveNpcUrl, bool _isActiveNpcUrl1, bool _isActiveNpcUrl2, bool _addNpc)
		{
			narratorImgUrl1 = _narratorImgUrl1;
			narratorImgUrl2 = _narratorImgUrl2;
			npcName1 = _npcName1;
			npcName2 = _npcName2;
			npcPos = _npcPos;
			npc1Pos = _npc1Pos;
			npc2Pos = _npc2Pos;
			isActiveNpcUrl = _isActiveNpcUrl;
			isActiveNpcUrl1 = _isActiveNpcUrl1;
			isActiveNpcUrl2 = _isActiveNpcUrl2;
			addNpc = _addNpc;
		}
	}

	/// <summary>
	/// ContributionList defaults to null and is passed through unchanged. OnDispose is assigned
	/// rather than added, so it replaces any handler already on the dialog, unlike the += wiring
	/// used elsewhere in this class.
	/// </summary>
	public void CreateRaidRewardDialog(MultiBattleRewardData[] infos, IList<InventoryItem> receivedItems, Action onDispose, int[] ContributionList=null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<RaidRewardDialog>(UIBundleType.RaidRewardDialog,
			(dialog) => { dialog.SetData(infos, receivedItems, ContributionList); dialog.OnDispose = onDispose; });
	}

	public void CreateEliteRaidDialog(CreateRoomDialog.StartAction onStart,Action<int> onShopCreate)
	{
		m_bundleLoader.OnLoadFromAssetBundle<EliteRaidDialog>(UIBundleType.EliteRaidDialog,
			(dialog) => { dialog.OnStartActionEvent = onStart; dialog.OnCreateShop = onShopCreate; });
	}

	public void CreateProofTowerDialog(int selectStage, int lastClearStage,CreateRoomDialog.StartAction onStart)
	{
		// The start handler is added with += before SetData receives the selected stage and the
		// last cleared stage.
		m_bundleLoader.OnLoadFromAssetBundle<ProofTowerDialog>(UIBundleType.ProofTowerDialog,
			(dialog) => 
			{ dialog.OnStartActionEvent += onStart; dialog.SetData(selectStage,lastClearStage); });
	}

	public void CreateProofTowerSubClassSelectDialog(int nSubClassID, Action<int> onSelectClass)
	{
		m_bundleLoader.OnLoadFromAssetBundle<ProofTowerSubClassSelectDialog>(UIBundleType.ProofTowerSubPopUpDialog,
			(dialog) => { dialog.SetData(nSubClassID, onSelectClass); });
	}

	public void CreateProofTowerResultDialog(bool isWin, string playTime, long totalGold, GachaResult[] gachaResults, Action onExit)
	{
		m_bundleLoader.OnLoadFromAssetBundle<ProofTowerResultDialog>(UIBundleType.ProofTowerResultDialog,
			(dialog) =>
			{
				dialog.SetData(isWin, playTime, totalGold, gachaResults);
				dialog.OnExit += onExit;
			});
	}

	public void CreateSealedBookDialog()
	{
		m_bundleLoader.OnLoadFromAssetBundle<SealedBookDialog>(UIBundleType.SealedBookDialog,
			(dialog) => { dialog.SetData(); });
	}

	public void CreateSealedBookSocketDialog(int sealedBookTableId, Action onUpdateSealedBookState)
	{
		m_bundleLoader.OnLoadFromAssetBundle<SealedBookSocketDialog>(UIBundleType.SealedBookSocketDialog,
			(dialog) => { dialog.SetData(sealedBookTableId, onUpdateSealedBookState); });
	}

	public void CreateSealedBookInfoDialog(SealedBookInfo sealedBookInfo)
	{
		m_bundleLoader.OnLoadFromAssetBundle<SealedBookSocketDialog>(UIBundleType.SealedBookInformationDialog,
			(dialog) =>
			{
				// Reparents the dialog to this component's parent, so it sits beside this object
				// in the hierarchy; Unity's parent setter keeps the dialog's world position.
				dialog.transform.parent = transform.parent;
				dialog.SetData(sealedBookInfo);
			});
	}

	public void CreateMissionDiaryDialog(int selectTab = 0, Action onUpdateMission = null, Action onDispose = null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<MissionDiaryDialog>(UIBundleType.MissionDialogs_MissionDiaryDialog,
			(dialog) => 
			{
				// Adding a null onUpdateMission or onDispose with += leaves the event unchanged,
				// so the null defaults are harmless; the tab index is applied after all handlers
				// are attached.
				dialog.ShowShopDialog += CreateShopDialog;
				dialog.OnMissionUpdate += onUpdateMission;
				dialog.OnDispose += onDispose;
                dialog.SetTabContainerIndex(selectTab);

			});
	}

	public void CreateTimeLimitMissionDialog()
	{
		m_bundleLoader.OnLoadFromAssetBundle<MissionTimeLimitDialog>(UIBundleType.MissionDialogs_MissionTimeLimitDialog,
			(dialog) => { dialog.ShowShopDialog += CreateShopDialog; });
	}

	/// <summary>
	/// Two overloads share the GrownSuccessDialog bundle. This one shows a kingdom stone level with
	/// optional new and old experience, 0 when omitted; the other shows a royal rank.
	/// </summary>
	public void CreateGrownSuccessDialog(KingdomStoneTableInfo tableInfo, int itemLevel, float newLevelExp = 0, float oldLevelExp = 0)
	{
		m_bundleLoader.OnLoadFromAssetBundle<GrownSuccessDialog>(UIBundleType.MissionDialogs_GrownSuccessDialog,
			(dialog) => { dialog.SetData(tableInfo, itemLevel, newLevelExp, oldLevelExp); });
	}

	public void CreateGrownSuccessDialog(RoyalRankInfo rankInfo, Action onConfirmEvent = null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<GrownSuccessDialog>(UIBundleType.MissionDialogs_GrownSuccessDialog,
			(dialog) =>
			{
				dialog.SetData(rankInfo);
				dialog.OnConfirmEvent += onConfirmEvent;
			});
	}

	public void CreateKingdomStoneDialog(KingdomStoneTableInfo tableInfo, Action isChange, Action onUpdateMission)
	{
		m_bundleLoader.OnLoadFromAssetBundle<KingdomStoneCreateDialog>(UIBundleType.MissionDialogs_KingdomStoneCreateDialog,
			(dialog) =>
			{
				// The table info is set first; isChange is then wired to DataChange and
				// onUpdateMission to OnMissionUpdate.
				dialog.SetData(tableInfo);
				dialog.DataChange += isChange;
				dialog.OnMissionUpdate += onUpdateMission;
			});
	}

	public void CreateKingdomeStoneCreatePopupDialog(InventoryItem[] items, string targetName, Action confirmEvent)
	{
		m_bundleLoader.OnLoadFromAssetBundle<KingdomStoneCreatePopupDialog>(UIBundleType.MissionDialogs_KingdomStoneCreatePopUpDialog,
			(dialog) =>
			{
				dialog.SetData(items, targetName, confirmEvent);
			});
	}

	public void CreateKingdomStoneGuidePopupDialog()
	{
		m_bundleLoader.OnLoadFromAssetBundle<KingdomStoneGuidPopUpDialog>(UIBundleType.MissionDialogs_KingdomStoneGuidePopUpDialog, (dialog) => { });
	}

	public void CreateQuestCompleteDialog(MissionQuestBookInfo info, Action<MissionQuestBookInfo> onReceive)
	{
		m_bundleLoader.OnLoadFromAssetBundle<QuestCompleteDialog>(UIBundleType.MissionDialogs_QuestCompleteDialog,
			(dialog) => { dialog.SetData(info, onReceive); });
	}

	public void CreateQuestDialog(int id, Action<MapID> onGoDungeon, int currentClearId = -1)
	{
		// currentClearId defaults to -1 and reaches SetData unchanged; the dungeon-link handler is
		// attached before SetData runs.
		m_bundleLoader.OnLoadFromAssetBundle<QuestDialog>(UIBundleType.MissionDialogs_QuestDialog,
			(dialog) => { dialog.OnClickLinkDungeon += onGoDungeon; dialog.SetData(id, currentClearId); });
	}

    public void CreateQuestMapDialog()
    {
        // Chooses the prefab from the world map's current display type: Object gives
        // QuestMapDialog, any other value gives QuestMapDialog2. Both load as QuestMapDialog and
        // need no further setup.
        var type = WorldMapCategorySelector.NowShowType;
                
        var prefabType = type.MapDisplayType == WorldMapDisplayType.Object
            ? UIBundleType.MissionDialogs_QuestMapDialog
            : UIBundleType.MissionDialogs_QuestMapDialog2;

        m_bundleLoader.OnLoadFromAssetBundle<QuestMapDialog>(prefabType, (dialog) => {

        });
    }

	public void RoyalRankSkillSelectDialog(RoyalRankInfo info, Action<int> type)
	{
		m_bundleLoader.OnLoadFromAssetBundle<RoyalRankSkillSelectDialog>(UIBundleType.MissionDialogs_RoyalRankSkillSelectDialog,
			(dialog) => { dialog.SetData(info, type); });
	}

	public void CreateStorageDialog(Action<bool> systemDialog, Action<int> shopDialog, Action onClose = null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<StorageDialog>(UIBundleType.StorageDialog,
			(dialog) =>
			{
				dialog.ShowSystemDialog += systemDialog;
				dialog.ShowShopDialog += shopDialog;
				dialog.OnDispose += onClose;
			});
	}

	public void CreateFriendsListDialog(int startTabIndex, Action<FriendsListDialog> onLoadComplete)
	{
		// startTabIndex and the shop hook are set before onLoadComplete runs, so the caller
		// receives a dialog that is already configured; a null onLoadComplete is skipped.
		m_bundleLoader.OnLoadFromAssetBundle<FriendsListDialog>(UIBundleType.FriendsListDialog,
			(dialog) => { dialog.startTabIndex = startTabIndex; dialog.ShowShopDialog += CreateShopDialog; if(onLoadComplete!=null)onLoadComplete(dialog); });
	}

	public void CreateSkillDialog()
	{
		m_bundleLoader.OnLoadFromAssetBundle<SkillDialog>(UIBundleType.SkillDialog,
			(dialog) => { dialog.ShowShopDialog += CreateShopDialog; });
	}

	public void CreateMailBoxDialog(Action returnFunc = null, Action<int> showShopDialog = null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<MailBoxDialog>(UIBundleType.MailBoxDialog,
			(dialog) =>
			{
				// Looks up the shop and gacha dialogs only among the loader's cached dialogs. Each
				// one found has its modal depth swapped with the mail box.
				ShopDialog shopDialog = null;
				m_bundleLoader.GetCashedDialog(UIBundleType.ShopDialog, out shopDialog);
				if (shopDialog != null)
				{
					SwapModalDepth(dialog, shopDialog);
				}

				ShopDialog gachaShop = null;
				m_bundleLoader.GetCashedDialog(UIBundleType.GachaMenuDialog, out gachaShop);
				if (gachaShop != null)
				{
					SwapModalDepth(dialog, gachaShop);
				}

				// OnClose is assigned, replacing any earlier handler. It calls returnFunc first,
				// then resets the depth of whichever of the two cached dialogs this closure
				// captured at load time.
				dialog.OnClose = () =>
				{
					if (returnFunc != null)
					{
						returnFunc();
					}

					if (shopDialog != null)
					{
						shopDialog.ResetDepth();
					}

					if (gachaShop != null)
					{
						gachaShop.ResetDepth();
					}
				};

				dialog.SetShopDialog(CreateShopDialog);
			});
	}

 	/// <summary>
 	/// The three ticket arguments default to -1 and go to setData unchanged, together with this
 	/// class's CreateShopDialog as the shop opener.
 	/// </summary>
 	public void CreateRoomDialog(bool onVillage, MapID mapID, Action endActionEvent = null, Action<System.Action> onInventory = null,WorldMapDialog worldmapDialog=null,
		int remainExtinctTicket = -1, int maxExtinctTicket = -1,int accumulatedExtinctGemIndex = -1)
	{
		m_bundleLoader.OnLoadFromAssetBundle<CreateRoomDialog>(UIBundleType.CreateRoomDialog,
			(dialog) => { dialog.setData(onVillage, mapID, endActionEvent, CreateShopDialog, onInventory, worldmapDialog, remainExtinctTicket, maxExtinctTicket,accumulatedExtinctGemIndex); });
	}

	public void CreateGameModeDialog(Action<int> goShop = null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<ChallengeDialog>(UIBundleType.ChallengeDialog,
			(dialog) =>
			{
				// A caller-supplied goShop replaces the default CreateShopDialog as the shop
				// handler; only one of the two is attached.
				if (goShop == null)
				{
					dialog.ShowShopDialog += CreateShopDialog;
				}
				else
				{
					dialog.ShowShopDialog += goShop;
				}
			});
	}

	public void CreateInviteMemberDialog(bool bJoinGuild = false)
	{
		m_bundleLoader.OnLoadFromAssetBundle<InviteMemberDialog>(UIBundleType.InviteMemberDialog,
			(dialog) => { dialog.SetData(bJoinGuild); });
	}

	/// <summary>
	/// Uses the same InviteMemberDialog type as CreateInviteMemberDialog, but loads the guild
	/// bundle and calls the SetData overload that takes names; a null array is passed through as
	/// is.
	/// </summary>
	public void CreateInviteGuildMemberDialog(string[] creatureName = null)
	{
		m_bundleLoader.OnLoadFromAssetBundle<InviteMemberDialog>(UIBundleType.InviteGuildMemberDialog,
			(dialog) => { dialog.SetData(creatureName); });
	}

	public void CreateDivisionDownloadDialog(Action onUIReflash)
	{
		m_bundleLoader.OnLoadFromAssetBundle<DivisionDownloadDialog>(UIBundleType.DivisionDownloadDialog,
			(dialog) => { dialog.SetData(onUIReflash); });
	}

	/// <summary>
	/// Progress, progress text and description are passed as getters rather than values, so the
	/// dialog can read their current values each time it calls them.
	/// </summary>
	public void CreateDivisionDownloadNoticeDialog(Action onQueryAbort, Func<float> onGetProgressBar, Func<string> onGetProgressBarDesc, Func<string> onGetDesc)
	{
		m_bundleLoader.OnLoadFromAssetBundle<DivisionDownloadNoticeDialog>(UIBundleType.DivisionDownloadNoticeDialog,
			(dialog) => { dialog.SetData(onQueryAbort, onGetProgressBar, onGetProgressBarDesc, onGetDesc); });
	}
}
