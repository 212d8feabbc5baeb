/*
 * Request naming a user, a class and a map for an async battle.
 */
namespace ServerLibrary.Packets
{
	public class AsyncBattleRequestPacket : AbstractRequestPacket, IPacket
	{
		public UserID UserID;
		public ClassID ClassID;
		public MapID MapID;

		public PacketID ID
		{
			get { return PacketID.AsyncBattleRequest; }
		}
	}
}
