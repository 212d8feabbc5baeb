/*
 * Declares a packet connection: connect, send, pop queued packets, flush and close.
 */
using ServerLibrary;

public interface INetwork
{
	void Connect(string ip, ushort port);

	void Close();

	void Send(IPacket packet, bool showLog = true);

	/// <summary>
	/// The returned IReserveHandle exposes a Packet and an Abort call.
	/// </summary>
	IReserveHandle SendAndReserveReceive<TReceive>(IPacket packet);

	IPacket PopSinglePacket();

	IPacket PopSystemPacket();

	bool Alive { get; }

	void FlushSend();

	bool IsGenuine { get; }
}
