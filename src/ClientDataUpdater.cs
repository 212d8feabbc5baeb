/*
 * One server update packet is applied section by section to the engine's managers, and any null
 * section is skipped. Within each section the deletions come before the additions and updates.
 * Inventory.Refresh runs once at the end, after every change.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets;

/// <summary>
/// Applies the changes a server update carries (money, items, stack items, cleared maps, chests,
/// mails, level and experience, skill points, kingdom stones, dispatches) to the engine's data.
/// </summary>
public static class ClientDataUpdater
{
	public static void ClientDataUpdate(ClientUpdaterNotifyPacket packet)
	{
		// A null packet changes nothing, and Refresh is not called.
		if (packet == null)
		{
			return;
		}
		Engine engine = Engine.Instance;
		InventoryManager inventory = engine.InventoryManager;

		if (packet._Golds != null)
		{
			foreach (ClientUpdaterGold gold in packet._Golds)
			{
				// Each entry carries a total rather than a difference, so the last entry in the
				// list wins.
				inventory.CurrentGold = gold._TotalGold;
			}
		}
		if (packet._Gems != null)
		{
			foreach (ClientUpdaterGem gem in packet._Gems)
			{
				inventory.CurrentGem = gem._TotalGem;
			}
		}
		if (packet._Items != null)
		{
			foreach (ClientUpdaterItem items in packet._Items)
			{
				// Deletions run before additions, so an item that is deleted and re-added in the
				// same block ends up present.
				if (items._DeleteItem != null)
				{
					foreach (ItemID id in items._DeleteItem)
					{
						inventory.TakeItem(id);
					}
				}
				if (items._AddItem != null)
				{
					foreach (InventoryItem item in items._AddItem)
					{
						// Added items pass true as PutItem's second argument and updated items
						// pass false; both pass false as the third.
						inventory.PutItem(item, true, false);
					}
				}
				if (items._UpdateItem != null)
				{
					foreach (InventoryItem item in items._UpdateItem)
					{
						inventory.PutItem(item, false, false);
					}
				}
			}
		}
		if (packet._StackItems != null)
		{
			foreach (ClientUpdaterStackItem stacks in packet._StackItems)
			{
				if (stacks._DeleteItem != null)
				{
					foreach (StackItemTableID id in stacks._DeleteItem)
					{
						// Deleting a stack item sets its count to zero.
						inventory.SetStackCount(id, 0, true);
					}
				}
				// Additions and updates are handled alike: both set the absolute count from the
				// packet.
				foreach (StackInventoryItem[] list in new[] { stacks._AddItem, stacks._UpdateItem })
				{
					if (list == null)
					{
						continue;
					}
					foreach (StackInventoryItem item in list)
					{
						inventory.SetStackCount(item.StackItemTableID, item.Count, true);
					}
				}
			}
		}
		if (packet._Maps != null)
		{
			foreach (ClientUpdaterMap map in packet._Maps)
			{
				engine.AppendMapClearInfo(new MapClearInfo { MapID = map._MapID, Level = map._MapClearLevel });
			}
		}
		if (packet._TreasureBoxs != null)
		{
			foreach (ClientUpdaterTreasureBox boxes in packet._TreasureBoxs)
			{
				engine.TreasureChestManager.Update(boxes._AddItem, boxes._DeleteItem, boxes._UpdateItem);
			}
		}
		// An empty mail list leaves the mailbox as it is.
		if (packet._Mails != null && packet._Mails.Length > 0)
		{
			engine.MailBoxManager.Refresh(packet._Mails);
		}
		if (packet._Levels != null && packet._Levels.Length > 0 && packet._Exps != null && packet._Exps.Length > 0)
		{
			// Only the last level and the last experience value are applied, and both arrays must
			// be non-empty; for example, levels {5, 6} with exps {120, 30} gives level 6 and 30
			// experience.
			engine.SetCreatureLevelExp(packet._Levels[packet._Levels.Length - 1], packet._Exps[packet._Exps.Length - 1]);
		}
		// A zero or negative value is never written, so this update cannot set skill points to
		// zero.
		if (packet.SkillPoints > 0)
		{
			inventory.CurrentSP = packet.SkillPoints;
		}
		if (packet._KingdomStoneInfos != null && packet._KingdomStoneInfos.Length > 0)
		{
			engine.KingdomStoneManager.UpdateStoneInfos(packet._KingdomStoneInfos);
		}
		if (packet._DispatchMapInfos != null)
		{
			foreach (ClientDispatchInfo dispatch in packet._DispatchMapInfos)
			{
				// Each entry's upsert is applied before its deletions.
				engine.DispatchManager.Upsert(dispatch._UpsertItem);
				if (dispatch._DeleteItem != null)
				{
					foreach (MapID mapID in dispatch._DeleteItem)
					{
						engine.DispatchManager.Delete(mapID);
					}
				}
			}
		}
		inventory.Refresh();
	}
}
