// Stand-in for the game's game server: the requests of item growth, crafting and storage.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleItems(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
