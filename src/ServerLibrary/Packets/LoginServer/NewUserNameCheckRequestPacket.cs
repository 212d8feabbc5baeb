/*
 * Request tagged NewUserNameCheckRequest that carries one candidate name. Like LoginRequestPacket,
 * it implements IPacket without deriving from AbstractRequestPacket.
 */
namespace ServerLibrary.Packets.LoginServer
{
	public class NewUserNameCheckRequestPacket : IPacket
	{
		public string Name;

		public NewUserNameCheckRequestPacket(string name)
		{
			Name = name;
		}

		public NewUserNameCheckRequestPacket()
		{
		}

		public PacketID ID
		{
			get { return PacketID.NewUserNameCheckRequest; }
		}
	}
}
