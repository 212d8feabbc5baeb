/*
 * Tells the receiver, through ShouldShow, whether to show or hide the core targeting effect on
 * object NetID.
 */
namespace ServerLibrary.Packets
{
	public class ShowHideCoreTargetingEffectPacket : IPacket
	{
		public NetID NetID;
		public bool ShouldShow;

		public PacketID ID
		{
			get { return PacketID.ShowHideCoreTargetingEffect; }
		}
	}
}
