/// <summary>
/// The exploration window.
/// </summary>
public class ExplorationDialog : CloseOnClickDialog
{
}
