/*
 * Requests the end of opening for box _SortNum. _OPCode is SUCCESS (0), USEGEM (1) or REMOVE (2),
 * following the implicit enum numbering.
 */
namespace ServerLibrary.Packets
{
	public class TreasureBoxOpenEndRequestPacket : AbstractRequestPacket, IPacket
	{
		public enum OPCodeType : int
		{
			SUCCESS,
			USEGEM,
			REMOVE,
		}

		public int _SortNum;
		public OPCodeType _OPCode;

		public PacketID ID
		{
			get { return PacketID.TreasureBoxOpenEndRequest; }
		}
	}
}
