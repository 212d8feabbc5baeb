/// <summary>
/// The list of parties open to join.
/// </summary>
public class PartySearchListDialog : CloseOnClickDialog
{
}
