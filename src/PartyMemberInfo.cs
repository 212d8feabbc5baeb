using ServerLibrary.Packets;

/// <summary>A player the party invitation dialog offers: who, and whether on line now.</summary>
public class PartyMemberInfo
{
	public UserInfo userInfo;
	public bool isOnline;

	public PartyMemberInfo(UserInfo userInfo, bool isOnline)
	{
		this.userInfo = userInfo;
		this.isOnline = isOnline;
	}
}
