/*
 * Server notice carrying the join requester's CreatureInfo.
 */
namespace ServerLibrary.Packets
{
	public class PartyPublicJoinFromServerNotifyPacket : IPacket
	{
		public CreatureInfo RequesterCreatureInfo;

		public PacketID ID
		{
			get { return PacketID.PartyPublicJoinFromServerNotify; }
		}
	}
}
