// Stand-in for the game's village server: lets in the client that the game stand-in sent (its
// user id and key), gives it a village NetID and answers the requests a village sends
// when it opens (user list, chat history) with an empty village.
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public class VillageServer : PacketServer
	{
		public VillageServer(Servers servers, int port)
			: base(servers, port)
		{
		}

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
			if (packet.ID == PacketID.IamAlive)
				return true;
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
				case PacketID.VillageChatHistoryRequest:
					connection.Send(new VillageChatHistoryConfirmPacket());
					return true;
				case PacketID.VillageChangeUserState:
					return true;
			}
			return false;
		}
	}
}
