/// <summary>
/// Asks which friend to take along; closes on any button.
/// </summary>
public class FriendChoiceDialog : CloseOnClickDialog
{
}
