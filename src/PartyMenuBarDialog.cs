/// <summary>
/// The party's menu bar.
/// </summary>
public class PartyMenuBarDialog : CloseOnClickDialog
{
}
