/*
 * Drives the in-game guild battle panel from entry to result. OnGuildEmblemInfo and
 * OnGuildRankingInfo store both guilds' emblems and rankings, which SetStartData then reads to
 * fill the two GuildInfo panels, build the 3D flags and start a five-second countdown. SetEndData
 * later copies member and guild scores from the end packet into the same panels, re-sorts members
 * by score and shows the win, draw or lose banner. Panel 0 holds the Blue team and panel 1 the
 * other, whichever side the player is on. Button clicks go through onButtonClick to the OnExit
 * event.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ServerLibrary.Packets;
using Assets.Script.Engine;

public class GuildBattleInGameDialog : MonoBehaviour
{
	// Constants
	public const float COUNT_DOWN = 5.0f;

	/// <summary>
	/// Compared with the packet's Result cast to int; 0 counts as a win in both SetEndData and
	/// IsLose.
	/// </summary>
	public const int BATTLE_WIN_CODE = 0;
	/// <summary>
	/// IsLose treats code 4 as a draw, so only codes other than 0 and 4 count as a loss.
	/// </summary>
	public const int BATTLE_DRAW_CODE = 4;
	
	// Inspector field
	[SerializeField]
	private GameObject m_PvpWaitGameObject;
	[SerializeField]
	private GameObject m_PvpResultGameObject;
	[SerializeField]
	private GameObject m_ButtonGameObject;
	[SerializeField]
	private GameObject m_WinGameObject;
	[SerializeField]
	private GameObject m_loseGameObject;
	[SerializeField]
	private GameObject m_drawGameObject;

	[SerializeField]
	private UIButton m_exitButton;
	[SerializeField]
	private UILabel m_exitButtonLabel;
	[SerializeField]
	private UIButton m_RetryButton;

	[SerializeField]
	private CountDownComponent m_countDownComponent;
	[SerializeField]
	private string m_countDownSound = "start_count";
	
	[SerializeField]
	private GameObject m_animationObject;


	[SerializeField]
	private GuildBattleResult m_GuildBattleResult;

	[SerializeField]
	private GameObject m_flagPrefab;
	/// <summary>
	/// Container for the instantiated 3D flags; InitGuildFlagObject parents them here and reads its
	/// Anchor1 and Anchor2 children for their positions.
	/// </summary>
	[SerializeField]
	private GameObject m_flagObject;

	// inner class
	public class BattleMemberInfo
	{
		public NetID NetID;
		public ClassID ClassID;
		public GuildID GuildID;
		public string CreatureName;
		public int Level;
		public long RankScore;
		public int KillCount;
		
		/// <summary>
		/// Snapshots a CreatureInfo for display. RankScore and KillCount start at zero and stay
		/// there until UpdateScoreData calls SetResultScore, so a member with no score entry shows
		/// 0.
		/// </summary>
		public BattleMemberInfo(CreatureInfo creatureInfo)
		{
			NetID = creatureInfo.NetID;
			ClassID = new ClassID(creatureInfo.ClassID);
			GuildID = creatureInfo.GuildID;
			CreatureName = creatureInfo.CreatureName;
			Level = creatureInfo.Level.RawValue;
			RankScore = 0;
			KillCount = 0;
		}

		public void SetResultScore(long rankScore, int killCount)
		{
			RankScore = rankScore;
			KillCount = killCount;
		}
	}

	/// <summary>
	/// One side's widgets, wired in the inspector. MemberInfos is rebuilt by InitGuildInfo and
	/// reused by SetResultData, and its current order decides which renderer slot shows which
	/// member.
	/// </summary>
	[Serializable]
	public class GuildInfo
	{
		public UITextureLoaderFromAssetBundle FlagMark;
		public UITexture FlagBack;
		public UITexture FlagLine;

		public UILabel NameLabel;
		public UILabel OccupationScoreTitleLabel;
		public UILabel OccupationScoreLabel;
		public UILabel TotalScoreTitleLabel;
		public UILabel TotalScoreLabel;
		public UILabel RankingLabel;

		public GuildBattlePlayerRanderer[] BattleMemberList;

		public List<BattleMemberInfo> MemberInfos;
	}

	[SerializeField]
	private GuildInfo[] m_GuildInfos;

	private float m_countDown = 0.0f;
	public event System.Action OnExit;

	[SerializeField]
	private UILabel m_labelExit;
	[SerializeField]
	private UILabel m_labelRetry;

	private int m_countSec = 0;
	/// <summary>
	/// Hidden until SetStartData has filled the panels; it is switched on again at the end of that
	/// method.
	/// </summary>
	private void Awake()
	{
		m_animationObject.SetActive(false);
	}

	/// <summary>
	/// The first flag that InitGuildFlagObject builds goes into m_showWindowFlag1 at Anchor1, and
	/// any later one goes into m_showWindowFlag2 at Anchor2.
	/// </summary>
	private GuildFlagScirpt m_showWindowFlag1 = null;
	private GuildFlagScirpt m_showWindowFlag2 = null;

	// Data
	CreatureInfo[] m_myGuildCreatureInfos;
	CreatureInfo[] m_enemyCreatureInfos;

	private GuildID m_guildId;
	private ServerLibrary.Packets.Guild.TeamType m_myTeamType;

	private ServerLibrary.Packets.Guild.GuildEmblemInfo m_myGuildEmblemInfo;
	private ServerLibrary.Packets.Guild.GuildEmblemInfo m_enemyGuildEmblemInfo;

	private int m_myGuildRanking;
	private int m_enemyGuildRanking;

	/// <summary>
	/// Call this after OnGuildEmblemInfo and OnGuildRankingInfo, because it reads their stored
	/// values. The Blue team's data goes to panel 0 and its emblem is built first, which places it
	/// at Anchor1. For example, a player on the other team sees the enemy in panel 0 and their own
	/// guild, with the own-team gradient, in panel 1.
	/// </summary>
	public void SetStartData(CreatureInfo[] myInfos, CreatureInfo[] enemyInfos, ServerLibrary.Packets.Guild.TeamType myTeamType)
	{
		m_animationObject.SetActive(false);
		m_myTeamType = myTeamType;

		if(m_myTeamType == ServerLibrary.Packets.Guild.TeamType.Blue)
		{
			InitGuildInfo(m_GuildInfos[0], myInfos, m_myGuildRanking, true);
			InitGuildInfo(m_GuildInfos[1], enemyInfos, m_enemyGuildRanking);

			InitGuildFlagObject(m_myGuildEmblemInfo);
			InitGuildFlagObject(m_enemyGuildEmblemInfo);
		}
		else
		{
			InitGuildInfo(m_GuildInfos[0], enemyInfos, m_enemyGuildRanking);
			InitGuildInfo(m_GuildInfos[1], myInfos, m_myGuildRanking, true);
			
			InitGuildFlagObject(m_enemyGuildEmblemInfo);
			InitGuildFlagObject(m_myGuildEmblemInfo);
		}
		
		m_guildId = Engine.Instance.PlayerInfo.GuildID;

		m_myGuildCreatureInfos = myInfos;
		m_enemyCreatureInfos = enemyInfos;
		
		m_PvpWaitGameObject.SetActive(true);
		m_labelExit.text = UIStringDatas.GetStringData(UIStringDatas.StringData.Exit);
		m_labelRetry.text = UIStringDatas.GetStringData(UIStringDatas.StringData.RetryPlay);
		StartCoroutine(OnCountDown(COUNT_DOWN));

		m_animationObject.SetActive(true);
	}
	
	/// <summary>
	/// Calls CountDownShow each time the rounded-up remaining time changes. With fMaxTime 5 it
	/// shows 5 on the first frame, 4 once no more than 4 seconds remain, and so on down to 1. The
	/// loop ends when elapsed time reaches 5, so 0 never appears. Elapsed time advances by the
	/// engine's unscaled delta after each yielded frame.
	/// </summary>
	private IEnumerator OnCountDown(float fMaxTime)
	{
		float fTime = 0f;
		int nSecond = 0;
		
		while (fTime < fMaxTime)
		{
			float fLeftTime = fMaxTime - fTime;
			if (Mathf.CeilToInt(fLeftTime) != nSecond)
			{
				nSecond = Mathf.CeilToInt(fLeftTime);
				if (nSecond != 0)
				{
					CountDownShow(nSecond);
				}
			}
			
			yield return null;
			
			fTime += Engine.Instance.UnscaledDeltaTime;
		}
	}

	/// <summary>
	/// Reads the guild name and emblem from memberList[0], so the array must hold at least one
	/// creature. Builds fresh BattleMemberInfo entries, orders them highest level first, and shows
	/// them in entrance mode with the score labels hidden.
	/// </summary>
	private void InitGuildInfo(GuildInfo guildInfo, CreatureInfo[] memberList, int ranking = 0, bool isMyTeam = false)
	{
		guildInfo.NameLabel.text = memberList[0].GuildName;
		// The player's own guild and the enemy get different name gradients.
		if(isMyTeam)
		{
			guildInfo.NameLabel.gradientTop = new Color((171/255f), (224/255f), (1));
			guildInfo.NameLabel.gradientBottom = new Color((49/255f), (136/255f), 187/255f);
		}
		else
		{
			guildInfo.NameLabel.gradientTop = new Color((1), (122/255f), 96/255f);
			guildInfo.NameLabel.gradientBottom = new Color((180/255f), 42/255f, 15/255f);
		}
		
		// The mini emblem tints the main mark with MainColor and colors the line and back from the
		// outer and inner base colors.
		guildInfo.FlagMark.SetTextureName(GuildFlagMainMarkTable.GetGuildFlagMainMarkInfo(memberList[0].GuildEmblemMiniInfo.MainIndex).IconName);
		UITexture iconTexure = guildInfo.FlagMark.GetComponent<UITexture>();
		if(iconTexure != null) iconTexure.color = Util.IntToColor(memberList[0].GuildEmblemMiniInfo.MainColor);
		guildInfo.FlagLine.color = Util.IntToColor(memberList[0].GuildEmblemMiniInfo.BaseOutterColor);
		guildInfo.FlagBack.color = Util.IntToColor(memberList[0].GuildEmblemMiniInfo.BaseInnerColor);

		guildInfo.MemberInfos = new List<BattleMemberInfo> ();
		for(int i = 0; i < memberList.Length; i++)
		{
			BattleMemberInfo memberInfo = new BattleMemberInfo(memberList[i]);
			guildInfo.MemberInfos.Add(memberInfo);
		}

		// 레벨순으로 정렬한다.
		guildInfo.MemberInfos.Sort(
			delegate(BattleMemberInfo left, BattleMemberInfo right)
			{
			// Sorts by level, highest first. List.Sort is not stable, so members of equal level
			// may appear in any order.
			if (left.Level < right.Level)
			{
				return 1;
			}
			else if (left.Level > right.Level)
			{
				return -1;
			}
			
			return 0;
		});

		UpdateRenderer(guildInfo, GuildBattlePlayerRanderer.EShow.Entrance);

		// Only the ranking label is shown before the battle; the score labels stay hidden until
		// SetResultData.
		guildInfo.OccupationScoreLabel.gameObject.SetActive(false);
		guildInfo.OccupationScoreTitleLabel.gameObject.SetActive(false);
		guildInfo.TotalScoreLabel.gameObject.SetActive(false);
		guildInfo.TotalScoreTitleLabel.gameObject.SetActive(false);
		guildInfo.RankingLabel.gameObject.SetActive(false);

		// A ranking of 0 or below shows "-" instead of a number. 0 is also the field's value when
		// OnGuildRankingInfo was never called.
		if(ranking > 0)
		{
			guildInfo.RankingLabel.gameObject.SetActive(true);
			guildInfo.RankingLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleResultTotalRaking, ranking);	
		}
		else
		{
			guildInfo.RankingLabel.gameObject.SetActive(true);
			guildInfo.RankingLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.GuildBattleResultTotalRaking, "-");	
		}

		guildInfo.TotalScoreTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.SynthesisScore);
		guildInfo.OccupationScoreTitleLabel.text = UIStringDatas.GetStringData(UIStringDatas.StringData.OccupationScore);
	}

	/// <summary>
	/// Switches from the waiting view to the result view. Both panels read the same packet arrays,
	/// and each one picks out only its own members and guild score, so the order of the two
	/// SetResultData calls does not change their contents.
	/// </summary>
	public void SetEndData(ServerLibrary.Packets.GuildBattle.MultiGuildBattleEndPacket packet)
	{
		m_animationObject.SetActive(true);
		InitChat(false);

		m_PvpResultGameObject.SetActive(true);
		m_ButtonGameObject.SetActive(true);
		
		m_PvpWaitGameObject.SetActive(false);

		GuildID myGuildID = Engine.Instance.GuildManager.myGuildInfo.GuildID;
		// Takes the RankScore of the player's guild from GuildScores, or 0 if the guild is not
		// listed, and passes it to the result summary below.
		long myScore = GetTeamTotalScore(myGuildID, packet.GuildScores);

		if(m_myTeamType == ServerLibrary.Packets.Guild.TeamType.Blue)
		{
			SetResultData(m_GuildInfos[0], packet.GuildScores, packet.AllScores);
			SetResultData(m_GuildInfos[1], packet.GuildScores, packet.AllScores);
		}
		else
		{
			SetResultData(m_GuildInfos[1], packet.GuildScores, packet.AllScores);
			SetResultData(m_GuildInfos[0], packet.GuildScores, packet.AllScores);
		}
		
		// A win is checked by its int code and a draw by the enum value; any other result shows
		// the lose banner.
		if((int)packet.Result == BATTLE_WIN_CODE)
		{
			m_WinGameObject.SetActive(true);
		}
		else if(packet.Result == MultiBattleResult.Draw)
		{
			m_drawGameObject.SetActive(true);
		}
		else
		{
			m_loseGameObject.SetActive(true);
		}

		Engine.Instance.ChallengeModeDataManager.SetGuildBattleTicket(packet.TicketCount);

		m_GuildBattleResult.SetData(packet.Ranking, packet.Score, myScore, packet.Gold, packet.GuildPoint);

		m_animationObject.SetActive(true);
	}

	/// <summary>
	/// Returns false for code 0 or code 4 and true for any other code; for example, code 1 returns
	/// true.
	/// </summary>
	public bool IsLose(ServerLibrary.Packets.GuildBattle.MultiGuildBattleEndPacket packet)
	{
		int result = (int)packet.Result;
		if(result != BATTLE_WIN_CODE && result != BATTLE_DRAW_CODE)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Matches scores from AllScores to this panel's members by NetID; entries for the other
	/// guild's members find no match and are skipped. It then re-sorts the members by RankScore,
	/// highest first, and redraws them in result mode.
	/// </summary>
	public void SetResultData(GuildInfo guildInfo, GuildScore[] guildScores, GuildMemberScore[] scoreInfos)
	{
		for(int i = 0; i < scoreInfos.Length; i++)
		{
			UpdateScoreData(guildInfo, scoreInfos[i]);
		}
		
		// 스코어 정렬
		guildInfo.MemberInfos.Sort(
			delegate(BattleMemberInfo left, BattleMemberInfo right)
			{
			// Sorts by RankScore, highest first; tied members keep no guaranteed order.
			if (left.RankScore < right.RankScore)
			{
				return 1;
			}
			else if (left.RankScore > right.RankScore)
			{
				return -1;
			}
			
			return 0;
		});
		// 스코어 순서대로 레벨을 보여준다.
		UpdateRenderer(guildInfo, GuildBattlePlayerRanderer.EShow.Result);
		
		// 길드 타입 별 스코어 정보 입력
		long rankScore = 0;
		long buffZoneTaskScore = 0;
		// The panel's guild is identified by the GuildID of its first member after sorting. If
		// GuildScores has no matching entry, both scores stay 0.
		for (int i = 0; i < guildScores.Length; ++i)
		{				
			if(guildScores[i].GuildID == guildInfo.MemberInfos[0].GuildID)
			{
				rankScore = guildScores[i].RankScore;
				buffZoneTaskScore = guildScores[i].BuffZoneTaskScore;
				break;
			}
		}

		// Shows the number followed by the point suffix; for example, 1500 becomes "1500" followed
		// by that suffix.
		guildInfo.TotalScoreLabel.text = rankScore + UIStringDatas.GetStringData(
			UIStringDatas.StringData.Point);
		guildInfo.OccupationScoreLabel.text = buffZoneTaskScore + UIStringDatas.GetStringData(
			UIStringDatas.StringData.Point);

		// After the battle only the total score is visible. The occupation label is filled but
		// kept hidden, and the ranking label is hidden too.
		guildInfo.TotalScoreLabel.gameObject.SetActive(true);
		guildInfo.TotalScoreTitleLabel.gameObject.SetActive(true);
		guildInfo.OccupationScoreLabel.gameObject.SetActive(false);
		guildInfo.OccupationScoreTitleLabel.gameObject.SetActive(false);
		guildInfo.RankingLabel.gameObject.SetActive(false);

		// The exit button's label and sprite follow LocalDataContainer.IsVillageState. Each
		// SetResultData call sets them the same way.
		if(LocalDataContainer.IsVillageState)
		{
			m_exitButtonLabel.text = UIStringDatas.GetString(UIStringDatas.StringData.TownBtnLabel);
			m_exitButton.normalSprite = "VillageIcon";
		}
		else
		{
			m_exitButtonLabel.text = UIStringDatas.GetString(UIStringDatas.StringData.Camp);
			m_exitButton.normalSprite = "town_camp";
		}
	}

	/// <summary>
	/// Searches in order and returns the first matching guild's RankScore, or 0 when nothing
	/// matches or the array is empty.
	/// </summary>
	private long GetTeamTotalScore(GuildID guildId, GuildScore[] guildScores)
	{
		for (int i = 0; i < guildScores.Length; ++i)
		{				
			if(guildScores[i].GuildID == guildId)
			{
				return guildScores[i].RankScore;
			}
		}

		return 0;
	}

	/// <summary>
	/// Stops at the first member with the same NetID; a score with no matching member changes
	/// nothing.
	/// </summary>
	private void UpdateScoreData(GuildInfo guildInfo, GuildMemberScore scoreInfo)
	{
		for(int i = 0; i < guildInfo.MemberInfos.Count; i++)
		{
			BattleMemberInfo memberInfo = guildInfo.MemberInfos[i];

			if(memberInfo.NetID == scoreInfo.NetID)
			{
				memberInfo.SetResultScore(scoreInfo.RankScore, scoreInfo.KillCount);
				break;
			}
		}
	}

	/// <summary>
	/// Loops over the renderer slots rather than the members and reads MemberInfos[i] for each
	/// slot, so MemberInfos must have at least as many entries as there are slots.
	/// </summary>
	private void UpdateRenderer(GuildInfo guildInfo, GuildBattlePlayerRanderer.EShow type)
	{
		for(int i = 0; i < guildInfo.BattleMemberList.Length; i++)
		{
			BattleMemberInfo info = guildInfo.MemberInfos[i];
			GuildBattlePlayerRanderer memberRanderer = guildInfo.BattleMemberList[i];
			
			memberRanderer.SetPortrait(info.ClassID);
			memberRanderer.SetName(info.Level, info.CreatureName);
			memberRanderer.SetScore(info.RankScore, info.KillCount);
			memberRanderer.SetShowType(type);
		}
	}

	/// <summary>
	/// Only stores the emblems; SetStartData builds the 3D flags from them.
	/// </summary>
	public void OnGuildEmblemInfo(ServerLibrary.Packets.Guild.GuildEmblemInfo myGuildEmble, ServerLibrary.Packets.Guild.GuildEmblemInfo enemyGuildEmble)
	{
		m_myGuildEmblemInfo = myGuildEmble;
		m_enemyGuildEmblemInfo = enemyGuildEmble;
	}

	/// <summary>
	/// Stored for the ranking labels that SetStartData fills.
	/// </summary>
	public void OnGuildRankingInfo(int myGuildRanking, int enemyGuildRanking)
	{
		m_myGuildRanking = myGuildRanking;
		m_enemyGuildRanking = enemyGuildRanking;
	}

	/// <summary>
	/// The retry button first reserves the guild versus dialog on the engine's village dialog
	/// opener; any click then raises OnExit.
	/// </summary>
	public void onButtonClick(GameObject target)
	{
		if(m_RetryButton.gameObject == target)
		{
			Engine.Instance.villageDialogOpener = new DialogOpener.DialogOpenerReserveInfo(DialogOpener.DialogOpenerType.GuildVersusDialog);
		}

		OnExit();
	}

	public void CountDownShow(int _value)
	{
		// Spawns a new countdown instance under this dialog at local (0, -100, 0) on each call,
		// then plays the countdown sound unless its name is empty.
		CountDownComponent tempCountDownComponent = Instantiate(m_countDownComponent) as CountDownComponent;
		tempCountDownComponent.transform.parent = transform;
		tempCountDownComponent.transform.localScale = Vector3.one;
		tempCountDownComponent.transform.localPosition = new Vector3(0, -100, 0);
		tempCountDownComponent.setData(_value);

		if (string.IsNullOrEmpty(m_countDownSound) == false)
			AudioController.Play(m_countDownSound, Options.SfxVolume);
	}

	/// <summary>
	/// Destroying the container also removes the flags, because they are parented under it.
	/// </summary>
	public void OnGuildFlagObjectDelect()
	{
		Destroy(m_flagObject);
	}
	
	/// <summary>
	/// Copies the emblem into the layout that CreateShowWindowFlag reads: indices for base, main
	/// and sub marks, and colors for inner base, outer line, main and sub.
	/// </summary>
	private void InitGuildFlagObject(ServerLibrary.Packets.Guild.GuildEmblemInfo myGuildFlag)
	{
		GuildFlagDialog.GuildFlagInformation guildInfo = new GuildFlagDialog.GuildFlagInformation();
		guildInfo.m_ID = new int[3];
		guildInfo.m_color = new Color[4];
		
		guildInfo.m_ID[0] = myGuildFlag.BaseIndex;
		guildInfo.m_ID[1] = myGuildFlag.MainIndex;
		guildInfo.m_ID[2] = myGuildFlag.SubIndex;
		
		guildInfo.m_color[0] = Util.IntToColor(myGuildFlag.BaseInnerColor);
		guildInfo.m_color[1] = Util.IntToColor(myGuildFlag.BaseOutterColor);
		guildInfo.m_color[2] = Util.IntToColor(myGuildFlag.MainColor);
		guildInfo.m_color[3] = Util.IntToColor(myGuildFlag.SubColor);
		
		// The slot depends on whether the first flag is still empty, so the call order in
		// SetStartData decides which emblem lands on Anchor1.
		if(m_showWindowFlag1 == null)
		{
			m_showWindowFlag1 = CreateShowWindowFlag(guildInfo, Vector3.one, Quaternion.Euler(0,180,0), true);
			m_showWindowFlag1.transform.parent = m_flagObject.transform;
			m_showWindowFlag1.gameObject.transform.localScale = new Vector3(108f,108f,200f);
			m_showWindowFlag1.gameObject.transform.localPosition = m_showWindowFlag1.transform.parent.FindChild("Anchor1").localPosition;
		}
		else
		{
			m_showWindowFlag2 = CreateShowWindowFlag(guildInfo, Vector3.one, Quaternion.Euler(0,180,0), true);
			m_showWindowFlag2.transform.parent = m_flagObject.transform;
			m_showWindowFlag2.gameObject.transform.localScale = new Vector3(108f,108f,200f);
			m_showWindowFlag2.gameObject.transform.localPosition =  m_showWindowFlag2.transform.parent.FindChild("Anchor2").localPosition;
		}
	}
	
	private GuildFlagScirpt CreateShowWindowFlag(GuildFlagDialog.GuildFlagInformation info, Vector3 position, Quaternion rotation, bool isMyself)
	{
		// The caller sets localPosition from an anchor right after this call, so the position
		// passed here is replaced.
		GameObject tempObject = (GameObject)Instantiate(m_flagPrefab, position, rotation);
		GuildFlagScirpt tempGuildFlag = tempObject.GetComponent<GuildFlagScirpt>();
		
		tempGuildFlag.SetFlagKey(info.m_ID[0]);
		tempGuildFlag.SetFlagMainMarkKey(info.m_ID[1]);
		tempGuildFlag.SetFlagSubMarkKey(info.m_ID[2]);
		
		tempGuildFlag.SetFlagBaseColor(info.m_color[0]);
		tempGuildFlag.SetFlagLineColor(info.m_color[1]);
		
		tempGuildFlag.SetFlagMainMarkColor(info.m_color[2]);
		tempGuildFlag.SetFlagSubMarkColor(info.m_color[3]);
		
		return tempGuildFlag;
	}

	/// <summary>
	/// The first chat tab is Party when useParty is true, otherwise Guild; SetEndData passes false,
	/// which gives Guild, Combat and Whisper.
	/// </summary>
	private void InitChat(bool useParty)
	{
		ChatType[] tabType = new ChatType[3]
		{
			useParty ? ChatType.Party : ChatType.Guild,
			ChatType.Combat,
			ChatType.Whisper
		};
		Engine.Instance.UIContainer.InitChat(tabType, 1f);
	}
}
