/// <summary>
/// The pet inventory.
/// </summary>
public class PetInventoryDialog : CloseOnClickDialog
{
}
