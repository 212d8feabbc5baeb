/// <summary>The version of this program (of its assembly), shown and sent at the start check.</summary>
public static class ExecuteVersion
{
	public static string GetVersionString()
	{
		return typeof(ExecuteVersion).Assembly.GetName().Version.ToString();
	}
}
