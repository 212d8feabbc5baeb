/*
 * Event for object NetID using an HP potion, with an int Value.
 */
namespace ServerLibrary.Packets
{
	public class UseHpPotionPacket : IPacket
	{
		public NetID NetID;
		public int Value;

		public PacketID ID
		{
			get { return PacketID.UseHpPotion; }
		}
	}
}
