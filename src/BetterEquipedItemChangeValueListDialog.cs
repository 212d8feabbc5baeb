/// <summary>
/// Lists how the stats change when a better item is put on.
/// </summary>
public class BetterEquipedItemChangeValueListDialog : DialogComponent
{
}
