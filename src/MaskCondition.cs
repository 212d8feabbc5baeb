/// <summary>
/// Keeps one byte level for each of the 256 mask indexes, all starting at 0, so every byte index is
/// valid. ChangeLevel only raises a level by keeping the larger of the old and new values, and only
/// the reset methods bring levels back to 0.
/// </summary>
public class MaskCondition : IMaskCondition
{
    private readonly byte[] m_levels;



    public MaskCondition()
    {
        m_levels = new byte[256];
    }



    public byte GetLevel(byte maskIndex)
    {
        return m_levels[maskIndex];
    }

    public void ChangeLevel(byte maskIndex, byte level)
    {
        m_levels[maskIndex] = MaxLevel(m_levels[maskIndex], level);
    }

    public void ResetLevel(byte maskIndex)
    {
        m_levels[maskIndex] = 0;
    }

    public void ResetAllLevels()
    {
        for (int i = 0; i < m_levels.Length; ++i)
            m_levels[i] = 0;
    }

    private static byte MaxLevel(byte lhs, byte rhs)
    {
        return lhs > rhs ? lhs : rhs;
    }
}
