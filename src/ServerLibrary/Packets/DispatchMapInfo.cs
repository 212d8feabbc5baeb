/*
 * Value type pairing a table MapID with a class type and a remaining time.
 */
namespace ServerLibrary.Packets
{
	public struct DispatchMapInfo
	{
		public MapID _TableMapID;
		public int _ClassType;
		public long _RemainTime;
	}
}
