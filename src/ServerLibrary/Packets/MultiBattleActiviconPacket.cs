/*
 * Reports the ActiviconState of one multi battle participant, identified by NetID.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class MultiBattleActiviconPacket : IPacket
	{
		public NetID NetID;
		public ActiviconState State;

		public PacketID ID
		{
			get { return PacketID.MultiBattleActivicon; }
		}
	}
}
