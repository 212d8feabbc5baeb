/// <summary>
/// The map of the quest regions.
/// </summary>
public class QuestMapDialog : CloseOnClickDialog
{
}
