using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary;
using ServerLibrary.Packets.Guild;
using UnityEngine;

/// <summary>
/// What the chat window does: puts the player's own line into the log and sends it on the
/// channel's connection, and opens the menu on a player named in the chat.
/// </summary>
public class ChatAction : IContentsLogic
{
	public override void Initialize()
	{
	}

	public override void Release()
	{
	}

	/// <summary>Adds the player's own message to the channel's log.</summary>
	public void SubmitPublicChat(ChatType type, string chat)
	{
		Engine engine = Engine.Instance;
		engine.ChatManager.AddPublicChat(type, chat, MyName(), engine.UserID, new ClassID(engine.PCClassID), Util.GetUnixTimeNow(), false);
	}

	public void OnVillageSendChat(string chat)
	{
		var packet = new VillageSendChatPacket();
		packet.Msg = chat;
		Send(Engine.Instance.VillageNetwork, packet);
	}

	public void OnSendGuildChat(string chat)
	{
		Engine engine = Engine.Instance;
		var packet = new GuildChattingNotifyPacket();
		packet.UserID = engine.UserID;
		packet.ClassID = new ClassID(engine.PCClassID);
		packet.UserName = engine.UserName;
		packet.CreatureName = MyName();
		packet.Msg = chat;
		Send(engine.Network, packet);
	}

	public void OnSendPartyChat(string chat)
	{
		var packet = new PartyChatPackets();
		packet.Message = chat;
		Send(Engine.Instance.Network, packet);
	}

	public void OnSendBattleChat(string chat)
	{
		Engine engine = Engine.Instance;
		var packet = new MultiBattleChatPacket();
		packet.NetID = engine.PlayerInfo.NetID;
		packet.Message = chat;
		Send(engine.Network, packet);
	}

	/// <summary>Sends a whisper and puts it into the whisper log.</summary>
	public void OnWhisperSend(string toName, string chat)
	{
		Engine engine = Engine.Instance;
		var packet = new WhisperRequestPacket();
		packet.ReceiverName = toName;
		packet.Message = chat;
		Send(engine.VillageNetwork ?? engine.Network, packet);
		engine.ChatManager.AddWhisperChat(chat, MyName(), toName, engine.UserID, new ClassID(engine.PCClassID), engine.UserName);
	}

	/// <summary>
	/// Asks the server for the player's character and opens the community menu for them at the
	/// touched point: show information, whisper, block (or unblock).
	/// </summary>
	public void CreateCommunityMenuByUserId(UserID userID, ClassID classID)
	{
		if (userID.Equals(Engine.Instance.UserID))
			return;
		Vector2 touch = UICamera.lastTouchPosition;
		var packet = new UserCreatureInfoRequestPacket(userID);
		packet.ClassID = classID;
		UIContainer host = Engine.Instance.UIContainer;
		var boomerang = new PacketBoomerangForGameServer<UserCreatureInfoRequestPacket, UserCreatureInfoConfirmPacket>(packet);
		host.StartCoroutine(boomerang.Go(host, received =>
		{
			if (received.Success == false)
				return;
			E_COMMUNITYMENU[] menu = { E_COMMUNITYMENU.ShowInformation, E_COMMUNITYMENU.SendWhisper, BlockUsers.IsBlockUser(userID.RawValue) ? E_COMMUNITYMENU.UnBlockUser : E_COMMUNITYMENU.BlockUser };
			host.CreateCommunityMenuButton(received.CreatureInfo, userID, (int)touch.x, (int)touch.y, menu, 0,
				(info, cid, uid, selected) => OnCommunityMenu(info, received.CreatureRankingInfo, (E_COMMUNITYMENU)selected));
		}));
	}

	private void OnCommunityMenu(CreatureInfo info, CreatureRankingInfo rankingInfo, E_COMMUNITYMENU selected)
	{
		UIContainer ui = Engine.Instance.UIContainer;
		if (selected == E_COMMUNITYMENU.ShowInformation)
			ui.CreateCharacterInfoDialog(info, rankingInfo, info.GuildName);
		else if (selected == E_COMMUNITYMENU.SendWhisper && ui.GetChatDialog != null)
			ui.GetChatDialog.OpenWhisperChat(info.CreatureName);
		else if (selected == E_COMMUNITYMENU.BlockUser)
			Engine.Instance.ContentsLogicManager.Get<BlockUserAction>().BlockUser(info.UserID.RawValue, info.CreatureName);
		else if (selected == E_COMMUNITYMENU.UnBlockUser)
			Engine.Instance.ContentsLogicManager.Get<BlockUserAction>().UnBlockUser(info.UserID.RawValue, 0);
	}

	private static string MyName()
	{
		CreatureInfo me = Engine.Instance.PlayerInfo;
		return me != null ? me.CreatureName : Engine.Instance.UserName;
	}

	private static void Send(ClientNetwork network, IPacket packet)
	{
		if (network != null)
			network.Send(packet, true);
	}
}
