/*
 * Notice giving one TriggerCondition value alongside an array of TriggerEventIDs.
 */
namespace ServerLibrary.Packets
{
	public class ExplorationConditionUpdateNotifyPacket : IPacket
	{
		public int TriggerCondition;
		public int[] TriggerEventIDs;

		public PacketID ID
		{
			get { return PacketID.ExplorationConditionUpdateNotify; }
		}
	}
}
