// Stand-in for the game's game server: the requests of area downloads, keep-alive, reconnect and
// village channels. A client whose connection dropped signs in again with its login key
// (ReconnectAuthorize); a move goes to a channel of the data file's list (Channels), the player's
// channel is kept and given again when the client asks its village after a reconnect (VillageID -1).
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public partial class GameServer
	{
		/// <summary>The channel each user is in, by user id (the data's VillageID until a move).</summary>
		readonly Dictionary<long, int> m_channels = new Dictionary<long, int>();

		bool HandleChannels(Connection connection, ServerData.Account account, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.VillageMoveRequest:
					connection.Send(MoveVillage(account, ((VillageMoveRequestPacket)packet).VillageID));
					return true;
			}
			return false;
		}

		/// <summary>The channel the user is in.</summary>
		int Channel(ServerData.Account account)
		{
			int channel;
			return m_channels.TryGetValue(account.UserID, out channel) ? channel : m_servers.Data.VillageID;
		}

		/// <summary>Moves the user to a channel of the data's list (-1: the one it is in), with a key for the village server; another channel is refused.</summary>
		VillageMoveConfirmPacket MoveVillage(ServerData.Account account, int villageID)
		{
			VillageMoveConfirmPacket move = new VillageMoveConfirmPacket();
			if (villageID == -1)
				villageID = Channel(account);
			// Any result but Success is an error (the client shows ErrorTable's text of it).
			move.Result = m_servers.Data.Channels.Contains(villageID) ? VillageMoveConfirmPacket.ResultType.Success : (VillageMoveConfirmPacket.ResultType)7;
			if (move.Result != VillageMoveConfirmPacket.ResultType.Success)
				return move;
			m_channels[account.UserID] = villageID;
			move.VillageIP = Servers.Host;
			move.VillagePort = (ushort)m_servers.Village.Port;
			move.VillageID = villageID;
			move.InstantKey = m_servers.IssueKey(account.UserID);
			return move;
		}

		/// <summary>A client whose connection dropped signs in again on a new one with its login's user and key.</summary>
		void ReconnectAuthorize(Connection connection, ReconnectAuthorizeRequestPacket request)
		{
			ServerData.Account account = m_servers.Data.FindByUserID(request.UserID.RawValue);
			ReconnectAuthorizeConfirmPacket confirm = new ReconnectAuthorizeConfirmPacket();
			confirm.Success = account != null && m_servers.UseKey(account.UserID, request.InstantKey);
			connection.Session = confirm.Success ? account : null;
			connection.Send(confirm);
		}
	}
}
