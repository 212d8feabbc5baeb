// Stand-in for the game's game server: the requests of the battles: the world map, a stage's start, end and revive, the challenge modes.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleBattle(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
