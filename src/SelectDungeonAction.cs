using System;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.InfinityTower;

/// <summary>
/// The battle content choices from the village: each opens its mode's dialog, with the mode's info
/// asked of the server first where the dialog shows it; a dialog's start loads the mode's battle
/// (OnStartStage, OnStartMode), CreateGuildRoomStartEvent loads the guild battle.
/// IsAgainResult tells that the result screen asked to play the same content again.
/// </summary>
public class SelectDungeonAction : IContentsLogic
{
	public bool IsAgainResult { get; set; }

	public override void Initialize()
	{
		IsAgainResult = false;
	}

	public override void Release()
	{
	}

	/// <summary>The abyss dungeon's explanation over its level choice.</summary>
	public void OnAbyss()
	{
		UIContainer ui = Engine.Instance.UIContainer;
		ui.CreateAbyssDungeonChoiceDialog(ui.CreateShopDialog, OnAbyssDungeonInfoDialog);
		ui.CreateAbyssDungeonPopupDialog();
	}

	/// <summary>The entry of that abyss level, with the player's strategy points of the abyss ranking.</summary>
	public void OnAbyssDungeonInfoDialog(MapID mapID)
	{
		Request<RankingDefenceModeInfoRequestPacket, RankingDefenceModeInfoConfirmPacket>(new RankingDefenceModeInfoRequestPacket(), received =>
		{
			Engine.Instance.ChallengeModeDataManager.SetRankingDefenceModeInfoConfirmPacket(received);
			Engine.Instance.UIContainer.CreateAbyssDungeonDialog(mapID, received.StrategyPoint, (byte)received.StrategyRewardCount, OnStartStage, Engine.Instance.UIContainer.CreateShopDialog);
		});
	}

	/// <summary>The elite raid's entry, with its tickets and ranking asked anew.</summary>
	public void OnEliteRaid()
	{
		Request<CoopEliteBattleInfoRequestPacket, CoopEliteBattleInfoConfirmPacket>(new CoopEliteBattleInfoRequestPacket(), received =>
		{
			Engine.Instance.ChallengeModeDataManager.SetEliteRaidInfoConfirmPacket(received);
			Engine.Instance.UIContainer.CreateEliteRaidDialog(OnStartStage, Engine.Instance.UIContainer.CreateShopDialog);
		});
	}

	public void OnExplorationChoice()
	{
		Assets.Script.Engine.Engine.Instance.UIContainer.CreateExplorationChoiceDialog();
	}

	/// <summary>The free-for-all's entry; its join reward is a mission reward.</summary>
	public void OnFreeForAll()
	{
		Engine.Instance.UIContainer.CreateFreeForAllDialog(ticketType => OnStartMode(CombatType.FreeForAll, ticketType), Engine.Instance.UIContainer.CreateShopDialog,
			(missionType, id) => Engine.Instance.ContentsLogicManager.Get<MissionRewardAction>().OnRequestToServer(missionType, id));
	}

	/// <summary>The guild versus stage has no room to wait in: the guild's battle starts on its map at once.</summary>
	public void CreateGuildRoomStartEvent(MapID mapID, CombatTicketType ticketType)
	{
		Assets.Script.Engine.Engine.Instance.LoadCombatLevel(mapID, ticketType, true);
	}

	/// <summary>
	/// Asks the server for a ranked player's character and shows it in the character info
	/// dialog; onShow goes to the dialog (it tells when the dialog shows or hides the 3D view).
	/// </summary>
	public void ReqCharacterInfo(UserID userID, ClassID classID, Action<bool> onShow)
	{
		var packet = new UserCreatureInfoRequestPacket(userID);
		packet.ClassID = classID;
		var host = Assets.Script.Engine.Engine.Instance.UIContainer;
		var boomerang = new PacketBoomerangForGameServer<UserCreatureInfoRequestPacket, UserCreatureInfoConfirmPacket>(packet);
		host.StartCoroutine(boomerang.Go(host, received =>
		{
			if (received.Success == false)
				return;
			Assets.Script.Engine.Engine.Instance.UIContainer.CreateCharacterInfoDialog(received.CreatureInfo, received.CreatureRankingInfo, received.CreatureInfo.GuildName, onShow);
		}));
	}

	public void OnInfinityTowerChoice()
	{
		Engine.Instance.UIContainer.CreateInfinityTowerChoiceDialog(Engine.Instance.UIContainer.CreateShopDialog, OnInfinityTower);
	}

	/// <summary>The entry of that tower level, with the player's record and rank in the tower.</summary>
	public void OnInfinityTower(MapID mapID)
	{
		Request<InfinityTowerInfoRequestPacket, InfinityTowerInfoConfirmPacket>(new InfinityTowerInfoRequestPacket(), received =>
		{
			Engine.Instance.ChallengeModeDataManager.SetInfinityTowerInfoConfirmPacket(received);
			Engine.Instance.UIContainer.CreateInfinityTowerDialog(mapID, received.Ranking, received.InfinityTowerLevel, received.StageCount, (int)received.RankScore, (int)received.PlayTime,
				received.IsReward, OnStartStage, null, new CharacterData[0], Engine.Instance.UIContainer.CreateShopDialog);
		});
	}

	/// <summary>The proof tower at that floor's map; the last floor cleared is the highest proof tower map cleared (-1: none).</summary>
	public void OnProofTower(int stage)
	{
		int lastClearStage = -1;
		foreach (MapClearInfo info in Engine.Instance.MapClearInfos)
		{
			MapTable.MapInfo map = MapTable.Get(info.MapID);
			if (map != null && map.CombatType == CombatType.ProofTower)
				lastClearStage = Math.Max(lastClearStage, map.ID.RawValue);
		}
		Engine.Instance.UIContainer.CreateProofTowerDialog(stage, lastClearStage, OnStartStage);
	}

	/// <summary>The league's entry, with the player's league info asked anew.</summary>
	public void OnPvpLeage()
	{
		Request<RankingLeagueInfoRequestPacket, RankingLeagueInfoConfirmPacket>(new RankingLeagueInfoRequestPacket(), received =>
		{
			Engine.Instance.ChallengeModeDataManager.SetRankingLeagueInfo(received.RankingLeagueInfo);
			Engine.Instance.UIContainer.CreatePVPDialog(received.RankingLeagueInfo, ticketType => OnStartMode(CombatType.PvPLeague, ticketType), Engine.Instance.UIContainer.HudScene.villageUI);
		});
	}

	public void OnRaid()
	{
		Engine.Instance.UIContainer.CreateRaidChoiceDialog(Engine.Instance.UIContainer.CreateShopDialog);
	}

	/// <summary>The day dungeons open today with their entries left; a day picked asks for its level.</summary>
	public void OnWeekDayDungeonChoice(int openType)
	{
		UIContainer ui = Engine.Instance.UIContainer;
		Request<WeekdayDungeonInfoRequestPacket, WeekdayDungeonInfoConfirmPacket>(new WeekdayDungeonInfoRequestPacket(), received =>
			ui.CreateWeekdayDungeonChoiceDialog(received.WeekdayDungeonInfos, (dayType, count) => ui.CreateDayChoiceDialog(OnDayDungeon, ui.CreateShopDialog, dayType, count), ui.CreateShopDialog, openType));
	}

	/// <summary>A level picked: the gold dungeon's entry (open every day) or that day's dungeon's.</summary>
	void OnDayDungeon(WeekdayType dayType, int level, int ticketCount)
	{
		UIContainer ui = Engine.Instance.UIContainer;
		if (dayType == WeekdayType.Everyday)
			ui.CreateGoldModeDialog(OnStartStage, ui.CreateShopDialog, dayType, level, ticketCount);
		else
			ui.CreateWeekdayDungeonDialog(OnStartStage, ui.CreateShopDialog, dayType, level, ticketCount);
	}

	/// <summary>An exploration map picked: its exploration starts.</summary>
	public void OnExploration(MapID mapID)
	{
		OnStartStage(false, false, false, false, mapID, CombatTicketType.NormalTicket);
	}

	/// <summary>
	/// A stage's start from its mode's entry: the blessings chosen, then the map's battle. The game
	/// server takes the tickets first: a day dungeon's or a proof tower floor's is a single battle;
	/// the infinity tower, the abyss and exploration send their modes' start requests.
	/// </summary>
	void OnStartStage(bool bless1, bool bless2, bool bless3, bool bless4, MapID mapID, CombatTicketType ticketType = CombatTicketType.None, int roomID = -1)
	{
		CombatType combatType = MapTable.Get(mapID).CombatType;
		Engine.Instance.SetStageBlessEnable(bless1, bless2, bless3, bless4, combatType);
		bool[] bless = Engine.Instance.GetStageBlessArray();
		switch (combatType)
		{
			case CombatType.WeekdayDungeon:
			case CombatType.ProofTower:
				Engine.Instance.LoadCombatLevel(mapID);
				return;
			case CombatType.InfinityTower:
				StartMode<InfinityTowerStartRequestPacket, InfinityTowerStartConfirmPacket>(new InfinityTowerStartRequestPacket { InfinityTowerLevel = (sbyte)MapTable.GetInfinityTowerLevelByMapID(mapID), UsingBless = bless }, mapID, ticketType);
				return;
			case CombatType.Defence:
				StartMode<DefenceBattleStartRequestPacket, DefenceBattleStartConfirmPacket>(new DefenceBattleStartRequestPacket(mapID, bless), mapID, ticketType);
				return;
			case CombatType.Exploration:
				StartMode<ExplorationStartRequestPacket, ExplorationStartConfirmPacket>(new ExplorationStartRequestPacket { OpponentID = UserID.Invalid, MatchRoomID = -1, MapID = mapID, UsingBless = bless }, mapID, ticketType);
				return;
		}
		Engine.Instance.LoadCombatLevel(mapID, ticketType, true);
	}

	/// <summary>A mode's start request: its battle loads once the game server confirms it; a refusal shows the server's message.</summary>
	static void StartMode<TSend, TReceive>(TSend packet, MapID mapID, CombatTicketType ticketType) where TSend : AbstractRequestPacket, IPacket where TReceive : IPacket
	{
		UIContainer host = Engine.Instance.UIContainer;
		host.StartCoroutine(new PacketBoomerangForGameServer<TSend, TReceive>(packet).Go(host, received => Engine.Instance.LoadCombatLevel(mapID, ticketType, true), true, null, true));
	}

	/// <summary>A match of a mode with one map (league, free-for-all): its battle on that map.</summary>
	void OnStartMode(CombatType combatType, CombatTicketType ticketType)
	{
		Engine.Instance.LoadCombatLevel(MapTable.Get(combatType)[0].ID, ticketType, true);
	}

	static void Request<TSend, TReceive>(TSend packet, Action<TReceive> onReceive) where TSend : AbstractRequestPacket, IPacket where TReceive : IPacket
	{
		UIContainer host = Engine.Instance.UIContainer;
		host.StartCoroutine(new PacketBoomerangForGameServer<TSend, TReceive>(packet).Go(host, onReceive));
	}
}
