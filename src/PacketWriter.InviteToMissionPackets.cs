internal static partial class PacketWriter
{
    /// <summary>
    /// Writes an invite-member online-info request: the reserved header, a 16-bit packet ID, then
    /// RequestKey. Every overload in this class has this shape. The C# compiler picks which
    /// WriteStream overload handles each field from that field's compile-time type. If a field's
    /// declared type changes, it is silently routed to a different overload, and the bytes on the
    /// wire can change with it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InviteMemberOnlineInfoRequestPacket val)
    {
        // Header room is reserved before anything else, so the packet ID and all fields land after
        // it. Moving this call later would leave the reserved span in the middle of the body
        // instead of in front of it.
        writer.ReserveHeaderSpace();
        // The ID goes out as a 16-bit value. In C#'s default unchecked context, an ID outside
        // -32768..32767 keeps only its low 16 bits, so 40000 would be written as -25536.
        writer.Write((short)val.ID);
        // Most request packets in this class end with RequestKey after their payload fields. A
        // reader that decodes fields in call order expects it last.
        PacketWriter.WriteStream(writer, val.RequestKey);
        // Runs only after every field has been written, so it sees the finished body. Any write
        // placed after this call falls outside the span opened by ReserveHeaderSpace.
        writer.WriteHeader();
    }

    /// <summary>
    /// The calls write MailNO, then ItemTableID, then RequestKey, and that is the wire order.
    /// Swapping two calls keeps the same field set but changes the layout a reader must match.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AccessoriesSelectRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.MailNO);
        PacketWriter.WriteStream(writer, val.ItemTableID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Confirm packets in this class carry no RequestKey. Here the Result comes first, followed by
    /// the resulting InventoryItem.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AccessoriesSelectConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.InventoryItem);
        writer.WriteHeader();
    }

    /// <summary>
    /// The body is a single Result after the ID. A reader of this confirm gets nothing else to
    /// decode.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.EquipmentSlotGroupChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        writer.WriteHeader();
    }

    /// <summary>
    /// The parameter type is qualified with the Item namespace, so this overload is bound only for
    /// that exact type. TargetGroup is written before RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Item.EquipmentSlotGroupChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.TargetGroup);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Only ItemID precedes RequestKey, so the body is two fields after the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemComposeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// This confirm writes ResultCode rather than a field named Result. It then follows with the
    /// composed InventoryItem and the Gold balance, in that order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemComposeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ResultCode);
        PacketWriter.WriteStream(writer, val.InventoryItem);
        PacketWriter.WriteStream(writer, val.Gold);
        writer.WriteHeader();
    }

    /// <summary>
    /// Eight fields follow the ID, from Result through TradePossibleCount. MaterialStackItems is
    /// handed whole to its own overload, which decides how its contents are laid out.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemLevelupConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.TargetItemID);
        // Written between TargetItemID and CurrentGold. ItemUpgradeConfirm uses the same
        // four-field prefix, so changes to one prefix usually need mirroring in the other.
        PacketWriter.WriteStream(writer, val.MaterialStackItems);
        PacketWriter.WriteStream(writer, val.CurrentGold);
        PacketWriter.WriteStream(writer, val.ItemLevel);
        PacketWriter.WriteStream(writer, val.AddLevelupRate);
        PacketWriter.WriteStream(writer, val.LevelupResult);
        PacketWriter.WriteStream(writer, val.TradePossibleCount);
        writer.WriteHeader();
    }

    /// <summary>
    /// The two material slots are written as separate fields, MaterialID_0 before MaterialID_1.
    /// PreventStackID comes after them and RequestKey closes the body.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemLevelupRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.TargetItemID);
        PacketWriter.WriteStream(writer, val.MaterialID_0);
        PacketWriter.WriteStream(writer, val.MaterialID_1);
        PacketWriter.WriteStream(writer, val.PreventStackID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Like the equipment-slot confirm, the body is just Result.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemLockConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        writer.WriteHeader();
    }

    /// <summary>
    /// ItemLock sits between the item ID and RequestKey. A reader takes the target first and the
    /// lock value second.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemLockRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.ItemLock);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Six fields follow the ID. The member dynamicOptions is used under its lowercase name and is
    /// passed to its own overload between DynamicOptionGroupID and StackInventoryItem.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemOptionChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.DynamicOptionGroupID);
        // Whatever layout this value's overload produces sits directly after DynamicOptionGroupID.
        // Any change in its encoded size shifts StackInventoryItem and Gem for a reader.
        PacketWriter.WriteStream(writer, val.dynamicOptions);
        PacketWriter.WriteStream(writer, val.StackInventoryItem);
        PacketWriter.WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }

    /// <summary>
    /// Seven fields, ending with RequestKey. OptionPositions is passed as one value, and its
    /// overload decides how the positions are encoded.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemOptionChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.ChangeType);
        PacketWriter.WriteStream(writer, val.OptionPositions);
        PacketWriter.WriteStream(writer, val.UseGem);
        PacketWriter.WriteStream(writer, val.MagicOptionType);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Eight fields after the ID. SeedItemID sits between MaterialInfos and InventoryItems here,
    /// while the matching request writes it before ItemMaterialIDs. Each packet therefore keeps its
    /// own order, and neither can be read with the other's layout.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemProducedConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.ItemMaterialIDs);
        PacketWriter.WriteStream(writer, val.MaterialInfos);
        PacketWriter.WriteStream(writer, val.SeedItemID);
        PacketWriter.WriteStream(writer, val.InventoryItems);
        PacketWriter.WriteStream(writer, val.StackInventoryItems);
        PacketWriter.WriteStream(writer, val.Gold);
        PacketWriter.WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }

    /// <summary>
    /// ProducedCount is written right after ItemProducedID. SelectPoss precedes RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemProducedRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemProducedID);
        PacketWriter.WriteStream(writer, val.ProducedCount);
        PacketWriter.WriteStream(writer, val.SeedItemID);
        PacketWriter.WriteStream(writer, val.ItemMaterialIDs);
        PacketWriter.WriteStream(writer, val.SelectPoss);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Shares MailNO as its first field with AccessoriesSelectRequest, but follows it with ItemType
    /// instead of ItemTableID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemSelectedRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.MailNO);
        PacketWriter.WriteStream(writer, val.ItemType);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The same two-field body, Result then InventoryItem, as AccessoriesSelectConfirm.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemSelectedConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.InventoryItem);
        writer.WriteHeader();
    }

    /// <summary>
    /// _ClientUpdater is serialized by its own overload straight after Result. StackItemSellConfirm
    /// writes the same member with StackCount placed between the two.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemSellConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// Only ItemID precedes RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemSellRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Writes Success rather than Result as its only field, the same body shape as
    /// ItemEquipConfirm.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemUnEquipConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Success);
        writer.WriteHeader();
    }

    /// <summary>
    /// IsAll is written between ItemID and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemUnEquipRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.IsAll);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Shares its first four fields, Result, TargetItemID, MaterialStackItems and CurrentGold, with
    /// ItemLevelupConfirm. It then continues with ItemExp and NewInventoryItem instead.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemUpgradeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.TargetItemID);
        PacketWriter.WriteStream(writer, val.MaterialStackItems);
        PacketWriter.WriteStream(writer, val.CurrentGold);
        PacketWriter.WriteStream(writer, val.ItemExp);
        PacketWriter.WriteStream(writer, val.NewInventoryItem);
        writer.WriteHeader();
    }

    /// <summary>
    /// Unlike ItemLevelupRequest's two separate material IDs, this request passes
    /// MaterialStackItems as one value to its overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemUpgradeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.TargetItemID);
        PacketWriter.WriteStream(writer, val.MaterialStackItems);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Five fields follow the ID. ItemValue comes after StackInventoryItem, and Gem is written
    /// last.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemValueChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.StackInventoryItem);
        PacketWriter.WriteStream(writer, val.ItemValue);
        PacketWriter.WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }

    /// <summary>
    /// The field order ItemID, StackItemTableID, UseGem matches the opening of
    /// ItemOptionChangeRequest. Here RequestKey follows directly, where that request has more
    /// fields in between.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemValueChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.UseGem);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Echoes StackItemTableID and TargetStackItemTableID from the request in the same order. The
    /// change ID, change count and Gold follow them.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RuneChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.TargetStackItemTableID);
        PacketWriter.WriteStream(writer, val.ChangeStackItemTableID);
        PacketWriter.WriteStream(writer, val.ChangeStackItemCount);
        PacketWriter.WriteStream(writer, val.Gold);
        writer.WriteHeader();
    }

    /// <summary>
    /// Two table IDs, source then target, precede RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RuneChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.TargetStackItemTableID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Seven fields after the ID. MaterialStackItemTableIDs is written whole between the source ID
    /// and the new upgrade ID, with HonorPoint before Gold.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RuneUpgradeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.MaterialStackItemTableIDs);
        PacketWriter.WriteStream(writer, val.NewUpgradeStackItemTableID);
        PacketWriter.WriteStream(writer, val.NewUpgradeStackItemCount);
        PacketWriter.WriteStream(writer, val.HonorPoint);
        PacketWriter.WriteStream(writer, val.Gold);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request's first two fields match the confirm's second and third, so the same material
    /// collection overload serves both packets.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RuneUpgradeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.MaterialStackItemTableIDs);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// InventoryItem is written before StackInventoryItem in this confirm.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SocketItemAppendConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.InventoryItem);
        PacketWriter.WriteStream(writer, val.StackInventoryItem);
        writer.WriteHeader();
    }

    /// <summary>
    /// AppendPos sits between ItemID and StackItemTableID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SocketItemAppendRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.AppendPos);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// StackInventoryItems is written before InventoryItem, the reverse of
    /// SocketItemAppendConfirm's order. Gold closes the body.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SocketItemRemoveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.StackInventoryItems);
        PacketWriter.WriteStream(writer, val.InventoryItem);
        PacketWriter.WriteStream(writer, val.Gold);
        writer.WriteHeader();
    }

    /// <summary>
    /// RemovePoss is passed whole to its overload between ItemID and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SocketItemRemoveRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.RemovePoss);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// A single Result field after the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StackItemEquipConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        writer.WriteHeader();
    }

    /// <summary>
    /// TargetSlotIndex is written first, ahead of the StackItemTableID it refers to.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StackItemEquipRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.TargetSlotIndex);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// StackCount sits between Result and _ClientUpdater. That insertion is the only layout
    /// difference from ItemSellConfirm.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StackItemSellConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.StackCount);
        PacketWriter.WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// StackItemSellType comes first, then StackItemTableIDs and StackCount as separate fields,
    /// then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StackItemSellRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.StackItemSellType);
        PacketWriter.WriteStream(writer, val.StackItemTableIDs);
        PacketWriter.WriteStream(writer, val.StackCount);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// TimeOptionInfos is written after StackInventoryItem and is handed whole to its own overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UseBuffItemConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.StackInventoryItem);
        PacketWriter.WriteStream(writer, val.TimeOptionInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// Only StackItemTableID precedes RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UseBuffItemRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request method appears here before its confirm. Because each overload stands alone, the
    /// order of methods in the class has no effect on the output.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserLevelChangePotionRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.StackItemTableID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Uses ResultCode, then writes Level, Exp, NormalTicketCount and NormalTicketRemainSec in the
    /// same relative order that MissionRewardConfirm uses for those members.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserLevelChangePotionConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ResultCode);
        PacketWriter.WriteStream(writer, val.StackInventoryItem);
        PacketWriter.WriteStream(writer, val.Level);
        PacketWriter.WriteStream(writer, val.Exp);
        PacketWriter.WriteStream(writer, val.SkillPoint);
        PacketWriter.WriteStream(writer, val.NormalTicketCount);
        PacketWriter.WriteStream(writer, val.NormalTicketRemainSec);
        writer.WriteHeader();
    }

    /// <summary>
    /// EquipIndex sits between ItemID and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemEquipRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.ItemID);
        PacketWriter.WriteStream(writer, val.EquipIndex);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Success is the only field, matching ItemUnEquipConfirm.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemEquipConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Success);
        writer.WriteHeader();
    }

    /// <summary>
    /// This confirm's type lives in the InfinityTower namespace, while its request type lives in
    /// KingdomStone. The fully qualified names keep the two bound to separate overloads. ItemIDs is
    /// written last, after ItemLevel and ItemExp.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.KingdomStoneConversionConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.ItemLevel);
        PacketWriter.WriteStream(writer, val.ItemExp);
        PacketWriter.WriteStream(writer, val.ItemIDs);
        writer.WriteHeader();
    }

    /// <summary>
    /// KingdomStoneID comes before the ItemIDs being converted, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStone.KingdomStoneConversionRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.KingdomStoneID);
        PacketWriter.WriteStream(writer, val.ItemIDs);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// KingdomStoneInfos is the only field and is handed whole to its overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.KingdomStoneInfoConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.KingdomStoneInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// Carries no payload besides RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStone.KingdomStoneInfoRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The same first three fields as KingdomStoneConversionConfirm, Result, ItemLevel and ItemExp,
    /// without the trailing ItemIDs.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InfinityTower.KingdomStoneLevelupConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.ItemLevel);
        PacketWriter.WriteStream(writer, val.ItemExp);
        writer.WriteHeader();
    }

    /// <summary>
    /// Writes both _ClientRequestID and RequestKey, in that order, so a reader sees two separate
    /// identifiers at the end of the body.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStoneLevelupRequest2Packet val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val._KingdomStoneID);
        PacketWriter.WriteStream(writer, val._StackInventoryItem);
        PacketWriter.WriteStream(writer, val._ClientRequestID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The nested _ClientUpdaterNotifyPacket is passed to its own overload between this packet's
    /// ReserveHeaderSpace and WriteHeader calls. Its bytes are therefore part of this packet's
    /// body.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStoneLevelupConfirm2Packet val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val._Result);
        PacketWriter.WriteStream(writer, val._ClientUpdaterNotifyPacket);
        writer.WriteHeader();
    }

    /// <summary>
    /// The notify carries only the nested _ClientUpdaterNotifyPacket after its ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStoneNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val._ClientUpdaterNotifyPacket);
        writer.WriteHeader();
    }

    /// <summary>
    /// Materials is passed whole between KingdomStoneID and RequestKey. This differs from the
    /// numbered variant above, which writes a _StackInventoryItem and a client request ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStone.KingdomStoneLevelupRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.KingdomStoneID);
        PacketWriter.WriteStream(writer, val.Materials);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Carries no payload besides RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoadingCompleteRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Success is followed by RoomID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoadingCompleteConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Success);
        PacketWriter.WriteStream(writer, val.RoomID);
        writer.WriteHeader();
    }

    /// <summary>
    /// Ten fields after the ID, from Result to ServerType, including a seed value and
    /// PlatformTypeList. LoginConfirm2 writes the same ten in the same order from its
    /// underscore-prefixed members, so a field added to one layout has no counterpart in the other
    /// unless added there too.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.UserID);
        PacketWriter.WriteStream(writer, val.UserName);
        PacketWriter.WriteStream(writer, val.GameServerIP);
        PacketWriter.WriteStream(writer, val.GameServerPort);
        PacketWriter.WriteStream(writer, val.InstantKey);
        PacketWriter.WriteStream(writer, val.XignCodeSeed);
        PacketWriter.WriteStream(writer, val.PlatformUserID);
        PacketWriter.WriteStream(writer, val.PlatformTypeList);
        PacketWriter.WriteStream(writer, val.ServerType);
        writer.WriteHeader();
    }

    /// <summary>
    /// Mirrors LoginConfirm field for field: _Result through _ServerType, in matching positions.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginConfirm2Packet val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val._Result);
        PacketWriter.WriteStream(writer, val._UserID);
        PacketWriter.WriteStream(writer, val._UserName);
        PacketWriter.WriteStream(writer, val._GameServerIP);
        PacketWriter.WriteStream(writer, val._GameServerPort);
        PacketWriter.WriteStream(writer, val._InstantKey);
        PacketWriter.WriteStream(writer, val._XignCodeSeed);
        PacketWriter.WriteStream(writer, val._PlatformUserID);
        PacketWriter.WriteStream(writer, val._PlatformTypeList);
        PacketWriter.WriteStream(writer, val._ServerType);
        writer.WriteHeader();
    }

    /// <summary>
    /// Ends with _ClientVersion followed by RequestKey. LoginRequestPacket writes Version in that
    /// position and has no RequestKey after it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginRequest2Packet val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val._Name);
        PacketWriter.WriteStream(writer, val._AccessToken);
        PacketWriter.WriteStream(writer, val._AccountInfo);
        PacketWriter.WriteStream(writer, val._ClientVersion);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// One of the request packets in this class with no RequestKey. The body ends at Version.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginServer.LoginRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Name);
        PacketWriter.WriteStream(writer, val.AccessToken);
        PacketWriter.WriteStream(writer, val.AccountInfo);
        PacketWriter.WriteStream(writer, val.Version);
        writer.WriteHeader();
    }

    /// <summary>
    /// A single Result field after the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginServer.NewUserNameCheckConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        writer.WriteHeader();
    }

    /// <summary>
    /// Only Name is written; this request carries no RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginServer.NewUserNameCheckRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Name);
        writer.WriteHeader();
    }

    /// <summary>
    /// The body is empty: only the reserved header and the 16-bit ID are emitted before
    /// WriteHeader.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LogoutPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        writer.WriteHeader();
    }

    /// <summary>
    /// MailBoxCategory is the only payload field before RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailItemReceiveRequestAllPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.MailBoxCategory);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Seventeen fields follow the ID. Each ticket count is paired with its remain-time or receive
    /// field, and Akkad is written last.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailItemReceiveAllConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.Gold);
        PacketWriter.WriteStream(writer, val.Gem);
        PacketWriter.WriteStream(writer, val.HonorPoint);
        PacketWriter.WriteStream(writer, val.TicketCount);
        PacketWriter.WriteStream(writer, val.RemainTime);
        PacketWriter.WriteStream(writer, val.DefenceTicketCount);
        PacketWriter.WriteStream(writer, val.DefenceTicketRemainTime);
        PacketWriter.WriteStream(writer, val.LeagueTicketCount);
        PacketWriter.WriteStream(writer, val.LeagueTicketRemainTime);
        PacketWriter.WriteStream(writer, val.FfaTicketCount);
        PacketWriter.WriteStream(writer, val.FfaTicketRemainTime);
        PacketWriter.WriteStream(writer, val.RaidTicketCount);
        PacketWriter.WriteStream(writer, val.RaidTicketCountReceive);
        PacketWriter.WriteStream(writer, val.GuildBattleTicketCount);
        PacketWriter.WriteStream(writer, val.GuildBattleTicketCountReceive);
        PacketWriter.WriteStream(writer, val.Akkad);
        writer.WriteHeader();
    }

    /// <summary>
    /// Twenty fields. Compared with the receive-all confirm, this one adds MailNO after Result and
    /// InventoryItem after HonorPoint. It also writes StackInventoryItem just before Akkad. The
    /// ticket fields in between keep the same pairing and order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailItemReceiveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.MailNO);
        PacketWriter.WriteStream(writer, val.Gold);
        PacketWriter.WriteStream(writer, val.Gem);
        PacketWriter.WriteStream(writer, val.HonorPoint);
        PacketWriter.WriteStream(writer, val.InventoryItem);
        PacketWriter.WriteStream(writer, val.TicketCount);
        PacketWriter.WriteStream(writer, val.RemainTime);
        PacketWriter.WriteStream(writer, val.DefenceTicketCount);
        PacketWriter.WriteStream(writer, val.DefenceTicketRemainTime);
        PacketWriter.WriteStream(writer, val.LeagueTicketCount);
        PacketWriter.WriteStream(writer, val.LeagueTicketRemainTime);
        PacketWriter.WriteStream(writer, val.FfaTicketCount);
        // FfaicketRemainTime occupies the slot that FfaTicketRemainTime fills in the receive-all
        // confirm, directly after FfaTicketCount.
        PacketWriter.WriteStream(writer, val.FfaicketRemainTime);
        PacketWriter.WriteStream(writer, val.RaidTicketCount);
        PacketWriter.WriteStream(writer, val.RaidTicketCountReceive);
        PacketWriter.WriteStream(writer, val.GuildBattleTicketCount);
        PacketWriter.WriteStream(writer, val.GuildBattleTicketCountReceive);
        PacketWriter.WriteStream(writer, val.StackInventoryItem);
        PacketWriter.WriteStream(writer, val.Akkad);
        writer.WriteHeader();
    }

    /// <summary>
    /// MailNO names the mail being received, then RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailItemReceiveRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.MailNO);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// MailBoxInfos is written before PurchaseAttendInfos, and each is handed whole to its
    /// overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NewMailConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.MailBoxInfos);
        PacketWriter.WriteStream(writer, val.PurchaseAttendInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// Carries no payload besides RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NewMailRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Carries no payload besides RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MileageRewardRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// MileagePoint and MileageRewardStep precede MailBoxInfos.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MileageRewardConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.MileagePoint);
        PacketWriter.WriteStream(writer, val.MileageRewardStep);
        PacketWriter.WriteStream(writer, val.MailBoxInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// RewardAvailableMissions is the only field and is passed whole to its overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionAvailableRewardUpdatePacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.RewardAvailableMissions);
        writer.WriteHeader();
    }

    /// <summary>
    /// Twenty-four fields follow the ID. The first fourteen run from Result through RoyalRankExp
    /// and include the mission, mail, title and sealed-book collections. The ten Reward-prefixed
    /// amounts follow, ending with RewardAkkad.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionRewardConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        PacketWriter.WriteStream(writer, val.Result);
        PacketWriter.WriteStream(writer, val.Gold);
        PacketWriter.WriteStream(writer, val.Gem);
        PacketWriter.WriteStream(writer, val.HonorPoint);
        PacketWriter.WriteStream(writer, val.Level);
        PacketWriter.WriteStream(writer, val.Exp);
        PacketWriter.WriteStream(writer, val.NormalTicketCount);
        PacketWriter.WriteStream(writer, val.NormalTicketRemainSec);
        // DeletedMissions precedes UpdatedMissions. Each collection's overload decides its own
        // encoded length, so a change in either shifts every field after it.
        PacketWriter.WriteStream(writer, val.DeletedMissions);
        PacketWriter.WriteStream(writer, val.UpdatedMissions);
        PacketWriter.WriteStream(writer, val.MailBoxInfos);
        PacketWriter.WriteStream(writer, val.NewlyEarnedTitles);
        PacketWriter.WriteStream(writer, val.NewlyEarnedSealedBooks);
        PacketWriter.WriteStream(writer, val.RoyalRankExp);
        // From here to the end, the Reward-prefixed values are written as a block. RewardGold
        // through RewardRoyalRankExp follow the order of the earlier values they share names with,
        // then come the guild values.
        PacketWriter.WriteStream(writer, val.RewardGold);
        PacketWriter.WriteStream(writer, val.RewardGem);
        PacketWriter.WriteStream(writer, val.RewardHonorPoint);
        PacketWriter.WriteStream(writer, val.RewardExp);
        PacketWriter.WriteStream(writer, val.RewardRoyalRankExp);
        PacketWriter.WriteStream(writer, val.RewardGuildGold);
        PacketWriter.WriteStream(writer, val.RewardGuildExp);
        PacketWriter.WriteStream(writer, val.RewardGuildContribution);
        PacketWriter.WriteStream(writer, val.RewardGuildPoint);
        // RewardAkkad is the last field before WriteHeader.
        PacketWriter.WriteStream(writer, val.RewardAkkad);
        writer.WriteHeader();
    }
}
