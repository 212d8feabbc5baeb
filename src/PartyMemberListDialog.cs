/// <summary>
/// The party's member list.
/// </summary>
public class PartyMemberListDialog : CloseOnClickDialog
{
}
