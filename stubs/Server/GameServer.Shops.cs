// Stand-in for the game's game server: the requests of the shops beyond the main shop: gacha, packages, black market, goods bar shops, mileage.
using ServerLibrary;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleShops(Connection connection, ServerData.Account account, IPacket packet)
		{
			return false;
		}
	}
}
