// Stand-in for the game's game server: the requests of item growth, crafting and storage, answered
// from the played character's items and stack items in the data file: an item's level-up (its
// cost and chance are the data file's ItemLevels), upgrade (its UpgradeMaterials and the
// ItemKinds' upgrade experience), value and option change (the ItemKinds' value range and gems,
// the OptionPool), a rune put in a socket, synthesis (SynthesisGold and SynthesisItems, a unique
// option of the OptionPool), making (the Recipes), the accessory picked for a choice mail, the
// item of the kind picked for a selected item mail (the SelectedItems), selling and disassembling
// (the ItemKinds' price and parts), the account's shared storage (its Storage and
// StorageStackItems) and the bag's expansion (for the data file's InventoryExpansionGem).
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;
using ServerLibrary.Packets.SharedStorage;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleItems(Connection connection, ServerData.Account account, IPacket packet)
		{
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			switch (packet.ID)
			{
				case PacketID.ItemLevelupRequest:
					connection.Send(LevelUp(account, character, (ItemLevelupRequestPacket)packet));
					return true;
				case PacketID.ItemUpgradeRequest:
					connection.Send(UpgradeItem(account, character, (ItemUpgradeRequestPacket)packet));
					return true;
				case PacketID.ItemValueChangeRequest:
					connection.Send(ChangeValue(account, character, (ItemValueChangeRequestPacket)packet));
					return true;
				case PacketID.ItemOptionChangeRequest:
					connection.Send(ChangeOptions(account, character, (ItemOptionChangeRequestPacket)packet));
					return true;
				case PacketID.ItemProducedRequest:
					connection.Send(MakeItem(account, character, (ItemProducedRequestPacket)packet));
					return true;
				case PacketID.SocketItemAppendRequest:
					connection.Send(AppendRune(character, (SocketItemAppendRequestPacket)packet));
					return true;
				case PacketID.ItemComposeRequest:
					connection.Send(Synthesize(account, character, (ItemComposeRequestPacket)packet));
					return true;
				case PacketID.AccessoriesSelectRequest:
					connection.Send(PickAccessory(account, character, (AccessoriesSelectRequestPacket)packet));
					return true;
				case PacketID.ItemSelectedRequest:
					connection.Send(PickSelectedItem(account, character, (ItemSelectedRequestPacket)packet));
					return true;
				case PacketID.ItemSellRequest:
					connection.Send(SellItem(account, character, (ItemSellRequestPacket)packet));
					return true;
				case PacketID.DisassembleRequest:
					connection.Send(DisassembleItem(character, (DisassembleRequestPacket)packet));
					return true;
				case PacketID.SharedStorageInfoRequest:
					SharedStorageInfoConfirmPacket storage = new SharedStorageInfoConfirmPacket();
					storage.Success = true;
					storage.InventoryItems = account.Storage.ConvertAll(ToInventoryItem).ToArray();
					storage.StackInventoryItems = ToStackItems(account.StorageStackItems);
					connection.Send(storage);
					return true;
				case PacketID.SharedStorageItemRequest:
					connection.Send(MoveToStorage(account, character, (SharedStorageItemRequestPacket)packet));
					return true;
				case PacketID.SharedStorageStackItemRequest:
					connection.Send(MoveToStorage(account, character, (SharedStorageStackItemRequestPacket)packet));
					return true;
				case PacketID.InventoryExpansionRequest:
					connection.Send(ExpandBag(account, character, (InventoryExpansionRequestPacket)packet));
					return true;
			}
			return false;
		}

		/// <summary>The character's (or the storage's) stack items as the client keeps them.</summary>
		static StackInventoryItem[] ToStackItems(ServerData.Character character)
		{
			return ToStackItems(character.StackItems);
		}

		static StackInventoryItem[] ToStackItems(Dictionary<int, int> counts)
		{
			List<StackInventoryItem> items = new List<StackInventoryItem>();
			foreach (KeyValuePair<int, int> item in counts)
				items.Add(new StackInventoryItem(new StackItemTableID(item.Key), item.Value));
			return items.ToArray();
		}

		static DynamicOption ToDynamicOption(ServerData.Option option)
		{
			return new DynamicOption { DynamicOptionValueID = new ItemDynamicOptionID(option.ValueID), OptionValuePosition = (byte)option.Position };
		}

		/// <summary>An option of the data file's pool at one of its values.</summary>
		ServerData.Option DrawOption()
		{
			ServerData.Option drawn = m_servers.Data.OptionPool[s_random.Next(m_servers.Data.OptionPool.Count)];
			return new ServerData.Option { ValueID = drawn.ValueID, Position = s_random.Next(drawn.Positions) };
		}

		ServerData.ItemKind Kind(ServerData.Item item)
		{
			return m_servers.Data.ItemKinds.Find(k => k.ItemTableID == item.ItemTableID);
		}

		/// <summary>Takes that many of a stack item; false (and nothing taken) when the character has fewer.</summary>
		static bool TakeStackItem(ServerData.Character character, StackItemTableID id, int count)
		{
			if (character.StackItems.GetValueOrDefault(id.RawValue) < count)
				return false;
			character.StackItems[id.RawValue] -= count;
			return true;
		}

		/// <summary>
		/// Pays the level's gold and stones, then raises the item's level at the level's success rate (a
		/// failure keeps the level); any result but Success is an error that the client shows.
		/// </summary>
		ItemLevelupConfirmPacket LevelUp(ServerData.Account account, ServerData.Character character, ItemLevelupRequestPacket request)
		{
			ItemLevelupConfirmPacket confirm = new ItemLevelupConfirmPacket();
			ServerData.Item item = character.Items.Find(i => i.ItemID == request.TargetItemID.RawValue);
			ServerData.ItemLevel level = item != null ? m_servers.Data.ItemLevels.Find(l => l.Level == item.Level) : null;
			confirm.TargetItemID = request.TargetItemID;
			if (level == null || account.Gold < level.Gold || !TakeStackItem(character, request.MaterialID_0, level.Stones))
			{
				confirm.Result = (ItemLevelupConfirmPacket.ResultType)1;
				confirm.MaterialStackItems = new MaterialStackItem[0];
				return confirm;
			}
			account.Gold -= level.Gold;
			MaterialStackItem stones = new MaterialStackItem { TargetItemTableID = request.MaterialID_0, Count = character.StackItems[request.MaterialID_0.RawValue] };
			bool success = s_random.Next(10000) < level.SuccessRate;
			if (success)
				item.Level++;
			confirm.Result = ItemLevelupConfirmPacket.ResultType.Success;
			confirm.LevelupResult = success ? ItemLevelupConfirmPacket.ItemLevelupResult.SUCCESS : ItemLevelupConfirmPacket.ItemLevelupResult.FAIL;
			confirm.MaterialStackItems = new[] { stones };
			confirm.CurrentGold = new Gold(account.Gold);
			confirm.ItemLevel = new ItemLevel((sbyte)item.Level);
			return confirm;
		}

		/// <summary>
		/// Gives the item the materials' experience for their gold; enough of it makes the item the
		/// next grade's (a new InventoryItem, same id), else only its experience grows.
		/// </summary>
		ItemUpgradeConfirmPacket UpgradeItem(ServerData.Account account, ServerData.Character character, ItemUpgradeRequestPacket request)
		{
			ItemUpgradeConfirmPacket confirm = new ItemUpgradeConfirmPacket();
			ServerData.Item item = character.Items.Find(i => i.ItemID == request.TargetItemID.RawValue);
			ServerData.ItemKind upgrade = item != null ? Kind(item) : null;
			int exp = 0, gold = 0;
			foreach (StackInventoryItem material in request.MaterialStackItems)
			{
				ServerData.Material rule = m_servers.Data.UpgradeMaterials.Find(m => m.StackItemID == material.StackItemTableID.RawValue);
				if (rule == null || character.StackItems.GetValueOrDefault(rule.StackItemID) < material.Count)
					upgrade = null;
				else
				{
					exp += rule.Exp * material.Count;
					gold += rule.Gold * material.Count;
				}
			}
			confirm.TargetItemID = request.TargetItemID;
			confirm.MaterialStackItems = request.MaterialStackItems;
			confirm.NewInventoryItem = new InventoryItem { ID = ItemID.Invalid };
			if (upgrade == null || upgrade.UpgradeExp == 0 || account.Gold < gold)
			{
				confirm.Result = (ItemUpgradeConfirmPacket.ResultType)1;
				confirm.MaterialStackItems = new StackInventoryItem[0];
				return confirm;
			}
			foreach (StackInventoryItem material in request.MaterialStackItems)
				TakeStackItem(character, material.StackItemTableID, material.Count);
			account.Gold -= gold;
			item.Exp += exp;
			for (; upgrade != null && upgrade.UpgradeExp > 0 && item.Exp >= upgrade.UpgradeExp; upgrade = Kind(item))
			{
				item.Exp -= upgrade.UpgradeExp;
				item.ItemTableID = upgrade.UpgradeItemTableID;
				confirm.NewInventoryItem = ToInventoryItem(item);
			}
			confirm.Result = ItemUpgradeConfirmPacket.ResultType.Success;
			confirm.CurrentGold = new Gold(account.Gold);
			confirm.ItemExp = new ItemExp(item.Exp);
			return confirm;
		}

		/// <summary>Rolls the item's value again within its kind's range, for one of the named stack item or for the kind's gems.</summary>
		ItemValueChangeConfirmPacket ChangeValue(ServerData.Account account, ServerData.Character character, ItemValueChangeRequestPacket request)
		{
			ItemValueChangeConfirmPacket confirm = new ItemValueChangeConfirmPacket();
			ServerData.Item item = character.Items.Find(i => i.ItemID == request.ItemID.RawValue);
			ServerData.ItemKind kind = item != null ? Kind(item) : null;
			confirm.ItemID = request.ItemID;
			bool paid = kind != null && (request.UseGem ? account.Gem >= kind.ValueChangeGem : TakeStackItem(character, request.StackItemTableID, 1));
			confirm.Result = paid ? ItemValueChangeConfirmPacket.ResultType.Success : (ItemValueChangeConfirmPacket.ResultType)1;
			if (paid)
			{
				if (request.UseGem)
					account.Gem -= kind.ValueChangeGem;
				item.Value = s_random.Next(kind.MinValue, kind.MaxValue + 1);
				confirm.ItemValue = item.Value;
			}
			confirm.StackInventoryItem = new StackInventoryItem(request.StackItemTableID, character.StackItems.GetValueOrDefault(request.StackItemTableID.RawValue));
			confirm.Gem = new Gem(account.Gem);
			return confirm;
		}

		/// <summary>
		/// Draws new options from the data file's pool for the options at the positions asked (all of
		/// them for a group change), for one of the named stack item or for the kind's gems.
		/// </summary>
		ItemOptionChangeConfirmPacket ChangeOptions(ServerData.Account account, ServerData.Character character, ItemOptionChangeRequestPacket request)
		{
			ItemOptionChangeConfirmPacket confirm = new ItemOptionChangeConfirmPacket();
			ServerData.Item item = character.Items.Find(i => i.ItemID == request.ItemID.RawValue);
			ServerData.ItemKind kind = item != null ? Kind(item) : null;
			confirm.ItemID = request.ItemID;
			bool paid = kind != null && (request.UseGem ? account.Gem >= kind.OptionChangeGem : TakeStackItem(character, request.StackItemTableID, 1));
			confirm.Result = paid ? ItemOptionChangeConfirmPacket.ResultType.Success : (ItemOptionChangeConfirmPacket.ResultType)1;
			if (paid)
			{
				if (request.UseGem)
					account.Gem -= kind.OptionChangeGem;
				for (int i = 0; i < item.Options.Count; i++)
				{
					if (request.ChangeType != ItemOptionChangeRequestPacket.OptionChangeType.Select || Array.IndexOf(request.OptionPositions, (byte)i) >= 0)
					{
						item.Options[i] = DrawOption();
					}
				}
			}
			confirm.dynamicOptions = item != null ? item.Options.ConvertAll(ToDynamicOption).ToArray() : new DynamicOption[0];
			confirm.StackInventoryItem = new StackInventoryItem(request.StackItemTableID, character.StackItems.GetValueOrDefault(request.StackItemTableID.RawValue));
			confirm.Gem = new Gem(account.Gem);
			return confirm;
		}

		/// <summary>Puts the character's unworn item into the account's storage, or takes one out to the character.</summary>
		SharedStorageItemConfirmPacket MoveToStorage(ServerData.Account account, ServerData.Character character, SharedStorageItemRequestPacket request)
		{
			SharedStorageItemConfirmPacket confirm = new SharedStorageItemConfirmPacket();
			bool put = request.SharedStorageType == SharedStorageType.PUT;
			List<ServerData.Item> from = put ? character.Items : account.Storage;
			ServerData.Item item = from.Find(i => i.ItemID == request.ItemID.RawValue && !i.Equip);
			confirm.SharedStorageType = request.SharedStorageType;
			confirm.ItemID = request.ItemID;
			confirm.Result = item != null ? SharedStorageItemConfirmPacket.ResultType.Success : (SharedStorageItemConfirmPacket.ResultType)1;
			if (item != null)
			{
				from.Remove(item);
				(put ? account.Storage : character.Items).Add(item);
				confirm.InventoryItem = ToInventoryItem(item);
			}
			return confirm;
		}

		/// <summary>Moves that many of a stack item between the character and the storage; the confirm gives both counts.</summary>
		SharedStorageStackItemConfirmPacket MoveToStorage(ServerData.Account account, ServerData.Character character, SharedStorageStackItemRequestPacket request)
		{
			SharedStorageStackItemConfirmPacket confirm = new SharedStorageStackItemConfirmPacket();
			bool put = request.SharedStorageType == SharedStorageType.PUT;
			Dictionary<int, int> from = put ? character.StackItems : account.StorageStackItems;
			Dictionary<int, int> to = put ? account.StorageStackItems : character.StackItems;
			int id = request.StackItemTableID.RawValue;
			bool moved = request.StackCount > 0 && from.GetValueOrDefault(id) >= request.StackCount;
			if (moved)
			{
				from[id] -= request.StackCount;
				to[id] = to.GetValueOrDefault(id) + request.StackCount;
			}
			confirm.Result = moved ? SharedStorageStackItemConfirmPacket.ResultType.Success : (SharedStorageStackItemConfirmPacket.ResultType)1;
			confirm.SharedStorageType = request.SharedStorageType;
			confirm.StackItemTableID = request.StackItemTableID;
			confirm.StackCount = character.StackItems.GetValueOrDefault(id);
			confirm.StorageStackCount = account.StorageStackItems.GetValueOrDefault(id);
			return confirm;
		}

		/// <summary>Grows the character's bag by one expansion for the data file's gems; the confirm gives the expansions and the gems left.</summary>
		InventoryExpansionConfirmPacket ExpandBag(ServerData.Account account, ServerData.Character character, InventoryExpansionRequestPacket request)
		{
			InventoryExpansionConfirmPacket confirm = new InventoryExpansionConfirmPacket();
			bool paid = request.ExpansionType == ExpansionType.EXPANSION_TYPE_ITEM && account.Gem >= m_servers.Data.InventoryExpansionGem;
			confirm.Result = paid ? InventoryExpansionConfirmPacket.ResultType.Success : (InventoryExpansionConfirmPacket.ResultType)1;
			if (paid)
			{
				account.Gem -= m_servers.Data.InventoryExpansionGem;
				character.ExpansionCount++;
			}
			confirm.ExpansionCount = (byte)character.ExpansionCount;
			confirm.Gem = new Gem(account.Gem);
			return confirm;
		}

		/// <summary>The character's unworn item of a kind the data file prices (or breaks down), taken out; null when there is none.</summary>
		ServerData.ItemKind TakeItem(ServerData.Character character, ItemID itemID, Predicate<ServerData.ItemKind> can)
		{
			ServerData.Item item = character.Items.Find(i => i.ItemID == itemID.RawValue && !i.Equip);
			ServerData.ItemKind kind = item != null ? Kind(item) : null;
			if (kind == null || !can(kind))
				return null;
			character.Items.Remove(item);
			return kind;
		}

		/// <summary>Sells the item for its kind's price; the update takes it out of the bag and gives the gold.</summary>
		ItemSellConfirmPacket SellItem(ServerData.Account account, ServerData.Character character, ItemSellRequestPacket request)
		{
			ItemSellConfirmPacket confirm = new ItemSellConfirmPacket();
			ServerData.ItemKind kind = TakeItem(character, request.ItemID, k => k.SellPrice > 0);
			confirm.Result = kind != null ? ItemSellConfirmPacket.ResultType.Success : (ItemSellConfirmPacket.ResultType)1;
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket();
			if (kind != null)
			{
				account.Gold += kind.SellPrice;
				confirm._ClientUpdater._Golds = new[] { new ClientUpdaterGold { _UpdateGold = new Gold(kind.SellPrice), _TotalGold = new Gold(account.Gold) } };
				confirm._ClientUpdater._Items = new[] { new ClientUpdaterItem { _DeleteItem = new[] { request.ItemID } } };
			}
			return confirm;
		}

		/// <summary>Breaks the item down into its kind's stack items; the confirm gives what was added and the new totals.</summary>
		DisassembleConfirmPacket DisassembleItem(ServerData.Character character, DisassembleRequestPacket request)
		{
			DisassembleConfirmPacket confirm = new DisassembleConfirmPacket();
			ServerData.ItemKind kind = TakeItem(character, request.ItemID, k => k.Disassemble.Count > 0);
			confirm.Result = kind != null ? DisassembleConfirmPacket.ResultType.Success : (DisassembleConfirmPacket.ResultType)1;
			List<StackInventoryItem> offsets = new List<StackInventoryItem>(), totals = new List<StackInventoryItem>();
			foreach (KeyValuePair<int, int> part in kind != null ? kind.Disassemble : new Dictionary<int, int>())
			{
				character.StackItems[part.Key] = character.StackItems.GetValueOrDefault(part.Key) + part.Value;
				offsets.Add(new StackInventoryItem(new StackItemTableID(part.Key), part.Value));
				totals.Add(new StackInventoryItem(new StackItemTableID(part.Key), character.StackItems[part.Key]));
			}
			confirm.OffsetStackItems = offsets.ToArray();
			confirm.TotalStackItems = totals.ToArray();
			return confirm;
		}

		/// <summary>
		/// Makes the recipe's item from the seed item for its gold and materials, with the options
		/// picked (their places in the recipe's list); the seed goes.
		/// </summary>
		ItemProducedConfirmPacket MakeItem(ServerData.Account account, ServerData.Character character, ItemProducedRequestPacket request)
		{
			ItemProducedConfirmPacket confirm = new ItemProducedConfirmPacket();
			ServerData.Recipe recipe = m_servers.Data.Recipes.Find(r => r.ItemProducedID == request.ItemProducedID);
			ServerData.Item seed = character.Items.Find(i => i.ItemID == request.SeedItemID.RawValue && !i.Equip);
			bool can = recipe != null && seed != null && account.Gold >= recipe.Gold;
			foreach (KeyValuePair<int, int> material in recipe != null ? recipe.Materials : new Dictionary<int, int>())
				can &= character.StackItems.GetValueOrDefault(material.Key) >= material.Value;
			confirm.Result = can ? ItemProducedConfirmPacket.ResultType.Success : (ItemProducedConfirmPacket.ResultType)1;
			confirm.SeedItemID = request.SeedItemID;
			confirm.ItemMaterialIDs = new ItemID[0];
			confirm.StackInventoryItems = new StackInventoryItem[0];
			List<StackInventoryItem> materials = new List<StackInventoryItem>();
			if (can)
			{
				account.Gold -= recipe.Gold;
				foreach (KeyValuePair<int, int> material in recipe.Materials)
				{
					TakeStackItem(character, new StackItemTableID(material.Key), material.Value);
					materials.Add(new StackInventoryItem(new StackItemTableID(material.Key), character.StackItems[material.Key]));
				}
				ServerData.Item made = new ServerData.Item { ItemID = NewItemID(account), ItemTableID = recipe.ItemTableID, EquipIndex = seed.EquipIndex, Level = seed.Level, Value = seed.Value };
				ServerData.ItemKind kind = Kind(made);
				if (kind != null)
					made.Value = s_random.Next(kind.MinValue, kind.MaxValue + 1);
				character.Items.Remove(seed);
				foreach (byte place in request.SelectPoss)
					made.Options.Add(new ServerData.Option { ValueID = recipe.Options[place] });
				character.Items.Add(made);
				confirm.InventoryItems = new[] { ToInventoryItem(made) };
			}
			confirm.MaterialInfos = materials.ToArray();
			confirm.InventoryItems = confirm.InventoryItems ?? new InventoryItem[0];
			confirm.Gold = new Gold(account.Gold);
			confirm.Gem = new Gem(account.Gem);
			return confirm;
		}

		/// <summary>Puts one of the named rune into the item's empty socket at that place.</summary>
		SocketItemAppendConfirmPacket AppendRune(ServerData.Character character, SocketItemAppendRequestPacket request)
		{
			SocketItemAppendConfirmPacket confirm = new SocketItemAppendConfirmPacket();
			ServerData.Item item = character.Items.Find(i => i.ItemID == request.ItemID.RawValue);
			bool empty = item != null && request.AppendPos >= 0 && (request.AppendPos >= item.Sockets.Count || item.Sockets[request.AppendPos] < 0);
			bool put = empty && TakeStackItem(character, request.StackItemTableID, 1);
			confirm.Result = put ? SocketItemAppendConfirmPacket.ResultType.Success : (SocketItemAppendConfirmPacket.ResultType)1;
			if (put)
			{
				while (item.Sockets.Count <= request.AppendPos)
					item.Sockets.Add(-1);
				item.Sockets[request.AppendPos] = request.StackItemTableID.RawValue;
			}
			confirm.InventoryItem = item != null ? ToInventoryItem(item) : new InventoryItem { ID = ItemID.Invalid };
			confirm.StackInventoryItem = new StackInventoryItem(request.StackItemTableID, character.StackItems.GetValueOrDefault(request.StackItemTableID.RawValue));
			return confirm;
		}

		/// <summary>Takes the unworn items named and the data file's synthesis gold, and gives one of its synthesis items.</summary>
		ItemComposeConfirmPacket Synthesize(ServerData.Account account, ServerData.Character character, ItemComposeRequestPacket request)
		{
			ItemComposeConfirmPacket confirm = new ItemComposeConfirmPacket();
			List<ServerData.Item> items = character.Items.FindAll(i => !i.Equip && Array.Exists(request.ItemID, id => id.RawValue == i.ItemID));
			bool can = items.Count == request.ItemID.Length && items.Count > 0 && account.Gold >= m_servers.Data.SynthesisGold;
			confirm.ResultCode = can ? ItemComposeConfirmPacket.ResultType.Success : (ItemComposeConfirmPacket.ResultType)1;
			ServerData.Item made = new ServerData.Item();
			if (can)
			{
				account.Gold -= m_servers.Data.SynthesisGold;
				made.ItemID = NewItemID(account);
				character.Items.RemoveAll(items.Contains);
				made.ItemTableID = m_servers.Data.SynthesisItems[s_random.Next(m_servers.Data.SynthesisItems.Count)];
				ServerData.ItemKind kind = Kind(made);
				made.Value = kind != null ? s_random.Next(kind.MinValue, kind.MaxValue + 1) : items[0].Value;
				made.LegendOptions.Add(DrawOption());
				character.Items.Add(made);
			}
			confirm.InventoryItem = ToInventoryItem(made);
			confirm.Gold = new Gold(account.Gold);
			return confirm;
		}

		/// <summary>Gives the item picked for the account's accessory choice mail; the mail goes.</summary>
		AccessoriesSelectConfirmPacket PickAccessory(ServerData.Account account, ServerData.Character character, AccessoriesSelectRequestPacket request)
		{
			AccessoriesSelectConfirmPacket confirm = new AccessoriesSelectConfirmPacket();
			ServerData.Mail mail = account.Mail.Find(m => m.MailNO == request.MailNO && (MailType)m.MailType == MailType.JewerlySelection);
			confirm.Result = mail != null ? AccessoriesSelectConfirmPacket.ResultType.Success : (AccessoriesSelectConfirmPacket.ResultType)1;
			ServerData.Item item = new ServerData.Item { ItemTableID = request.ItemTableID.RawValue, Level = 1 };
			if (mail != null)
			{
				account.Mail.Remove(mail);
				item.ItemID = NewItemID(account);
				character.Items.Add(item);
			}
			confirm.InventoryItem = ToInventoryItem(item);
			return confirm;
		}

		/// <summary>Gives the item of the kind picked for the account's selected item mail (the data file's SelectedItems of the mail's value); the mail goes.</summary>
		ItemSelectedConfirmPacket PickSelectedItem(ServerData.Account account, ServerData.Character character, ItemSelectedRequestPacket request)
		{
			ItemSelectedConfirmPacket confirm = new ItemSelectedConfirmPacket();
			ServerData.Mail mail = account.Mail.Find(m => m.MailNO == request.MailNO && (MailType)m.MailType == MailType.SelectedItem);
			ServerData.SelectedItem choice = mail != null ? m_servers.Data.SelectedItems.Find(s => s.SelectedItemID == mail.Value) : null;
			ServerData.Item picked = choice != null ? choice.Items.GetValueOrDefault(request.ItemType.ToString()) : null;
			confirm.Result = picked != null ? ItemSelectedConfirmPacket.ResultType.Success : (ItemSelectedConfirmPacket.ResultType)1;
			ServerData.Item item = new ServerData.Item();
			if (picked != null)
			{
				account.Mail.Remove(mail);
				item = new ServerData.Item { ItemID = NewItemID(account), ItemTableID = picked.ItemTableID, EquipIndex = picked.EquipIndex, Level = 1, Value = picked.Value };
				character.Items.Add(item);
			}
			confirm.InventoryItem = ToInventoryItem(item);
			return confirm;
		}

		/// <summary>An item id that none of the account's items (its characters' and its storage's) has.</summary>
		static long NewItemID(ServerData.Account account)
		{
			long id = 0;
			foreach (ServerData.Character character in account.Characters)
				foreach (ServerData.Item item in character.Items)
					id = Math.Max(id, item.ItemID);
			foreach (ServerData.Item item in account.Storage)
				id = Math.Max(id, item.ItemID);
			return id + 1;
		}
	}
}
