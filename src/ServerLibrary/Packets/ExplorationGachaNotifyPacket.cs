/*
 * Notice pairing PicupGachaID with one GachaResult from the engine namespace.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class ExplorationGachaNotifyPacket : IPacket
	{
		public int PicupGachaID;
		public GachaResult GachaResult;

		public PacketID ID
		{
			get { return PacketID.ExplorationGachaNotify; }
		}
	}
}
