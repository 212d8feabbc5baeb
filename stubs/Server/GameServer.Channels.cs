// Stand-in for the game's game server: the requests of area downloads, keep-alive, reconnect and village channels.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleChannels(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
