/*
 * Value type bundling an account's platform, invite, alarm, push token, device and locale
 * settings, which are all filled through one constructor.
 */
namespace ServerLibrary.Packets
{
	public struct AccountInfo
	{
		public PlatformID PlatformID;
		public AccountType AccountType;
		public InviteType InviteType;
		public string InviteInfo;
		public AlarmInfo SmsAlarm;
		public AlarmInfo PushAlarm;
		/// <summary>
		/// PushTokenOS is kept apart from OSType, so the push token's OS can be given separately
		/// from the device's.
		/// </summary>
		public OSID PushTokenOS;
		public string PushToken;
		public string PhoneNum;
		public OSID OSType;
		public MarketID MarketID;
		public CountryID CountryID;
		public LanguageID LanguageID;
		public string DeviceModel;
		public string OSVersion;
		public string AdID;
		public string GID;

		/// <summary>
		/// Every field but GID, which the caller sets afterwards.
		/// </summary>
		public AccountInfo(PlatformID platformID, AccountType accountType, InviteType inviteType, string inviteInfo, AlarmInfo smsAlarm, AlarmInfo pushAlarm, OSID pushTokenOS, string pushToken, string phoneNum, OSID osType, MarketID marketID, CountryID countryID, LanguageID languageID, string deviceModel, string osVersion, string adID)
		{
			PlatformID = platformID;
			AccountType = accountType;
			InviteType = inviteType;
			InviteInfo = inviteInfo;
			SmsAlarm = smsAlarm;
			PushAlarm = pushAlarm;
			PushTokenOS = pushTokenOS;
			PushToken = pushToken;
			PhoneNum = phoneNum;
			OSType = osType;
			MarketID = marketID;
			CountryID = countryID;
			LanguageID = languageID;
			DeviceModel = deviceModel;
			OSVersion = osVersion;
			AdID = adID;
			// C# requires a struct constructor to assign every field, so GID gets an explicit null
			// here.
			GID = null;
		}
	}
}
