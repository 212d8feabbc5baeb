/*
 * Server notice giving a PartyInfo and whether the public join was accepted.
 */
namespace ServerLibrary.Packets
{
	public class PartyPublicJoinAcceptFromServerNotifyPacket : IPacket
	{
		public PartyInfo PartyInfo;
		public bool IsAccept;

		public PacketID ID
		{
			get { return PacketID.PartyPublicJoinAcceptFromServerNotify; }
		}
	}
}
