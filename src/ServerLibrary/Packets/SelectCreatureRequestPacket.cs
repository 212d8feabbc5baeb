/*
 * Requests selection of the character with the given ClassID. The parameterless constructor leaves
 * ClassID at its default value.
 */
namespace ServerLibrary.Packets
{
	public class SelectCreatureRequestPacket : AbstractRequestPacket, IPacket
	{
		public ClassID ClassID;

		public SelectCreatureRequestPacket(ClassID classID)
		{
			ClassID = classID;
		}

		public SelectCreatureRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.SelectCreatureRequest; }
		}
	}
}
