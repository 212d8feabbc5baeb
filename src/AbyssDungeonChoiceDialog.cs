/// <summary>
/// Picks the level of the abyss dungeon.
/// </summary>
public class AbyssDungeonChoiceDialog : DungeonLevelChoiceDialog
{
}
