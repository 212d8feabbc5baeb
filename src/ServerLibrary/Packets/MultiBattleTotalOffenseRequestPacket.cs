/*
 * Carries one total offense value under the MultiBattleTotalOffenseRequest packet ID.
 */
namespace ServerLibrary.Packets
{
	public class MultiBattleTotalOffenseRequestPacket : IPacket
	{
		public int TotalOffense;

		public PacketID ID
		{
			get { return PacketID.MultiBattleTotalOffenseRequest; }
		}
	}
}
