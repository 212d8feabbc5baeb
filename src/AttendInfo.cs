/*
 * Holds one attendance reward: the day, the reward's product type and its count, fixed at
 * construction.
 */
using ServerLibrary.Packets;

public class AttendInfo
{
    public readonly int m_day;
    public readonly ProductType m_rewardType;
    public readonly int m_count;

    public AttendInfo(int day, ProductType type, int count)
    {
        m_day = day;
        m_rewardType = type;
        m_count = count;
    }
}
