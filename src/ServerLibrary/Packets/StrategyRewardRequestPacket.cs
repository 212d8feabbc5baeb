/*
 * Requests the strategy reward. It has no fields.
 */
namespace ServerLibrary.Packets
{
	public class StrategyRewardRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.StrategyRewardRequest; }
		}
	}
}
