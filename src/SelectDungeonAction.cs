using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// The battle content choices from the village: OnAbyss and OnExplorationChoice open their
/// dialog, CreateGuildRoomStartEvent loads the guild battle; the other choices do nothing here.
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

	public void OnAbyss()
	{
		Assets.Script.Engine.Engine.Instance.UIContainer.CreateAbyssDungeonPopupDialog();
	}

	public void OnAbyssDungeonInfoDialog(MapID mapID)
	{
	}

	public void OnEliteRaid()
	{
	}

	public void OnExplorationChoice()
	{
		Assets.Script.Engine.Engine.Instance.UIContainer.CreateExplorationChoiceDialog();
	}

	public void OnFreeForAll()
	{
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
	}

	public void OnInfinityTower(MapID mapID)
	{
	}

	public void OnProofTower(int stage)
	{
	}

	public void OnPvpLeage()
	{
	}

	public void OnRaid()
	{
	}

	public void OnWeekDayDungeonChoice(int openType)
	{
	}
}
