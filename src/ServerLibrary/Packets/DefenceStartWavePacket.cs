/*
 * Carries one WaveIndex under PacketID.DefenceStartWave.
 */
namespace ServerLibrary.Packets
{
	public class DefenceStartWavePacket : IPacket
	{
		public int WaveIndex;

		public PacketID ID
		{
			get { return PacketID.DefenceStartWave; }
		}
	}
}
