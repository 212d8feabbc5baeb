// Stand-in for the game's village server: lets in the client that the game stand-in sent (its
// user id and key), gives it a village NetID and answers the requests a village sends
// when it opens (user list, chat history) with an empty village; its chat history starts with the
// data file's lines. A line said in the village goes into its chat history (the client shows its
// own line itself; nobody else is there to hear it); a whisper reaches a player of the data file.
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public class VillageServer : PacketServer
	{
		public VillageServer(Servers servers, int port)
			: base(servers, port)
		{
			Chat = new List<VillageChatPacket>();
			foreach (ServerData.ChatLine line in servers.Data.VillageChat)
				Chat.Insert(0, ChatPacket(servers.Data.FindByUserID(line.UserID), line.Msg));
		}

		/// <summary>The lines said in the village, the newest first (as the chat history gives them).</summary>
		public List<VillageChatPacket> Chat { get; private set; }

		/// <summary>The whispers that reached a player, the oldest first.</summary>
		public List<WhisperRequestPacket> Whispers { get; private set; } = new List<WhisperRequestPacket>();

		protected override bool Handle(Connection connection, IPacket packet)
		{
			if (packet.ID == PacketID.AuthorizeVillageRequest)
			{
				AuthorizeVillageRequestPacket request = (AuthorizeVillageRequestPacket)packet;
				ServerData.Account account = m_servers.Data.FindByUserID(request.UserID.RawValue);
				AuthorizeVillageConfirmPacket confirm = new AuthorizeVillageConfirmPacket();
				confirm.Success = account != null && m_servers.UseKey(account.UserID, request.InstantKey);
				confirm.NetID = confirm.Success ? new NetID((int)account.UserID) : NetID.Invalid;
				connection.Session = confirm.Success ? account : null;
				connection.Send(confirm);
				return true;
			}
			// The client tells its state whenever it changes, also on a link that is still signing in;
			// the village's chat history is anybody's to read.
			if (packet.ID == PacketID.IamAlive || packet.ID == PacketID.VillageChangeUserState)
				return true;
			if (packet.ID == PacketID.VillageChatHistoryRequest)
			{
				VillageChatHistoryConfirmPacket history = new VillageChatHistoryConfirmPacket();
				history.VillageChatPacket = Chat.ToArray();
				connection.Send(history);
				return true;
			}
			if (connection.Session == null)
			{
				m_servers.Log("VillageServer: " + packet.ID + " before authorize");
				connection.Close();
				return true;
			}
			switch (packet.ID)
			{
				case PacketID.VillageGetUserListRequest:
					connection.Send(new VillageGetUserListConfirmPacket());
					return true;
				case PacketID.VillageSendChat:
					Chat.Insert(0, ChatPacket((ServerData.Account)connection.Session, ((VillageSendChatPacket)packet).Msg));
					return true;
				case PacketID.WhisperRequest:
					// Nobody else is online to hear it: it reaches a player of the data file, or fails.
					WhisperConfirmPacket whisper = new WhisperConfirmPacket();
					whisper.Success = m_servers.Data.FindByName(((WhisperRequestPacket)packet).ReceiverName) != null;
					if (whisper.Success)
						Whispers.Add((WhisperRequestPacket)packet);
					connection.Send(whisper);
					return true;
			}
			return false;
		}

		static VillageChatPacket ChatPacket(ServerData.Account speaker, string msg)
		{
			VillageChatPacket chat = new VillageChatPacket();
			chat.UserID = new UserID(speaker.UserID);
			chat.ClassID = new ClassID(speaker.ClassID);
			chat.NetID = new NetID((int)speaker.UserID);
			chat.Name = speaker.Name;
			chat.Msg = msg;
			chat.RegDate = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			return chat;
		}
	}
}
