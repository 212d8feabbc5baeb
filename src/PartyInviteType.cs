/// <summary>The lists the party invitation dialog offers.</summary>
public enum PartyInviteType
{
	Friend,
	Guild,
}
