// Stand-in for the game's game server: the requests of item growth, crafting and storage, answered
// from the played character's items and stack items in the data file: an item's level-up (its
// cost and chance are the data file's ItemLevels).
using System;
using System.Collections.Generic;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public partial class GameServer
	{
		static readonly Random s_random = new Random();

		bool HandleItems(Connection connection, ServerData.Account account, IPacket packet)
		{
			ServerData.Character character = account.Characters.Find(c => c.ClassID == account.ClassID);
			switch (packet.ID)
			{
				case PacketID.ItemLevelupRequest:
					connection.Send(LevelUp(account, character, (ItemLevelupRequestPacket)packet));
					return true;
			}
			return false;
		}

		/// <summary>The character's stack items as the client keeps them.</summary>
		static StackInventoryItem[] ToStackItems(ServerData.Character character)
		{
			List<StackInventoryItem> items = new List<StackInventoryItem>();
			foreach (KeyValuePair<int, int> item in character.StackItems)
				items.Add(new StackInventoryItem(new StackItemTableID(item.Key), item.Value));
			return items.ToArray();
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
	}
}
