using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// The choice of battle content from the village: each call records which content (and map or
/// level) was chosen and opens the dialog that needs no server data first; the dialogs that
/// show server data read the choice once their data arrives. IsAgainResult tells that the
/// result screen asked to play the same content again.
/// </summary>
public class SelectDungeonAction : IContentsLogic
{
	public enum Content
	{
		None,
		Abyss,
		EliteRaid,
		Exploration,
		FreeForAll,
		GuildVersus,
		InfinityTower,
		ProofTower,
		PvpLeague,
		Raid,
		WeekDayDungeon
	}

	public Content Chosen { get; private set; }
	public MapID ChosenMapID { get; private set; }
	public int ChosenIndex { get; private set; }
	public bool IsAgainResult { get; set; }

	public override void Initialize()
	{
		Chosen = Content.None;
		IsAgainResult = false;
	}

	public override void Release()
	{
		Chosen = Content.None;
	}

	private void Choose(Content content, MapID mapID, int index)
	{
		Chosen = content;
		ChosenMapID = mapID;
		ChosenIndex = index;
	}

	public void OnAbyss()
	{
		Choose(Content.Abyss, MapID.Invalid, 0);
		Assets.Script.Engine.Engine.Instance.UIContainer.CreateAbyssDungeonPopupDialog();
	}

	public void OnAbyssDungeonInfoDialog(MapID mapID)
	{
		Choose(Content.Abyss, mapID, 0);
	}

	public void OnEliteRaid()
	{
		Choose(Content.EliteRaid, MapID.Invalid, 0);
	}

	public void OnExplorationChoice()
	{
		Choose(Content.Exploration, MapID.Invalid, 0);
		Assets.Script.Engine.Engine.Instance.UIContainer.CreateExplorationChoiceDialog();
	}

	public void OnFreeForAll()
	{
		Choose(Content.FreeForAll, MapID.Invalid, 0);
	}

	/// <summary>The guild versus stage has no room to wait in: the guild's battle starts on its map at once.</summary>
	public void CreateGuildRoomStartEvent(MapID mapID, CombatTicketType ticketType)
	{
		Choose(Content.GuildVersus, mapID, 0);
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
		Choose(Content.InfinityTower, MapID.Invalid, 0);
	}

	public void OnInfinityTower(MapID mapID)
	{
		Choose(Content.InfinityTower, mapID, 0);
	}

	public void OnProofTower(int stage)
	{
		Choose(Content.ProofTower, MapID.Invalid, stage);
	}

	public void OnPvpLeage()
	{
		Choose(Content.PvpLeague, MapID.Invalid, 0);
	}

	public void OnRaid()
	{
		Choose(Content.Raid, MapID.Invalid, 0);
	}

	public void OnWeekDayDungeonChoice(int openType)
	{
		Choose(Content.WeekDayDungeon, MapID.Invalid, openType);
	}
}
