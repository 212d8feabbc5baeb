/*
 * Request to start a party battle with a combat type, a map, a bless flag array and a long time
 * value.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class PartyBattleStartRequestPacket : AbstractRequestPacket, IPacket
	{
		public CombatType CombatType;
		public MapID MapID;
		public bool[] UsingBless;
		public long InfoTime;

		public PacketID ID
		{
			get { return PacketID.PartyBattleStartRequest; }
		}
	}
}
