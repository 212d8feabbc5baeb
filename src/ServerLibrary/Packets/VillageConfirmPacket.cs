/*
 * Reply giving the village server's IP and port, the village ID and an instant key.
 */
namespace ServerLibrary.Packets
{
	public class VillageConfirmPacket : IPacket
	{
		public bool Success;
		public string VillageIP;
		public ushort VillagePort;
		public int VillageID;
		public long InstantKey;

		public PacketID ID
		{
			get { return PacketID.VillageConfirm; }
		}
	}
}
