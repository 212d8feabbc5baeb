/*
 * Event for object NetID using a special potion, with an int Value.
 */
namespace ServerLibrary.Packets
{
	public class UseSpecialPotionPacket : IPacket
	{
		public NetID NetID;
		public int Value;

		public PacketID ID
		{
			get { return PacketID.UseSpecialPotion; }
		}
	}
}
