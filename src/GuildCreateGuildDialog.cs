/// <summary>
/// The guild creation window.
/// </summary>
public class GuildCreateGuildDialog : CloseOnClickDialog
{
}
