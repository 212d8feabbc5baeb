namespace ServerLibrary.Packets
{
	/// <summary>
	/// A reply that reports its own success. MessageIndex is the error-table index shown when
	/// IsSuccess is false.
	/// </summary>
	public interface ISuccessCheckPacket : IPacket
	{
		bool IsSuccess { get; }

		int MessageIndex { get; }
	}
}
