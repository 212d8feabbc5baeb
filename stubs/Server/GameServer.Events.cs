// Stand-in for the game's game server: the requests of notices, events, attendance, name change, coupon, tutorial, settings and the system menu.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleEvents(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
