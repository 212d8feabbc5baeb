/*
 * Pairs a MapID with its MapClearLevel.
 */
namespace ServerLibrary.Packets
{
	public class MapClearInfo
	{
		public MapID MapID;
		public MapClearLevel Level;
	}
}
