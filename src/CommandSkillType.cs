/// <summary>The situations that light the command skill button.</summary>
public enum CommandSkillType
{
	Normal,
	Guard,
	Knockdown
}
