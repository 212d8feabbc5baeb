/*
 * Packet asking for a defence battle on a map, with an optional opponent and room and an array of
 * bless flags.
 */
namespace ServerLibrary.Packets
{
    public class DefenceBattleStartRequestPacket : AbstractRequestPacket, IPacket
    {
        /// <summary>
        /// Form with no opponent or room: OpponentID gets UserID.Invalid and RoomID gets -1.
        /// </summary>
        public DefenceBattleStartRequestPacket(MapID mapID, bool[] usingBless)
        {
            MapID = mapID;
            OpponentID = UserID.Invalid;
            RoomID = -1;
            // The bless array is stored as passed, not copied.
            UsingBless = usingBless;
        }

        public DefenceBattleStartRequestPacket(MapID mapID, UserID opponentID, int roomID, bool[] usingBless)
        {
            MapID = mapID;
            OpponentID = opponentID;
            RoomID = roomID;
            UsingBless = usingBless;
        }

        public DefenceBattleStartRequestPacket()
        {
        }

        public PacketID ID
        {
            get { return PacketID.DefenceBattleStartRequest; }
        }

        public MapID MapID;
        public UserID OpponentID;
        public int RoomID;
        public bool[] UsingBless;
        /// <summary>
        /// No constructor sets this field, so it stays false unless assigned afterwards.
        /// </summary>
        public bool UseNormalTicket;
    }
}
