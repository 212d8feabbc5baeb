// Stand-in for the game's game server: the requests of the bag's stack items, answered from the
// played character's stack items and the data file's StackKinds: a sale (the kind's price), a
// potion worn in its slot or taken off, a buff item used (its timed option), a rune upgraded (to
// the kind's rune, for its honor) or composed (two runes into one of their group, for its gold),
// and a potion used in battle (UseHpPotion, which has no answer).
using System;
using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleStackItems(Connection connection, ServerData.Account account, IPacket packet)
		{
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			switch (packet.ID)
			{
				case PacketID.StackItemSellRequest:
					connection.Send(SellStackItem(account, character, (StackItemSellRequestPacket)packet));
					return true;
				case PacketID.StackItemEquipRequest:
					connection.Send(EquipPotion(character, (StackItemEquipRequestPacket)packet));
					return true;
				case PacketID.UseBuffItemRequest:
					connection.Send(UseBuffItem(character, (UseBuffItemRequestPacket)packet));
					return true;
				case PacketID.RuneUpgradeRequest:
					connection.Send(UpgradeRune(account, character, (RuneUpgradeRequestPacket)packet));
					return true;
				case PacketID.RuneChangeRequest:
					connection.Send(ComposeRune(account, character, (RuneChangeRequestPacket)packet));
					return true;
				case PacketID.UseHpPotion:
					TakeStackItem(character, new StackItemTableID(character.EquipPotion), ((UseHpPotionPacket)packet).Value);
					return true;
			}
			return false;
		}

		ServerData.StackKind StackKind(StackItemTableID id)
		{
			return m_servers.Data.StackKinds.Find(k => k.StackItemTableID == id.RawValue);
		}

		/// <summary>Sells that many of each stack item named for its kind's price; the confirm gives the count sold and the gold.</summary>
		StackItemSellConfirmPacket SellStackItem(ServerData.Account account, ServerData.Character character, StackItemSellRequestPacket request)
		{
			StackItemSellConfirmPacket confirm = new StackItemSellConfirmPacket();
			bool sold = request.StackCount > 0 && request.StackItemTableIDs.Length > 0;
			foreach (StackItemTableID id in request.StackItemTableIDs)
				sold &= StackKind(id) != null && StackKind(id).SellPrice > 0 && character.StackItems.GetValueOrDefault(id.RawValue) >= request.StackCount;
			confirm.Result = sold ? StackItemSellConfirmPacket.ResultType.Success : (StackItemSellConfirmPacket.ResultType)1;
			confirm._ClientUpdater = new ClientUpdaterNotifyPacket();
			if (sold)
			{
				int gold = 0;
				foreach (StackItemTableID id in request.StackItemTableIDs)
				{
					TakeStackItem(character, id, request.StackCount);
					gold += StackKind(id).SellPrice * request.StackCount;
				}
				account.Gold += gold;
				confirm.StackCount = request.StackCount;
				confirm._ClientUpdater._Golds = new[] { new ClientUpdaterGold { _UpdateGold = new Gold(gold), _TotalGold = new Gold(account.Gold) } };
			}
			return confirm;
		}

		/// <summary>Records the potion held as worn in the slot (an invalid id: the slot emptied).</summary>
		StackItemEquipConfirmPacket EquipPotion(ServerData.Character character, StackItemEquipRequestPacket request)
		{
			StackItemEquipConfirmPacket confirm = new StackItemEquipConfirmPacket();
			int id = request.StackItemTableID.RawValue;
			bool worn = request.StackItemTableID == StackItemTableID.Invalid || character.StackItems.GetValueOrDefault(id) > 0;
			confirm.Result = worn ? StackItemEquipConfirmPacket.ResultType.Success : (StackItemEquipConfirmPacket.ResultType)1;
			if (worn && request.TargetSlotIndex == StackItemEquipSlotIndex.STACK_ITEM_EQUIP_SLOT_INDEX_SPECIAL)
				character.EquipSpecialPotion = id;
			else if (worn)
				character.EquipPotion = id;
			return confirm;
		}

		/// <summary>Takes one of the buff item; the confirm gives its kind's timed option and the count left.</summary>
		UseBuffItemConfirmPacket UseBuffItem(ServerData.Character character, UseBuffItemRequestPacket request)
		{
			UseBuffItemConfirmPacket confirm = new UseBuffItemConfirmPacket();
			ServerData.StackKind kind = StackKind(request.StackItemTableID);
			bool used = kind != null && kind.BuffOption != null && TakeStackItem(character, request.StackItemTableID, 1);
			confirm.Result = used ? UseBuffItemConfirmPacket.ResultType.Success : (UseBuffItemConfirmPacket.ResultType)1;
			confirm.TimeOptionInfos = new TimeOptionInfo[0];
			if (used)
			{
				confirm.TimeOptionInfos = new[] { new TimeOptionInfo { OptionType = Enum.Parse<OptionType>(kind.BuffOption), TimeOptionStamp = TimeOptionStamp.Item, OptionValue = kind.BuffValue,
					RemainSec = kind.BuffSeconds, EndTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + kind.BuffSeconds } };
			}
			confirm.StackInventoryItem = new StackInventoryItem(request.StackItemTableID, character.StackItems.GetValueOrDefault(request.StackItemTableID.RawValue));
			return confirm;
		}

		/// <summary>Whether the character holds the stack items named (one each, a repeated id once a time).</summary>
		static bool Holds(ServerData.Character character, IEnumerable<StackItemTableID> ids)
		{
			Dictionary<int, int> needed = new Dictionary<int, int>();
			foreach (StackItemTableID id in ids)
				needed[id.RawValue] = needed.GetValueOrDefault(id.RawValue) + 1;
			foreach (KeyValuePair<int, int> need in needed)
			{
				if (character.StackItems.GetValueOrDefault(need.Key) < need.Value)
					return false;
			}
			return true;
		}

		/// <summary>Takes the rune and its materials and the kind's honor, and gives one of the rune it upgrades to.</summary>
		RuneUpgradeConfirmPacket UpgradeRune(ServerData.Account account, ServerData.Character character, RuneUpgradeRequestPacket request)
		{
			RuneUpgradeConfirmPacket confirm = new RuneUpgradeConfirmPacket();
			ServerData.StackKind kind = StackKind(request.StackItemTableID);
			List<StackItemTableID> taken = new List<StackItemTableID>(request.MaterialStackItemTableIDs) { request.StackItemTableID };
			bool upgraded = kind != null && kind.UpgradeStackItemTableID > 0 && account.HonorPoint >= kind.UpgradeHonor && Holds(character, taken);
			confirm.Result = upgraded ? RuneUpgradeConfirmPacket.ResultType.Success : (RuneUpgradeConfirmPacket.ResultType)1;
			confirm.StackItemTableID = request.StackItemTableID;
			confirm.MaterialStackItemTableIDs = request.MaterialStackItemTableIDs;
			confirm.NewUpgradeStackItemTableID = StackItemTableID.Invalid;
			if (upgraded)
			{
				foreach (StackItemTableID id in taken)
					TakeStackItem(character, id, 1);
				account.HonorPoint -= kind.UpgradeHonor;
				character.StackItems[kind.UpgradeStackItemTableID] = character.StackItems.GetValueOrDefault(kind.UpgradeStackItemTableID) + 1;
				confirm.NewUpgradeStackItemTableID = new StackItemTableID(kind.UpgradeStackItemTableID);
				confirm.NewUpgradeStackItemCount = character.StackItems[kind.UpgradeStackItemTableID];
			}
			confirm.HonorPoint = account.HonorPoint;
			confirm.Gold = new Gold(account.Gold);
			return confirm;
		}

		/// <summary>Takes the two runes (of one compose group) and the kind's gold, and gives one rune of the group at random.</summary>
		RuneChangeConfirmPacket ComposeRune(ServerData.Account account, ServerData.Character character, RuneChangeRequestPacket request)
		{
			RuneChangeConfirmPacket confirm = new RuneChangeConfirmPacket();
			ServerData.StackKind kind = StackKind(request.StackItemTableID);
			ServerData.StackKind target = StackKind(request.TargetStackItemTableID);
			bool composed = kind != null && target != null && kind.ComposeGroup > 0 && target.ComposeGroup == kind.ComposeGroup && account.Gold >= kind.ComposeGold
				&& Holds(character, new[] { request.StackItemTableID, request.TargetStackItemTableID });
			confirm.Result = composed ? RuneChangeConfirmPacket.ResultType.Success : (RuneChangeConfirmPacket.ResultType)1;
			confirm.StackItemTableID = request.StackItemTableID;
			confirm.TargetStackItemTableID = request.TargetStackItemTableID;
			confirm.ChangeStackItemTableID = StackItemTableID.Invalid;
			if (composed)
			{
				TakeStackItem(character, request.StackItemTableID, 1);
				TakeStackItem(character, request.TargetStackItemTableID, 1);
				account.Gold -= kind.ComposeGold;
				List<ServerData.StackKind> group = m_servers.Data.StackKinds.FindAll(k => k.ComposeGroup == kind.ComposeGroup);
				int made = group[s_random.Next(group.Count)].StackItemTableID;
				character.StackItems[made] = character.StackItems.GetValueOrDefault(made) + 1;
				confirm.ChangeStackItemTableID = new StackItemTableID(made);
				confirm.ChangeStackItemCount = character.StackItems[made];
			}
			confirm.Gold = new Gold(account.Gold);
			return confirm;
		}
	}
}
