/// <summary>
/// The guild board window.
/// </summary>
public class GuildBoardDialog : GuildWindowDialog
{
}
