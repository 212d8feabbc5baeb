/*
 * Serializes each of these packet types into a shared Writer, one private static WriteStream
 * overload per type, and every overload follows the same shape. It calls ReserveHeaderSpace,
 * writes the packet's ID cast to short, then writes the payload fields one after another. Each
 * field goes through another WriteStream overload, chosen at compile time by that field's static
 * type, so nested structures and collections land in the same buffer. It finishes with
 * WriteHeader. The Writer is the only state involved, and the order of the field calls in each
 * method is the order of the fields in the output.
 */
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

    internal static partial class PacketWriter
    {
        /// <summary>
        /// Writes the result, the new maximum open-slot count and the client updater, in that
        /// order, after the ID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxOpenSlotExpansionConfirmPacket val)
        {
            // ReserveHeaderSpace is called before anything is written and WriteHeader only after
            // the last field. Every overload in this class keeps that bracket, so the reserved
            // header space comes ahead of the ID and payload, and WriteHeader runs once the whole
            // body exists.
            writer.ReserveHeaderSpace();
            // The cast selects the short overload of Write, so the ID is written as a 16-bit value
            // whatever type ID is declared with. Any ID outside -32768 to 32767 would not come
            // through the cast unchanged.
            writer.Write((short)val.ID);
            // This method writes no names or markers between fields, so a reader has to take the
            // fields back in exactly this order. Reordering, inserting or removing a call changes
            // the layout for every receiver of this packet.
            PacketWriter.WriteStream(writer, val._Result);
            PacketWriter.WriteStream(writer, val._OpenSlotMaxCount);
            PacketWriter.WriteStream(writer, val._ClientUpdater);
            writer.WriteHeader();
        }

        /// <summary>
        /// Carries the sort number followed by the request key.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxOpenStartRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val._SortNum);
            PacketWriter.WriteStream(writer, val.RequestKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Result first, then the client updater.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxOpenStartConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val._Result);
            PacketWriter.WriteStream(writer, val._ClientUpdater);
            writer.WriteHeader();
        }

        /// <summary>
        /// Uses the same two-field layout as TreasureBoxOpenStartConfirmPacket, result then client
        /// updater. The two packets differ only in the ID written before them.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxRewardNotifyPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val._Result);
            PacketWriter.WriteStream(writer, val._ClientUpdater);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes NetID, TriggerID and InteractionCount.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TriggerInvoketPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.TriggerID);
            PacketWriter.WriteStream(writer, val.InteractionCount);
            writer.WriteHeader();
        }

        /// <summary>
        /// Matches the TriggerInvoketPacket layout for its first two fields. It then inserts
        /// PermitSameKey before InteractionCount, so the two packets stop sharing a layout after
        /// TriggerID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TriggerRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.TriggerID);
            PacketWriter.WriteStream(writer, val.PermitSameKey);
            PacketWriter.WriteStream(writer, val.InteractionCount);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes NetID, then Position, then RotationY, and TurnType last.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TurnPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.Position);
            PacketWriter.WriteStream(writer, val.RotationY);
            PacketWriter.WriteStream(writer, val.TurnType);
            writer.WriteHeader();
        }

        /// <summary>
        /// Single-field payload holding only TutorialSequence.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TutorialSequenceNotifyPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.TutorialSequence);
            writer.WriteHeader();
        }

        /// <summary>
        /// Same NetID-then-Value layout as the MP and special potion overloads below. Only the
        /// written ID separates the three.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UseHpPotionPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.Value);
            writer.WriteHeader();
        }

        /// <summary>
        /// Identical in shape to UseHpPotionPacket; only the ID differs.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UseMpPotionPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.Value);
            writer.WriteHeader();
        }

        /// <summary>
        /// Third overload with the NetID-then-Value layout.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UseSpecialPotionPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.Value);
            writer.WriteHeader();
        }

        /// <summary>
        /// Success is written before NetID, so a reader gets the outcome flag first.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AuthorizeVillageConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Success);
            PacketWriter.WriteStream(writer, val.NetID);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes five fields: the user, the instant key and the village, followed by the position
        /// and the Y rotation.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AuthorizeVillageRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.UserID);
            PacketWriter.WriteStream(writer, val.InstantKey);
            PacketWriter.WriteStream(writer, val.VillageID);
            PacketWriter.WriteStream(writer, val.Position);
            PacketWriter.WriteStream(writer, val.RotationY);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes NetID, then State, MapID and MatchRoomID. VillageUserEnterPacket writes the same
        /// last three fields in the same relative order after PlayerInfo.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageChangeOtherUserStatePacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.State);
            PacketWriter.WriteStream(writer, val.MapID);
            PacketWriter.WriteStream(writer, val.MatchRoomID);
            writer.WriteHeader();
        }

        /// <summary>
        /// Carries only State, with no NetID, unlike VillageChangeOtherUserStatePacket.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageChangeUserStatePacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.State);
            writer.WriteHeader();
        }

        /// <summary>
        /// Carries only the VillageID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageChatHistoryRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.VillageID);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes seven fields: three identifiers, then NetID, then the Name and Msg text, and
        /// RegDate last. This same sequence is what VillageChatHistoryConfirmPacket emits for its
        /// nested chat value if that value resolves to this overload.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageChatPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.UserID);
            PacketWriter.WriteStream(writer, val.ClassID);
            PacketWriter.WriteStream(writer, val.ChatTitleID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.Name);
            PacketWriter.WriteStream(writer, val.Msg);
            PacketWriter.WriteStream(writer, val.RegDate);
            writer.WriteHeader();
        }

        /// <summary>
        /// Its field sequence matches VillageMoveConfirmPacket except that the first field here is
        /// Success rather than Result. Address, port, village and instant key follow in the same
        /// order in both.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Success);
            PacketWriter.WriteStream(writer, val.VillageIP);
            PacketWriter.WriteStream(writer, val.VillagePort);
            PacketWriter.WriteStream(writer, val.VillageID);
            PacketWriter.WriteStream(writer, val.InstantKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Has no payload. The output holds only the reserved header and the ID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageGetUserListRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            writer.WriteHeader();
        }

        /// <summary>
        /// UserInfos is written with a single call. How its count and elements are laid out is left
        /// to the overload that matches its type.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageGetUserListConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.UserInfos);
            writer.WriteHeader();
        }

        /// <summary>
        /// VillageID followed by the request key.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageMoveRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.VillageID);
            PacketWriter.WriteStream(writer, val.RequestKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Result first, then the same address, port, village and key sequence as
        /// VillageConfirmPacket.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageMoveConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Result);
            PacketWriter.WriteStream(writer, val.VillageIP);
            PacketWriter.WriteStream(writer, val.VillagePort);
            PacketWriter.WriteStream(writer, val.VillageID);
            PacketWriter.WriteStream(writer, val.InstantKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Another packet with no payload beyond the header bracket and the ID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            writer.WriteHeader();
        }

        /// <summary>
        /// Carries only Msg. The sender's identity and name do not appear in this payload, unlike
        /// in VillageChatPacket.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageSendChatPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Msg);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes six fields. PlayerInfo comes first, then state, map and match room, then position
        /// and rotation.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserEnterPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.PlayerInfo);
            PacketWriter.WriteStream(writer, val.State);
            PacketWriter.WriteStream(writer, val.MapID);
            PacketWriter.WriteStream(writer, val.MatchRoomID);
            PacketWriter.WriteStream(writer, val.Position);
            PacketWriter.WriteStream(writer, val.Rotation);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes NetID, then GuildName, then GuildEmblemMiniInfo.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserGuildNameChangedPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.GuildName);
            PacketWriter.WriteStream(writer, val.GuildEmblemMiniInfo);
            writer.WriteHeader();
        }

        /// <summary>
        /// NetID followed by the EquipItems collection.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserItemChangedPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.EquipItems);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes six fields. The two name fields come before the InventoryItems collection, and
        /// ItemMessageType is last.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserItemMessagePacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.UserID);
            PacketWriter.WriteStream(writer, val.ClassID);
            PacketWriter.WriteStream(writer, val.UserName);
            PacketWriter.WriteStream(writer, val.CreatureName);
            PacketWriter.WriteStream(writer, val.InventoryItems);
            PacketWriter.WriteStream(writer, val.ItemMessageType);
            writer.WriteHeader();
        }

        /// <summary>
        /// NetID followed by the KingdomStoneLevelInfos collection.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserKingdomStoneChangedPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.KingdomStoneLevelInfos);
            writer.WriteHeader();
        }

        /// <summary>
        /// Carries only the NetID of the departing user.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserLeavePacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            writer.WriteHeader();
        }

        /// <summary>
        /// NetID then Level.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserLevelChangedPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.Level);
            writer.WriteHeader();
        }

        /// <summary>
        /// NetID then RoyalRank.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserRoyalRankChangedPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.RoyalRank);
            writer.WriteHeader();
        }

        /// <summary>
        /// NetID then TitleTableID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageUserTitleChangedPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.NetID);
            PacketWriter.WriteStream(writer, val.TitleTableID);
            writer.WriteHeader();
        }

        /// <summary>
        /// The body is a single value, written through whichever overload matches the declared type
        /// of the VillageChatPacket member. If that type is the packet class, the nested write adds
        /// its own header bracket and ID inside this packet's body.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.VillageChatHistoryConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.VillageChatPacket);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes Result, then Gem, Gold and HonorPoint in that order, then MailBoxInfos. Gem comes
        /// before Gold here, while WeekdayDungeonEndConfirmPacket writes Gold before Gem.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekRewardConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Result);
            PacketWriter.WriteStream(writer, val.Gem);
            PacketWriter.WriteStream(writer, val.Gold);
            PacketWriter.WriteStream(writer, val.HonorPoint);
            PacketWriter.WriteStream(writer, val.MailBoxInfos);
            writer.WriteHeader();
        }

        /// <summary>
        /// RankType followed by the request key.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekRewardRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.RankType);
            PacketWriter.WriteStream(writer, val.RequestKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes eleven fields, the longest layout in this class. It starts with Result and the
        /// clear flag, then currencies in Gold, Gem, HonorPoint order, then the two item
        /// collections.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekdayDungeonEndConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Result);
            PacketWriter.WriteStream(writer, val.IsStageCleared);
            PacketWriter.WriteStream(writer, val.Gold);
            PacketWriter.WriteStream(writer, val.Gem);
            PacketWriter.WriteStream(writer, val.HonorPoint);
            PacketWriter.WriteStream(writer, val.InventoryItems);
            PacketWriter.WriteStream(writer, val.StackInventoryItems);
            // RestSeconds comes between the item collections and the two potion stacks.
            // GachaResult is written last.
            PacketWriter.WriteStream(writer, val.RestSeconds);
            PacketWriter.WriteStream(writer, val.PotionStackItem);
            PacketWriter.WriteStream(writer, val.PotionStackItem2);
            PacketWriter.WriteStream(writer, val.GachaResult);
            writer.WriteHeader();
        }

        /// <summary>
        /// The clear flag, Gold, BattleResult and PlayTimeSec come first, with RequestKey last.
        /// This request-key-last placement also appears in the other request overloads.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekdayDungeonEndRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.IsClear);
            PacketWriter.WriteStream(writer, val.Gold);
            PacketWriter.WriteStream(writer, val.BattleResult);
            PacketWriter.WriteStream(writer, val.PlayTimeSec);
            PacketWriter.WriteStream(writer, val.RequestKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Result followed by the WeekdayDungeonInfos collection.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekdayDungeonInfoConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Result);
            PacketWriter.WriteStream(writer, val.WeekdayDungeonInfos);
            writer.WriteHeader();
        }

        /// <summary>
        /// Carries only the request key.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekdayDungeonInfoRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.RequestKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// Writes Result, then Gold before Gem, then TimeOptionInfos.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekdayDungeonStartConfirmPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.Result);
            PacketWriter.WriteStream(writer, val.Gold);
            PacketWriter.WriteStream(writer, val.Gem);
            PacketWriter.WriteStream(writer, val.TimeOptionInfos);
            writer.WriteHeader();
        }

        /// <summary>
        /// MapID, then the UsingBless flag, then the request key.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.WeekdayDungeonStartRequestPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            PacketWriter.WriteStream(writer, val.MapID);
            PacketWriter.WriteStream(writer, val.UsingBless);
            PacketWriter.WriteStream(writer, val.RequestKey);
            writer.WriteHeader();
        }

        /// <summary>
        /// No payload, only the header bracket and the ID.
        /// </summary>
        private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ZoneClearPacket val)
        {
            writer.ReserveHeaderSpace();
            writer.Write((short)val.ID);
            writer.WriteHeader();
        }
    }
