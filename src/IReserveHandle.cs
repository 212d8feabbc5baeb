/*
 * Declares a pending receive: the Packet it yields and an Abort call.
 */
using ServerLibrary;

public interface IReserveHandle
{
	IPacket Packet { get; }

	void Abort();
}
