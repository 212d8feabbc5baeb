/*
 * Tells that the user with this NetID has a new guild name and emblem info.
 */
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets
{
	public class VillageUserGuildNameChangedPacket : IPacket
	{
		public NetID NetID;
		public string GuildName;
		public GuildEmblemMiniInfo GuildEmblemMiniInfo;

		public PacketID ID
		{
			get { return PacketID.VillageUserGuildNameChanged; }
		}
	}
}
