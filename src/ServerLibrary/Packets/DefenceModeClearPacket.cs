/*
 * Packet sent under PacketID.DefenceModeClear that carries the remaining stone HP as a single
 * byte, so the value ranges from 0 to 255.
 */
namespace ServerLibrary.Packets
{
    public class DefenceModeClearPacket : IPacket
    {
        public DefenceModeClearPacket(byte remainStoneHP)
        {
            RemainStoneHP = remainStoneHP;
        }

        public DefenceModeClearPacket()
        {
        }

        #region IPacket Implementation

        public PacketID ID
        {
            get { return PacketID.DefenceModeClear; }
        }

        #endregion

        public byte RemainStoneHP;
    }
}
