/// <summary>
/// Implements IMaskCondition with no state: every level reads as 0, and the change and reset calls
/// do nothing.
/// </summary>
public class NullMaskCondition : IMaskCondition
{
    public NullMaskCondition()
    {
    }

    public byte GetLevel(byte maskIndex)
    {
        return 0;
    }

    public void ChangeLevel(byte maskIndex, byte level)
    {
    }

    public void ResetLevel(byte maskIndex)
    {
    }

    public void ResetAllLevels()
    {
    }
}
