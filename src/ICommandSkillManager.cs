/// <summary>
/// Declares enabling a skill button for a time, launching it, updating and disabling it.
/// </summary>
public interface ICommandSkillManager
{
	bool ButtonEnabled { get; }

	void SetEnable(int skillID, float buttonEnableTime);

	bool Launch();

	void Update();

	void SetDisable();

	float SkillRange { get; }
}
