/// <summary>
/// Picks the level of an elite boss from the world map.
/// </summary>
public class EliteBossLevelChoiceDialog : CloseOnClickDialog
{
}
