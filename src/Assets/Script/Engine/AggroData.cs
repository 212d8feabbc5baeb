/*
 * One creature's dealt damage, keyed by network ID, and whether it is currently targeted.
 */
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	public struct AggroData
	{
		public NetID NetID;
		public long Damage;
		public bool IsCurrentTarget;
	}
}
