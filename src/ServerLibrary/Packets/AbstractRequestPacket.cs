using System.Threading;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// A request that the boomerangs may send again after a reconnect. RequestKey is drawn once per
	/// packet, so a resent packet carries the same key and the server can tell a repeat from a new
	/// request. It is the last field on the wire: derived fields come first in declaration order.
	/// </summary>
	public abstract class AbstractRequestPacket
	{
		private static int s_lastRequestKey;

		public int RequestKey;

		protected AbstractRequestPacket()
		{
			RequestKey = Interlocked.Increment(ref s_lastRequestKey);
		}
	}
}
