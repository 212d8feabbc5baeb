/// <summary>The device's own details the login sends. This machine has no phone line: its number is empty.</summary>
public static class DeviceInfos
{
	public static string GetPhoneNumber()
	{
		return string.Empty;
	}
}
