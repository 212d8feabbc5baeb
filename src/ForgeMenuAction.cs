/*
 * Opens the forge dialog that matches the chosen type. The ItemID overload looks the item up in
 * the bag, and the StackInventoryItem overload uses the item it is given. Upgrade and PetUpgrade
 * share the upgrade dialog, and the two rune types share one stack dialog told apart by a flag. A
 * missing item, or a type the overload does not list, opens nothing. Initialize and Release have
 * nothing to do.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>Opens the forge dialog of a menu entry for an item or a stack item.</summary>
public class ForgeMenuAction : IContentsLogic
{
	public override void Initialize()
	{
	}

	public override void Release()
	{
	}

	public void Execute(ForgeMenuDialogType type, ItemID itemID)
	{
		// The bag holds the equipped items too.
		InventoryItem item = Engine.Instance.InventoryManager.GetBagItem(itemID);
		// An ID not found in the bag opens no dialog.
		if (item == null)
			return;
		UIContainer ui = Engine.Instance.UIContainer;
		switch (type)
		{
		case ForgeMenuDialogType.Upgrade:
		// PetUpgrade falls through to the same dialog as Upgrade.
		case ForgeMenuDialogType.PetUpgrade:
			ui.CreateItemUpgradeDialog(item);
			break;
		case ForgeMenuDialogType.LevelUp:
			ui.CreateItemLevelupDialog(item);
			break;
		case ForgeMenuDialogType.MagicChange:
			ui.CreateMagicChangeDialog(item);
			break;
		case ForgeMenuDialogType.OptionChange:
			ui.CreateOptionChangeDialog(item);
			break;
		case ForgeMenuDialogType.ExistingOptionChange:
			ui.CreateExistingOptionChangeDialog(item);
			break;
		case ForgeMenuDialogType.ValueChange:
			ui.CreateValueChangeDialog(item);
			break;
		case ForgeMenuDialogType.ItemSocket:
			ui.CreateItemSocketDialog(item);
			break;
		case ForgeMenuDialogType.Synthetic:
			ui.CreateSyntheticDialog(item);
			break;
		case ForgeMenuDialogType.PetEvolution:
			ui.CreatePetEvolveDialog(item);
			break;
		}
	}

	public void Execute(ForgeMenuDialogType type, StackInventoryItem item)
	{
		if (item == null)
			return;
		switch (type)
		{
		case ForgeMenuDialogType.RuneUpgrade:
			// true picks the upgrade form of the stack dialog, and false below picks the compose
			// form.
			Engine.Instance.UIContainer.CreateStackItemChangeDialog(true, item);
			break;
		case ForgeMenuDialogType.RuneCompose:
			Engine.Instance.UIContainer.CreateStackItemChangeDialog(false, item);
			break;
		}
	}
}
