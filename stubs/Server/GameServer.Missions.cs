// Stand-in for the game's game server: the requests of missions, quest book, skills, kingdom stones, treasure chests, pets, dispatch, auction.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleMissions(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
