/// <summary>
/// Picks the grades of items to sell at once from one inventory tab.
/// </summary>
public class ItemGradeSellDialog : ItemGradeSelectDialog
{
}
