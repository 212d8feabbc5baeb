/*
 * Event for object NetID using an MP potion, with an int Value.
 */
namespace ServerLibrary.Packets
{
	public class UseMpPotionPacket : IPacket
	{
		public NetID NetID;
		public int Value;

		public PacketID ID
		{
			get { return PacketID.UseMpPotion; }
		}
	}
}
