/// <summary>
/// Picks the level of the infinity tower.
/// </summary>
public class InfinityTowerChoiceDialog : DungeonLevelChoiceDialog
{
}
