/*
 * Request naming a ClassID and a name for the creature to create.
 */
namespace ServerLibrary.Packets
{
	public class CreateCreatureRequestPacket : AbstractRequestPacket, IPacket
	{
		public ClassID ClassID;
		public string CreatureName;

		public PacketID ID
		{
			get { return PacketID.CreateCreatureRequest; }
		}
	}
}
