/*
 * A map id with its clear level, as sent in client updates.
 */
namespace ServerLibrary.Packets
{
	public struct ClientUpdaterMap
	{
		public MapID _MapID;
		public MapClearLevel _MapClearLevel;
	}
}
