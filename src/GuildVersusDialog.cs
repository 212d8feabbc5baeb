/*
 * Drives the guild battle screen: ranking lists, guild score labels, the join button with its
 * countdown, the join-count reward bar and the weekly reward claim. Awake builds the tabs, top bar
 * and label references once, and OnEnable wires the list renderers and engine callbacks.
 * OpenDialog resets state and requests ranking data; only when that reply succeeds does
 * m_isDataLoad turn true and InitVersusDialog fill every panel and start the weekly countdown. Two
 * per-second coroutines, created in OnEnable and stopped in OnDisable, keep the join button and
 * the weekly reward text current. Button clicks arrive through OnButtonClick, and list rows call
 * back into OnGuildInfo and OnShowInfo.
 */
using Assets.Script;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DayOfWeek = System.DayOfWeek;



public class GuildVersusDialog : DialogComponent
{
	/// <summary>
	/// The tab index is cast straight to this enum in OnTabSelected and InitializeTab, so the
	/// numeric values must stay in step with the tab order.
	/// </summary>
	public enum GUILD_VERSUS_RANKING_TYPE
	{
		RANKING_TOP = 0,
		RANKING_MEMBER = 1,
		RANKING_GUILD = 2,
		COUNT = 3,
	}

	#region SerializeFields


    [Header("-길드대전")]
	[SerializeField]
	TabContainer m_tabContainer;

	[SerializeField]
	UIScrollView m_scrollView;

	[SerializeField]
	UIScrollView m_scrollViewGuildMember = null;


	[SerializeField]
	UIWrapContentEx m_wrapContent;

	[SerializeField]
	UIWrapContentEx m_wrapContentGuildMember;

	[SerializeField]
	UIParticleSystem m_confirmButtonShowEffect = null;

	[SerializeField]
	GameObject m_anchorMember;

	[SerializeField]
	GameObject m_anchorGrid = null;

	[SerializeField]
	GameObject m_confirmButtonEffect = null;

	[SerializeField]
	UIButton m_confirmButton = null;

	[SerializeField]
	UIButton m_disableButton = null;

	public UIButton QuestionButton = null;

	[SerializeField]
	UILabel m_confirmCostLabel = null;

	[SerializeField]
	UILabel m_timeCountLabel = null;

	[SerializeField]
	UILabel m_confirmButtonEffectLabel = null;

	[SerializeField]
	LevelBackground m_levelBackground;



	[Header("-길드대전 참여보상")]
	[SerializeField]
	UIProgressBar m_clearCountProgressBar = null;

	[SerializeField]
	GameObject m_clearRewarEffect = null;

	[SerializeField]
	UIButton m_clearRewardButton = null;

	[SerializeField]
	UISprite m_clearRewardButtonSprite = null;

	[SerializeField]
	UILabel m_clearRewardCountLabel = null;

	[SerializeField]
	UILabel m_clearRewardTitleLabel = null;


	[Header("-길드대전 기록")]
	[SerializeField]
	UILabel m_guildAllRecordValueLabel = null;

	[SerializeField]
	UILabel m_guildMyRecordValueLabel = null;

	[SerializeField]
	UILabel m_guildRankingValueLabel = null;



	[Header("-주간 보상")]
	[SerializeField]
	GameObject m_contributivenessRewardEffect = null;

	[SerializeField]
	UIButton m_contributivenessViewButton = null;

	[SerializeField]
	UIButton m_contributivenessRewardButton = null;

	[SerializeField]
	UILabel m_weeklyRewardDescLabel = null;



    [Header("-기본")]
	[SerializeField]
	TopGoodsBar m_topGoodsBarPrefab;

	#endregion SerializeFields
	

    //---------------------------------------------------------------
    #region Fields

	const int MAX_MEMBER = 5;

	/// <summary>
	/// Starts with an invalid ID so OnClearReward refuses to send until
	/// InvalidateRepeatClearRewards replaces the whole key with one built from a synced mission.
	/// </summary>
	ServerLibrary.Packets.MissionInfoKey m_clearRewardMissionInfoKey = new ServerLibrary.Packets.MissionInfoKey
	{
		MissionType = ServerLibrary.Packets.MissionType.MISSION_TYPE_TIME_LIMIT,
		ID = MissionTableID.Invalid
	};

	/// <summary>
	/// Holds the rewards from one weekly claim; ShowReward drains it one notice at a time.
	/// </summary>
	Queue<RewardInfo> m_rewardElements = new Queue<RewardInfo>();

	/// <summary>
	/// Both enumerators are built in OnEnable and set to null in OnDisable, so each enable starts
	/// them from a fresh state.
	/// </summary>
	IEnumerator m_invalidateConfirmsRepeatedly = null;
	IEnumerator m_invalidateWeekRewardsRepeatedly = null;



	GUILD_VERSUS_RANKING_TYPE m_currentRankingType = GUILD_VERSUS_RANKING_TYPE.RANKING_TOP;

	CombatTicketType m_ticketType = CombatTicketType.None;

	UIParticleSystem m_particleEffect = null;

	ServerLibrary.Packets.MapID m_selectedMapID = ServerLibrary.Packets.MapID.Invalid;

	TopGoodsBar m_topGoodsBar;

	UILabel m_anchorMemberMyLabel;

	UILabel m_anchorMemberRanking;

	UILabel m_anchorMemberLevel;

	UILabel m_anchorMemberName;

	UILabel m_anchorMemberContribute;

	UILabel m_anchorMemberContributeScore;

	/// <summary>
	/// Stays at its default until the first weekly-countdown pass, which is earlier than any game
	/// time and so forces the first calculation.
	/// </summary>
	DateTime m_rewardTime;

	/// <summary>
	/// Stays false until a ranking reply succeeds; SetScroll draws nothing while it is false.
	/// </summary>
	bool m_isDataLoad;

	string m_lockStartTime = string.Empty;

	string m_nextStartTime = string.Empty;

	int m_guildAllRecordValue;

	int m_guildMyRecordValue;

	int m_guildRankingValue;

	public Action m_InvalidateGuildTabbuttons = null;

	public Action<int> m_showShopDialog = null;

    public Action m_dialogDisposeEvent = null;
    

	#endregion Fields



	#region Unity

    /// <summary>
    /// Runs once before any enable; the tab, top bar and anchor labels set up here are reused
    /// across later openings.
    /// </summary>
    protected override void Awake()
    {
        m_isDataLoad = false;

        InitializeTab();
		InitializeTopGoodsbar();
        InitializeVersusDialog();
		InitializeAnchorMember();
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable in matching pairs; the two Engine delegates
    /// are assigned rather than added, so they replace whatever handler was there before.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();

        InitializeCoroutine();

		m_wrapContentGuildMember.onInitializeItem += OnGuildMemberVersusRenderer;
		m_wrapContent.onInitializeItem += OnGuildVersusRenderer;
		
		// Keeps the join-count reward bar current whenever the mission data changes while the
		// dialog is shown.
		Engine.Instance.MissionManager.OnMissionsUpdated += InvalidateRepeatClearRewards;
		// After a level loads, the confirm button plays its ticket effect with the current cost
		// text.
		Engine.Instance.OnLoadLevelSuccessd = StartConfirmButtonTicketAni;
		Engine.Instance.UIContainer.UpdateUIGuildTicketCount = InitializeTopGoodsbar;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

		// Clearing the assigned engine delegates keeps the engine from calling into this dialog
		// while it is inactive.
		Engine.Instance.OnLoadLevelSuccessd = null;
		Engine.Instance.MissionManager.OnMissionsUpdated -= InvalidateRepeatClearRewards;
		m_wrapContent.onInitializeItem -= OnGuildVersusRenderer;
		m_wrapContentGuildMember.onInitializeItem -= OnGuildMemberVersusRenderer;

        // Stops every coroutine on this dialog, including any packet round trip it started, and
        // drops the enumerators so OnEnable must rebuild them.
        StopGuildVersusDialogCoroutine();
		
		Engine.Instance.UIContainer.UpdateUIGuildTicketCount = null;
    }

	#endregion Unity
    //---------------------------------------------------------------

    #region Initialize

	private void InitializeTab()
	{
		// The two labels become tab indices 0 and 1, which cast to RANKING_TOP and RANKING_MEMBER.
		var tabButtonTextList = new List<string>();

		tabButtonTextList.Add(UIStringDatas.GetStringData(UIStringDatas.StringData.TopGuildRankLabel));
		tabButtonTextList.Add(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildMemberRank));

		m_tabContainer.SetTabbuttonText(tabButtonTextList.ToArray());
		m_tabContainer.OnTabSelected += OnTabSelected;
		// Selecting index 0 here and passing it to SetTabType makes the top-guild list the default
		// view the first time data loads.
		m_tabContainer.selectedTabbuttonIndex = 0;
		SetTabType((GUILD_VERSUS_RANKING_TYPE)m_tabContainer.selectedTabbuttonIndex);
	}

	void InitializeTopGoodsbar()
	{
		// The bar is built only once; later calls, including those through
		// UpdateUIGuildTicketCount, return without change once it exists.
		if (m_topGoodsBar == null)
		{
			GuildInfo myGuildInfo = Engine.Instance.GuildManager.myGuildInfo;
			// A player with no guild gets the plain guild battle bar, and a guild member gets the
			// variant that can receive gold.
			var type = myGuildInfo.GuildID == GuildID.Invalid ? TopGoodsBarType.GuildBattle : TopGoodsBarType.GuildBattle_ReceiveGold;
			m_topGoodsBar = Instantiate<TopGoodsBar>(m_topGoodsBarPrefab);
			m_topGoodsBar.transform.parent = transform;
			m_topGoodsBar.transform.localScale = Vector3.one;
			m_topGoodsBar.SetData(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildDialogTitle), OnExitButtonClick, OnCleateShopDialog, null, type);

			int max = FormulaTable.Get(FormulaDataTitle.Max_GuildBattle_Ticket_Count).Value;

			// Shows a full count until SetMyGuildRecord replaces it with the ticket count from the
			// ranking reply.
			m_topGoodsBar.ShowDailyMissionCount(max, max);
		}
	}

	void InitializeVersusDialog()
	{
		// Hides the lists and clears the score labels, so nothing stale shows before the ranking
		// reply arrives.
		m_anchorMember.SetActive(false);
		m_scrollView.gameObject.SetActive(false);
		m_scrollViewGuildMember.gameObject.SetActive(false);

		m_guildAllRecordValueLabel.text = string.Empty;
		m_guildMyRecordValueLabel.text = string.Empty;
		m_guildRankingValueLabel.text = string.Empty;

		InitClearRewardInfo();

		m_contributivenessViewButton.gameObject.SetActive(true);
		m_contributivenessRewardEffect.gameObject.SetActive(false);
		m_contributivenessRewardButton.gameObject.SetActive(true);
		// The weekly reward button stays visible but disabled until SetWeeklyContributivenessInfo
		// reads IsReward from the reply.
		m_contributivenessRewardButton.isEnabled = false;

		m_confirmButtonEffect.SetActive(false);
		m_confirmButton.gameObject.SetActive(true);
		m_disableButton.gameObject.SetActive(false);
	}

    void InitializeCoroutine()
    {
        m_invalidateConfirmsRepeatedly = InvalidateConfirmsRepeatedly();
        m_invalidateWeekRewardsRepeatedly = InvalidateWeekRewardsRepeatedly();
    }

	void InitializeAnchorMember()
	{
		// Passing true includes inactive children, which is needed because m_anchorMember is still
		// hidden at this point.
		var labals = m_anchorMember.GetComponentsInChildren<UILabel>(true);

		// Labels are matched by GameObject name; the cleanup below uses all six fields, so each
		// name must exist under the anchor.
		foreach(var label in labals)
		{
			switch(label.name)
			{
			case "my_Label": m_anchorMemberMyLabel = label; break;
			case "Ranking_Label": m_anchorMemberRanking = label; break;
			case "LevelLabel": m_anchorMemberLevel = label; break;
			case "NameLabel": m_anchorMemberName = label; break;
			case "ContributeLabel": m_anchorMemberContribute = label; break;
			case "ContributeScoreLabel": m_anchorMemberContributeScore = label; break;
			}
		}

		m_anchorMemberMyLabel.text = string.Empty;
		m_anchorMemberRanking.text = string.Empty;
		m_anchorMemberLevel.text = string.Empty;
		m_anchorMemberName.text = string.Empty;
		m_anchorMemberContribute.text = string.Empty;
		m_anchorMemberContributeScore.text = string.Empty;
	}

	void InitStaticLabel()
	{
		// Each lookup follows a fixed child path under its button, so renaming those children in
		// the prefab breaks this text setup.
		m_clearRewardButton.transform.FindChild("Background").FindChild("Label").GetComponent<UILabel>().text = UIStringDatas.GetStringData(UIStringDatas.StringData.ReceiveReward);
		m_contributivenessViewButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueRewardShow);
		m_contributivenessRewardButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringDatas.GetStringData(UIStringDatas.StringData.LeagueRequestReward);
		m_confirmButton.transform.FindChild("Label").GetComponent<UILabel>().text = UIStringDatas.GetStringData(UIStringDatas.StringData.Join);
		m_disableButton.transform.FindChild("Label_TextTime").GetComponent<UILabel>().text = UIStringDatas.GetStringData(UIStringDatas.StringData.EliteRaidStartTimeNotice1);
	}

	/// <summary>
	/// Called on every OpenDialog, so a reopened dialog waits for a new ranking reply before
	/// drawing lists again.
	/// </summary>
	void InitVersusData()
	{
		m_selectedMapID = ServerLibrary.Packets.MapID.Invalid;
		m_ticketType = CombatTicketType.None;
		m_isDataLoad = false;
		m_lockStartTime = string.Empty;
		m_nextStartTime = string.Empty;
	}

	void InitClearRewardInfo()
	{
		// Resetting the key makes OnClearReward refuse a claim until a mission is found again.
		m_clearRewardMissionInfoKey.ID = MissionTableID.Invalid;

		m_clearRewardButton.isEnabled = false;
		// The glow mirrors the button, so both turn off together here.
		m_clearRewarEffect.SetActive(m_clearRewardButton.isEnabled);
		m_clearCountProgressBar.value = 0f;
	}

    #endregion Initialize
    //---------------------------------------------------------------

    #region Network Update

	void InitVersusDialog(GUILD_VERSUS_RANKING_TYPE setType)
	{
		// Order matters only at the end: SetScroll needs m_isDataLoad, which the caller has
		// already set, and the backup guild popup opens last, on top of the filled dialog.
		SetMyGuildRecord();
		InvalidateRepeatClearRewards();
		SetWeeklyContributivenessInfo();
		// Shows the join button first; the confirm coroutine then switches it to the disabled
		// state within a second if the battle window is closed.
		SetConfirmButton(true);
		SetConfirmButtonTime();
		SetScroll(setType);

        // Each successful ranking reply starts the weekly countdown again with the same enumerator
        // built in OnEnable.
        StartCoroutine(m_invalidateWeekRewardsRepeatedly);
		CheckBackupGuildID();
	}

    void SetMyGuildRecord()
    {
		ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket rankingInfoPacket = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData;

		string pointFormat = UIStringDatas.GetStringData(UIStringDatas.StringData.LeaguePointFormat);

		ServerLibrary.Packets.Guild.GuildMemberInfo myGuildInfo;
		Engine.Instance.GuildManager.FindMyGuildMemberInfo(out myGuildInfo);

		long myRank = myGuildInfo.GuildBattleScore;
		// Scores and rankings of zero or below both display as 0.
		long guildRank = rankingInfoPacket.RankScore > 0 ? (long)rankingInfoPacket.RankScore : (long)0;
		int myGuildRanking = rankingInfoPacket.Ranking > 0 ? (int)rankingInfoPacket.Ranking : (int)0;

		int currentTicketCount = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.TicketCount;
		int maxTicketCount = FormulaTable.Get(FormulaDataTitle.Max_GuildBattle_Ticket_Count).Value;
		// Replaces the full count shown at creation with the real remaining tickets, for example 2
		// of 5.
		m_topGoodsBar.ShowDailyMissionCount(currentTicketCount, maxTicketCount);

		m_guildAllRecordValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LeaguePointFormat, guildRank);
		m_guildMyRecordValueLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.LeaguePointFormat, myRank);
		// A ranking of 0 shows the no-ranking text; otherwise it is the number plus the ranking
		// suffix, such as 7 followed by that suffix.
		m_guildRankingValueLabel.text = (myGuildRanking == 0) ? UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterDetailNoRanking) : myGuildRanking.ToString() + UIStringDatas.GetStringData(UIStringDatas.StringData.Ranking);
	}

	void SetWeeklyContributivenessInfo()
	{
		// The claim button and its glow follow IsReward from the last ranking reply; the view
		// button is always available.
		var isReward = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.IsReward;

		m_contributivenessViewButton.gameObject.SetActive(true);
		m_contributivenessRewardButton.gameObject.SetActive(true);
		m_contributivenessRewardButton.isEnabled = isReward;
		m_contributivenessRewardEffect.SetActive(isReward);
	}

	void StartConfirmButtonTicketAni()
	{
		// Copies the cost text, so the effect shows the same "x 1" as the button.
		m_confirmButtonEffect.SetActive(true);
		m_confirmButtonEffectLabel.text = m_confirmCostLabel.text;
	}

    void SetConfirmButtonTime()
    {
        // The countdown coroutine itself switches between the join and disabled buttons every
        // second.
        StartCoroutine(m_invalidateConfirmsRepeatedly);
    }

	void SetConfirmButton(bool isActive)
	{
		if (isActive)
		{
			m_confirmButton.gameObject.SetActive(true);
			m_disableButton.gameObject.SetActive(false);
			
			// The particle effect is made once and kept as a child of the confirm button, so later
			// calls only toggle the buttons.
			if (m_particleEffect == null)
			{
				m_particleEffect = Instantiate(m_confirmButtonShowEffect) as UIParticleSystem;
				m_particleEffect.transform.parent = m_confirmButton.transform;
				m_particleEffect.transform.localPosition = Vector3.zero;
				m_particleEffect.transform.localScale = Vector3.one;
				// Drawing 100 depth units above the button's first child sprite keeps the effect
				// on top of the button art.
				m_particleEffect.depth = m_confirmButton.GetComponentInChildren<UISprite>().depth + 100;
				m_particleEffect.UseParticleEnable = true;
			}
			
			// The cost shown is fixed at one ticket per entry.
			SetConfirmCost(1);
		}
		else
		{
			m_confirmButton.gameObject.SetActive(false);
			m_disableButton.gameObject.SetActive(true);
		}
	}

	void SetConfirmCost(int cost)
	{
		// The format adds group separators and keeps at least one digit: 1 gives "x 1", 12345
		// gives "x 12,345".
		m_confirmCostLabel.text = "x " + cost.ToString("##,##0");
	}

	void SetMyGuildRankingInfo(int rank)
	{
		ServerLibrary.Packets.Guild.GuildMemberInfo myGuildMemberInfo;
		// If the player's member record is not found, the anchor labels keep their previous text.
		if (Engine.Instance.GuildManager.FindMyGuildMemberInfo(out myGuildMemberInfo))
		{
			m_anchorMemberMyLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.MyRanking);
			m_anchorMemberRanking.text = rank.ToString();
			// The level label shows the user name followed by the Knightage string, and the name
			// label shows the creature name.
			m_anchorMemberLevel.text = myGuildMemberInfo.UserName + " " + UIStringDatas.GetStringData(UIStringDatas.StringData.Knightage);
			m_anchorMemberName.text = myGuildMemberInfo.CreatureName;
			m_anchorMemberContribute.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleScore);
			m_anchorMemberContributeScore.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildScoreTxt), myGuildMemberInfo.GuildBattleScore);

			// The level is passed to the background, not printed in the labels.
			m_levelBackground.SetData(myGuildMemberInfo.Level);
		}
	}

	void SetScroll(GUILD_VERSUS_RANKING_TYPE useRankingType)
	{
		// Tab switches before the ranking reply arrive here and are ignored; the stored tab type
		// is drawn later by InitVersusDialog.
		if(m_isDataLoad == false)
		{
			return;
		}

		switch (useRankingType)
		{
		// The guild and top views share one scroll list and show the same guild ranking data.
		case GUILD_VERSUS_RANKING_TYPE.RANKING_GUILD:
			m_anchorMember.SetActive(false);
			m_scrollView.gameObject.SetActive(true);
			m_scrollViewGuildMember.gameObject.SetActive(false);
			m_wrapContent.SetDatas(GetList(useRankingType), false);
			break;

		case GUILD_VERSUS_RANKING_TYPE.RANKING_TOP:
			m_anchorMember.SetActive(false);
			m_scrollView.gameObject.SetActive(true);
			m_scrollViewGuildMember.gameObject.SetActive(false);
			m_wrapContent.SetDatas(GetList(useRankingType), false);
			break;

		case GUILD_VERSUS_RANKING_TYPE.RANKING_MEMBER:
			m_anchorMember.SetActive(true);
			m_scrollView.gameObject.SetActive(false);
			m_scrollViewGuildMember.gameObject.SetActive(true);

			// Only members with a positive battle score are listed, highest first, capped at
			// MAX_MEMBER entries.
			List<ServerLibrary.Packets.Guild.GuildMemberInfo> infoList = Engine.Instance.GuildManager.myGuildMemberInfos
				.Where(item => item.GuildBattleScore > 0).OrderByDescending(item => item.GuildBattleScore).Take(MAX_MEMBER).ToList();

			int currentRanking = 0;

			// The rank is the 1-based position of the player in the list. For scores [900, 700,
			// 300] with the player at 700 it gives 2; if the player is not listed it ends at the
			// list count, 3; for an empty list it stays 0.
			for (int i = 0; i < infoList.Count; i++)
			{
				if (infoList[i].UserID == Engine.Instance.PlayerInfo.UserID)
				{
					currentRanking = i + 1;
					break;
				}

				currentRanking = i + 1;
			}

			SetMyGuildRankingInfo(currentRanking);

			m_wrapContentGuildMember.SetDatas(infoList, false);
			break;
		}
	}

	/// <summary>
	/// Builds a new list from the reply's ranking array each time, so the array itself is never
	/// handed to the wrap content.
	/// </summary>
	List<ServerLibrary.Packets.Guild.GuildRankingInfo> GetList(GUILD_VERSUS_RANKING_TYPE useRankingType)
	{
		List<ServerLibrary.Packets.Guild.GuildRankingInfo> returnInfoList = new List<ServerLibrary.Packets.Guild.GuildRankingInfo>();
		ServerLibrary.Packets.Guild.GuildRankingInfo[] infoList = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.GuildRankingInfos;

		for (int i = 0; i < infoList.Length; i++)
		{
			returnInfoList.Add(infoList[i]);
		}

		return returnInfoList;
	}

	void StartVersusStage()
	{
		var action = Engine.Instance.ContentsLogicManager.Get<SelectDungeonAction>();
		ServerLibrary.Packets.MapID currentMapID = new ServerLibrary.Packets.MapID(1000041);
		// The room is started on the map ID given here, with the ticket type chosen in OnConfirm.
		action.CreateGuildRoomStartEvent(currentMapID, m_ticketType);
	}

	void ShowReward()
	{
		// An empty queue ends the chain of notices.
		if (m_rewardElements.Count == 0)
		{
			return;
		}

		var info = m_rewardElements.Dequeue();

		var uiContainer = Engine.Instance.UIContainer;

		var notice = uiContainer.CreateRewardNotice(info);

		// When one notice is destroyed the next is dequeued, so rewards appear one after another
		// in the order they were queued.
		notice.DestroyComplete += ShowReward;
	}

	void CheckBackupGuildID()
	{
		// A stored guild ID opens that guild's info popup once and is then cleared, so the popup
		// does not reopen on the next refresh.
		if (Engine.Instance.GuildManager.backupGuildBattleGuildID != ServerLibrary.Packets.GuildID.Invalid)
		{
			OnGuildInfo(Engine.Instance.GuildManager.backupGuildBattleGuildID);
			Engine.Instance.GuildManager.backupGuildBattleGuildID = ServerLibrary.Packets.GuildID.Invalid;
		}
	}

	void OpenQuestionInfoDialog()
	{
		Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Guild, SubHelpType.Help_Guild_5);
	}
	
	void SendRankingInfoRequestPacket()
	{
		Engine.Instance.GuildManager.SendGuildRankingInfoRequestPacket(ReceiveRankingInfoConfirmPacket);
	}

	void ReceiveRankingInfoConfirmPacket(bool succeeded, ServerLibrary.Packets.GuildBattle.GuildRankingInfoRequestPacket sent, ServerLibrary.Packets.GuildBattle.GuildRankingInfoConfirmPacket received)
	{
		// A failed reply leaves m_isDataLoad false, so lists stay hidden and the countdown is not
		// started.
		if(succeeded == false)
		{
			return;
		}

		m_isDataLoad = true;
		InitVersusDialog(m_currentRankingType);
	}

	void SendUserCreatureInfoRequestPacket(ServerLibrary.Packets.UserID id, ServerLibrary.Packets.ClassID classid, bool isShowInfo)
	{
		var packet = new ServerLibrary.Packets.UserCreatureInfoRequestPacket(id);
		packet.ClassID = classid;
		var boomerang = new PacketBoomerangForGameServer
			<ServerLibrary.Packets.UserCreatureInfoRequestPacket, ServerLibrary.Packets.UserCreatureInfoConfirmPacket>(packet);

		// Run as a coroutine on this dialog, so disabling the dialog also ends the request.
		StartCoroutine(boomerang.Go(this, ReceiveUserCreatureInfoConfirmPacket));
	}

	void ReceiveUserCreatureInfoConfirmPacket(ServerLibrary.Packets.UserCreatureInfoConfirmPacket packet)
	{
		if (packet.Success == false)
		{
			return;
		}

		// The character dialog opens only for a successful reply.
		Engine.Instance.UIContainer.CreateCharacterInfoDialog(packet.CreatureInfo, packet.CreatureRankingInfo, packet.CreatureInfo.GuildName);
	}

	#endregion Network Update
	//---------------------------------------------------------------

	#region OnEvent

	void InvalidateRepeatClearRewards()
	{
		// Resets first so that, when no matching mission is synced, the bar stays empty and the
		// claim button disabled.
		InitClearRewardInfo();

		ServerLibrary.Packets.MissionStoryModeInfo missionInfo = Engine.Instance.MissionManager.GetSyncedMissionStoryMode(
			"Stage_Join_History",
			ServerLibrary.Packets.MissionStoryModeInfo.MissionStoryModeConditionSpecial.GuildBattle);

		if (missionInfo != null)
		{
			m_clearRewardMissionInfoKey = missionInfo.GenerateMissionInfoKey();
			// Negative counts show as 0. With NowCount 3 and Repeat_Count 5 the bar reads 0.6 and
			// the label 3 of 5.
			int nowRepeatCount = Mathf.Clamp(missionInfo.NowCount, 0, int.MaxValue);
			m_clearCountProgressBar.value = (float)nowRepeatCount / (float)missionInfo.Repeat_Count;
			m_clearRewardTitleLabel.gameObject.SetActive(true);
			m_clearRewardTitleLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleJoinCount), missionInfo.Repeat_Count);
			m_clearRewardCountLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.StageClearRewardProgressbarFormat), nowRepeatCount, missionInfo.Repeat_Count);
			m_clearRewardButtonSprite.spriteName = UIUnitConverter.GetSpriteNameByMissionRewardInfo(missionInfo.Reward_Type, missionInfo.Reward);
			// The claim button and its glow turn on once the count reaches the repeat count, for
			// example 5 of 5.
			m_clearRewardButton.isEnabled = missionInfo.NowCount >= missionInfo.Repeat_Count;
			m_clearRewarEffect.SetActive(m_clearRewardButton.isEnabled);

		}
	}

	void OnTabSelected(int i)
	{
		// Stores the tab before drawing, so a tab picked before data loads is still the one drawn
		// once the reply arrives.
		var at = (GUILD_VERSUS_RANKING_TYPE)i;
		SetTabType(at);
		SetScroll(at);
	}

	void OnClearReward()
	{
		// Stops the claim while the key still holds the invalid ID.
		if (m_clearRewardMissionInfoKey.ID == MissionTableID.Invalid)
		{
			Debug.LogWarning("Invalid m_repeatClearRewardMissionInfoKey.ID");
			return;
		}

		var action = Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>();
		
		action.OnRequestToServer(m_clearRewardMissionInfoKey.MissionType, m_clearRewardMissionInfoKey.ID.RawValue);
	}

	void OnWeekRewardConfirmPacket(ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardConfirmPacket packet)
	{
		if (packet.IsSuccess)
		{
			// Clears leftover notices so only this claim's rewards are shown.
			m_rewardElements.Clear();

			// Each gain is the new total from the reply minus the amount held before it, so it
			// must be computed before the inventory is overwritten below. Gold of 1500 in the
			// reply against 1000 held queues a 500 gold notice.
			ServerLibrary.Packets.Gem deltaGem = packet.Gem - Engine.Instance.InventoryManager.CurrentGem;
			ServerLibrary.Packets.Gold deltaGold = packet.Gold - Engine.Instance.InventoryManager.CurrentGold;
			int deltaHonorPoint = packet.HonorPoint - Engine.Instance.InventoryManager.CurrentHonor;

			Engine.Instance.InventoryManager.CurrentGem = packet.Gem;
			Engine.Instance.InventoryManager.CurrentGold = packet.Gold;
			Engine.Instance.InventoryManager.CurrentHonor = packet.HonorPoint;

			// Only positive gains are queued; a currency that did not rise shows no notice.
			if (deltaGem.RawValue > 0) 
			{
				RewardInfo info = new RewardInfo(RewardType.Gem, deltaGem.m_value);
				m_rewardElements.Enqueue(info);
			}

			if (deltaGold.RawValue > 0) 
			{
				RewardInfo info = new RewardInfo(RewardType.Gold, deltaGold.m_value);
				m_rewardElements.Enqueue(info);
			}

			if (deltaHonorPoint > 0) 
			{
				RewardInfo info = new RewardInfo(RewardType.Honor, deltaHonorPoint);
				m_rewardElements.Enqueue(info);
			}

			// Mail rewards show as one notice counting the mail entries, after the mailbox is
			// refreshed with them.
			if(packet.MailBoxInfos.Length > 0)
			{
				RewardInfo info = new RewardInfo(RewardType.RewardMailBox, packet.MailBoxInfos.Length);
				Engine.Instance.MailBoxManager.Refresh(packet.MailBoxInfos);

				m_rewardElements.Enqueue(info);
			}

			// Disables the claim locally after a success, without waiting for a new ranking reply.
			m_contributivenessRewardButton.isEnabled = false;
			m_contributivenessRewardEffect.SetActive(false);
			ShowReward();
		}
		else
		{
			Util.DevLog("WeekRewardRecieve Failed");
		}
	}

    IEnumerator InvalidateWeekRewardsRepeatedly()
    {
        while (true)
        {
            var nowDate = Util.GetGameTimeSince();
            
            // Once the stored reward time has passed, the next one is recomputed from today using
            // Monday and 0.
            if (m_rewardTime < nowDate)
            {
                m_rewardTime = Util.GetNextWeekDay(DateTime.Today, DayOfWeek.Monday, 0); // 0시 00분 00초 기준. 월요일.
            }

			m_weeklyRewardDescLabel.gameObject.SetActive(true);
			// The label shows the time left until m_rewardTime, counted from the game time and
			// refreshed once a second.
			m_weeklyRewardDescLabel.text = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.WeeklyRewardDesc), Util.MakeReadableDateTime(m_rewardTime - nowDate));
                
            yield return new WaitForSeconds(1);
        }
    }

	void OnContributivenessView()
	{
		// Opens the list of guild battle rewards.
		Engine.Instance.UIContainer.CreateRewardsListDialog(CombatType.GuildBattle);
	}

	void OnContributivenessReward()
	{
		var packet = new ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardRequestPacket();
		var boomerang = new PacketBoomerangForGameServer<ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardRequestPacket,
												ServerLibrary.Packets.GuildBattle.GuildBattleWeeklyRewardConfirmPacket>(
			packet,
			UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed),
			UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));

        // The three strings are the messages for a connection failure, no response and a failed
        // request.
        StartCoroutine(boomerang.Go(Engine.Instance.UIContainer, OnWeekRewardConfirmPacket));
	}

	void OnConfirm()
	{
		int currentStageIndex = 0;
		MapTable.MapInfo[] currMapInfos = MapTable.GetCombatTypeToInfos(CombatType.GuildBattle);

		// Entry requires that the map listed as previous for the first guild battle map has been
		// cleared; otherwise a notice is shown and nothing else happens.
		if(Util.Find(Engine.Instance.MapClearInfos, (x) => x.MapID == new ServerLibrary.Packets.MapID(currMapInfos[0].PreviousMap)) == null)
		{
			Engine.Instance.UIContainer.CreateDialog(0,
			UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleLevelCheck), default(Action), default(Action), 0, true);

			return;
		}

		m_selectedMapID = currMapInfos[currentStageIndex].ID;

		// A guild with fewer than four members gets a notice instead of entering.
		if(Engine.Instance.GuildManager.myGuildMemberInfos.Count < 4)
		{
			Engine.Instance.UIContainer.CreateDialog(0,
			UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			UIStringDatas.GetStringData(UIStringDatas.StringData.NotChargeGuildMember), default(Action), default(Action), 0, true);

			return;
		}

		MapTable.MapInfo mapInfo = MapTable.Get(m_selectedMapID);

		int chargedTicketCount = Engine.Instance.ChallengeModeDataManager.GuildRankingInfoData.TicketCount;

		// With a ticket left the screen is blocked and StartVersusStage runs as the callback; with
		// none, a notice opens the shop when it is confirmed.
		if (chargedTicketCount > 0)
		{
			m_ticketType = CombatTicketType.None;
			Engine.Instance.UIContainer.BlockScreen(false, 0.8f, null, StartVersusStage);
		}
		else
		{
			Engine.Instance.UIContainer.CreateNoticeDialog(0,
			UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
			UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
			UIStringDatas.GetStringData(UIStringDatas.StringData.NotEnoughTicket), () =>
			{
				Engine.Instance.UIContainer.CreateShopDialog(ShopType.Normal);
			});
		}
	}

	void OnReceivedOtherPlayerCampFire (bool isSuccess)
	{
		// On success, the guild battle dialog is reserved to open again in the village.
		if (isSuccess) 
		{
			Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo (DialogOpener.DialogOpenerType.GuildVersusDialog);
		}
	}

	#endregion OnEvent



    //---------------------------------------------------------------
    #region Private

    void StopGuildVersusDialogCoroutine()
    {
        // Stops every coroutine on this dialog, not only the two countdowns.
        StopAllCoroutines();

        m_invalidateConfirmsRepeatedly = null;
        m_invalidateWeekRewardsRepeatedly = null;
    }

    IEnumerator InvalidateConfirmsRepeatedly()
    {
        while (true)
        {
			DateTime nowTime = DateTime.Now;
            // The battle window check comes from the guild manager on every pass.
            bool isTime = Engine.Instance.GuildManager.OnGuildBattleTimeCheck();
            
            if (isTime == false)
            {
				// The buttons are swapped only when the state changes, so the per-second pass does
				// not redo the work.
				if(m_disableButton.gameObject.activeSelf == false)
				{
					SetConfirmButton(false);
				}
				
				// The next start time is fetched once per opening, stored as a string and parsed
				// back on every pass; InitVersusData clears it on each OpenDialog.
				if(m_nextStartTime == string.Empty)
				{
					DateTime guildBattleNextTime = Engine.Instance.GuildManager.GetGuildBattleNextStartTime();
					m_nextStartTime = guildBattleNextTime.ToString();
				}
				
				DateTime nextTime = DateTime.Parse(m_nextStartTime);
				TimeSpan timeBetWeen = nextTime - nowTime;
				// Adding one minute makes the display round up. With 1h 29m 30s left it becomes 1h
				// 30m 30s, shown as 1 and 30. TimeSpan.Hours holds only the hours below a full
				// day.
				timeBetWeen = timeBetWeen + new TimeSpan(0, 0, 60);
				
				m_timeCountLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleTime, timeBetWeen.Hours, timeBetWeen.Minutes);
			}
			else
			{
				if(m_confirmButton.gameObject.activeSelf == false)
				{
					SetConfirmButton(true);
				}
			}

			yield return new WaitForSeconds(1);
		}
	}

    #endregion Private
    //---------------------------------------------------------------

    #region Public
    
    public void OpenDialog()
    {
		// The labels are set first, the state is reset, and the dialog is drawn only when the
		// ranking reply arrives in ReceiveRankingInfoConfirmPacket.
		InitStaticLabel();
        InitVersusData();
        SendRankingInfoRequestPacket();
    }

    public void RefreshGuildVersusDialog()
    {

    }

    /// <summary>
    /// Only records the type; SetScroll draws it.
    /// </summary>
    public void SetTabType(GUILD_VERSUS_RANKING_TYPE setType)
	{
		m_currentRankingType = setType;
    }

	#endregion Public



	#region Renderer

	/// <summary>
	/// realIndex is 0-based, so adding one gives the displayed rank, and a row click opens that
	/// guild's info.
	/// </summary>
	public void OnGuildVersusRenderer(GameObject go, int wrapIndex, int realIndex, object data)
	{
		var scrollRanking = go.GetComponent<GuildRankingRenderer>();

		ServerLibrary.Packets.Guild.GuildRankingInfo info = (ServerLibrary.Packets.Guild.GuildRankingInfo)data;

		scrollRanking.SetData(info, realIndex + 1, OnGuildInfo);
	}

	public void OnGuildMemberVersusRenderer(GameObject go, int wrapIndex, int realIndex, object data)
	{
		var scrollRanking = go.GetComponent<GuildRankingRenderer>();

		ServerLibrary.Packets.Guild.GuildMemberInfo info = (ServerLibrary.Packets.Guild.GuildMemberInfo)data;

		// Rows are ordered by battle score in SetScroll, but the value shown per row is
		// TotalContributiveness; a row click requests that member's character info.
		scrollRanking.SetData(info, realIndex + 1, info.TotalContributiveness, OnShowInfo);
	}

	#endregion

	#region OnEvents

	/// <summary>
	/// The clicked object is matched against each known button in turn; any other object does
	/// nothing.
	/// </summary>
	public void OnButtonClick(GameObject target)
	{
		if (target == m_clearRewardButton.gameObject)
		{
			OnClearReward();
		}
		else if (target == m_contributivenessViewButton.gameObject)
		{
			OnContributivenessView();
		}
		else if (target == m_contributivenessRewardButton.gameObject)
		{
			OnContributivenessReward();
		}
		else if (target == m_confirmButton.gameObject)
		{
			OnConfirm();
		}
		else if (target == QuestionButton.gameObject)
		{
			OpenQuestionInfoDialog();
		}
		else
		{
			// The control should not reach here.
		}
	}

	/// <summary>
	/// The player's own guild ID is passed along with the guild being viewed.
	/// </summary>
	public void OnGuildInfo(ServerLibrary.Packets.GuildID guildId)
	{
		Engine.Instance.UIContainer.CreateGuildInfoPopupDialog(guildId, Engine.Instance.GuildManager.myGuildInfo.GuildID, 0, false);
	}

	public void OnMoveCamp(ServerLibrary.Packets.UserID userId, ServerLibrary.Packets.ClassID classId)
	{
		// The village logic is tried first, and only that path gets a callback that can reserve
		// reopening this dialog; in a camp scene the request is sent without one.
		VillageLogicScript villageLogic = FindObjectOfType<VillageLogicScript>() as VillageLogicScript;

		if (villageLogic != null) 
		{
			villageLogic.SendOtherPlayerCampFire(userId, OnReceivedOtherPlayerCampFire);
		} 
		else 
		{
			CampFireLogicScript campfireLogic = FindObjectOfType<CampFireLogicScript>() as CampFireLogicScript;

			if(campfireLogic != null)
			{
				campfireLogic.SendOtherPlayerCampFire(userId);
			}
		}
	}

	public void OnShowInfo(ServerLibrary.Packets.UserID id, ServerLibrary.Packets.ClassID classID)
	{
		SendUserCreatureInfoRequestPacket(id, classID, true);
	}

	public void OnExitButtonClick()
	{
        fadeOutEffect(0.0f);
	}
	
	/// <summary>
	/// Passed to the top bar in InitializeTopGoodsbar; the shop index is forwarded only when a
	/// listener is set.
	/// </summary>
	public void OnCleateShopDialog(int index)
	{
		if(m_showShopDialog != null)
		{
			m_showShopDialog(index);
		}
	}

	public void CloseGuildVersusDialog()
	{
		Dispose();
	}

	protected override void Dispose()
	{
		// Listeners are told before the base class disposes the dialog.
		if(m_dialogDisposeEvent != null)
		{
			m_dialogDisposeEvent();
		}

		base.Dispose();
	}

	#endregion 
}
