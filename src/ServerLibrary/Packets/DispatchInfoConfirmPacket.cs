/*
 * Reply listing DispatchMapInfo entries, with no result code of its own.
 */
namespace ServerLibrary.Packets
{
	public class DispatchInfoConfirmPacket : IPacket
	{
		public DispatchMapInfo[] _DispatchMapInfos;

		public PacketID ID
		{
			get { return PacketID.DispatchInfoConfirm; }
		}
	}
}
