/// <summary>
/// The exploration menu.
/// </summary>
public class ExplorationChoiceDialog : CloseOnClickDialog
{
}
