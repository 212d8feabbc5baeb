/*
 * Request naming a MapID and an int cost type; the empty constructor leaves both at their
 * defaults.
 */
namespace ServerLibrary.Packets
{
	public class ExtinctStageRequestPacket : AbstractRequestPacket, IPacket
	{
		public MapID MapID;
		public int ExtinctCostType;

		public ExtinctStageRequestPacket(MapID mapID, int extinctCostType)
		{
			MapID = mapID;
			ExtinctCostType = extinctCostType;
		}

		public ExtinctStageRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.ExtinctStageRequest; }
		}
	}
}
