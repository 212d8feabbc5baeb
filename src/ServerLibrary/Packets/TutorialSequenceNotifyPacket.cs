/*
 * Notification of the current tutorial sequence step.
 */
namespace ServerLibrary.Packets
{
	public class TutorialSequenceNotifyPacket : IPacket
	{
		public int TutorialSequence;

		public PacketID ID
		{
			get { return PacketID.TutorialSequenceNotify; }
		}
	}
}
