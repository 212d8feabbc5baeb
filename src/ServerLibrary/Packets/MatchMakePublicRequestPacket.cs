/*
 * Request packet that adds no fields to its AbstractRequestPacket base and is identified by
 * MatchMakePublicRequest.
 */
namespace ServerLibrary.Packets
{
    public class MatchMakePublicRequestPacket : AbstractRequestPacket, IPacket
    {
        public MatchMakePublicRequestPacket()
        {
        }

        #region IPacket 구현

        public PacketID ID
        {
            get { return PacketID.MatchMakePublicRequest; }
        }

        #endregion
    }
}
