/// <summary>
/// Declares a byte level for each mask index, with get, change and reset calls.
/// </summary>
public interface IMaskCondition
{
	byte GetLevel(byte maskIndex);

	void ChangeLevel(byte maskIndex, byte level);

	void ResetLevel(byte maskIndex);

	void ResetAllLevels();
}
