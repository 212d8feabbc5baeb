/*
 * Request with no fields, identified only by PacketID.ExplorationContributionRequest.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationContributionRequestPacket : AbstractRequestPacket, IPacket
	{
		public PacketID ID
		{
			get { return PacketID.ExplorationContributionRequest; }
		}
	}
}
