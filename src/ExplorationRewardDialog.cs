/// <summary>
/// The rewards of an exploration.
/// </summary>
public class ExplorationRewardDialog : CloseOnClickDialog
{
}
