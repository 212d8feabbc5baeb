/*
 * Level change potion request naming the stack item by its table ID.
 */
namespace ServerLibrary.Packets
{
	public class UserLevelChangePotionRequestPacket : AbstractRequestPacket, IPacket
	{
		public StackItemTableID StackItemTableID;

		public PacketID ID
		{
			get { return PacketID.UserLevelChangePotionRequest; }
		}
	}
}
