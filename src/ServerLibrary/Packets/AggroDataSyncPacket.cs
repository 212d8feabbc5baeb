/*
 * Packet carrying an array of AggroData entries for syncing.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class AggroDataSyncPacket : IPacket
	{
		public AggroData[] m_aggroArray;

		public PacketID ID
		{
			get { return PacketID.AggroDataSync; }
		}
	}
}
