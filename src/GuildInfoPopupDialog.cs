using ServerLibrary.Packets;

/// <summary>
/// Another guild's information, opened over the guild window; backGuildID is the guild to show again
/// when it closes.
/// </summary>
public class GuildInfoPopupDialog : CloseOnClickDialog
{
	public GuildID TargetGuildID { get; private set; }
	public GuildID BackGuildID { get; private set; }

	public void SetTargetGuildId(GuildID guildID, GuildID backGuildID)
	{
		TargetGuildID = guildID;
		BackGuildID = backGuildID;
	}
}
