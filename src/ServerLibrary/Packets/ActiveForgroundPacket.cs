/*
 * Packet with no fields; its only content is the ActiveForground packet ID.
 */
namespace ServerLibrary.Packets
{
    public class ActiveForgroundPacket : IPacket
    {
        public PacketID ID
        {
            get
            {
                return PacketID.ActiveForground;
            }
        }
    }
}
