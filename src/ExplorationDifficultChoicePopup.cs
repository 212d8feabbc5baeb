/// <summary>
/// Picks the difficulty of an exploration.
/// </summary>
public class ExplorationDifficultChoicePopup : CloseOnClickDialog
{
}
