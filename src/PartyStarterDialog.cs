/// <summary>
/// The party menu.
/// </summary>
public class PartyStarterDialog : CloseOnClickDialog
{
}
