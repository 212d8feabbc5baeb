namespace ServerLibrary
{
	/// <summary>
	/// A message of the game protocol. ID picks both the writer in PacketWriter.GetBytes and the
	/// class that PacketStreamer.Create builds on the receiving side.
	/// </summary>
	public interface IPacket
	{
		PacketID ID { get; }
	}
}
