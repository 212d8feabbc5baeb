/*
 * Packet carrying a result code, a match room ID and a hall-of-fame rank under
 * PacketID.DefenceBattleStartConfirm.
 */
namespace ServerLibrary.Packets
{
    public class DefenceBattleStartConfirmPacket : IPacket, ISuccessCheckPacket
    {
        public DefenceBattleStartConfirmPacket(ResultType result, int matchRoomID, int hallOfFameRank)
        {
            Result = result;
            MatchRoomID = matchRoomID;
            HallOfFameRank = hallOfFameRank;
        }

        public DefenceBattleStartConfirmPacket()
        {
        }

        public PacketID ID
        {
            get { return PacketID.DefenceBattleStartConfirm; }
        }

        public enum ResultType
        {
            SUCCESS = 0,
        }

        public ResultType Result;
        public int MatchRoomID;
        public int HallOfFameRank;

        #region ISuccessCheckPacket

        /// <summary>
        /// Success is judged by Result alone, and MessageIndex is Result's numeric value, so a
        /// successful packet always reports index 0.
        /// </summary>
        public bool IsSuccess
        {
            get { return Result == ResultType.SUCCESS; }
        }

        public int MessageIndex
        {
            get { return (int)Result; }
        }

        #endregion
    }
}
