/// <summary>
/// The party creation window.
/// </summary>
public class PartyCreateDialog : CloseOnClickDialog
{
}
