using ServerLibrary.Packets.Guild;

/// <summary>The guild values as the guild dialogs show them: the enum's name, words split at '_' ("Part Master").</summary>
public static class GuildStringHelper
{
	public static string GetString(this GuildMemberGrade grade)
	{
		return grade.ToString().Replace('_', ' ');
	}

	public static string GetString(this GuildProveMethod method)
	{
		return method.ToString().Replace('_', ' ');
	}
}
