/// <summary>
/// NotDetermined at 0 is the default, followed by Authorized and Denied.
/// </summary>
public enum OSNotificationPermission
{
	NotDetermined,
	Authorized,
	Denied
}
