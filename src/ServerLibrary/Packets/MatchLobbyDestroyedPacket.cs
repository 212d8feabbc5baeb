/*
 * Packet with no fields; its only content is the MatchLobbyDestroyed ID.
 */
namespace ServerLibrary.Packets
{
    public class MatchLobbyDestroyedPacket : IPacket
    {
        public MatchLobbyDestroyedPacket()
        {
        }

        #region IPacket 구현

        public PacketID ID
        {
            get { return PacketID.MatchLobbyDestroyed; }
        }

        #endregion
    }
}
