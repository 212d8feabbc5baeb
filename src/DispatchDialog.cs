/// <summary>
/// The dispatch (expedition) menu.
/// </summary>
public class DispatchDialog : CloseOnClickDialog
{
}
