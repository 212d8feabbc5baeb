// Stand-in for the game's game server: the requests of friends, profiles, guild and guild battle, ranking, hall of fame, blessings.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleSocial(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
