/*
 * Turns server packet objects and the records nested in them into a binary stream on a Writer,
 * with one `WriteStream` overload per type; the compiler picks the overload from each argument's
 * static type. Arrays write a size with `WriteArraySize` and then each element in index order.
 * Enums are cast to a fixed-width integer. Records with fields write each field in turn by calling
 * the matching overload. Top-level packets wrap their fields in a frame: `ReserveHeaderSpace`
 * first, then a 16-bit packet ID, the fields, and `WriteHeader` last. The order of writes in each
 * overload is the byte layout on the wire, so any reader must consume fields in the same order.
 */
using System;

using ServerLibrary.Packets;

internal static partial class PacketWriter
{
    /// <summary>
    /// Writes a `SkillGrownLockID` array. `WriteArraySize` runs before the null check, so a size
    /// marker is emitted even for a null array; what it writes for null is up to `WriteArraySize`.
    /// Each element then goes through its own overload in index order, with no separators between
    /// elements.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillGrownLockID[] val)
    {
        writer.WriteArraySize(val);
        // A null array stops here, after only the size marker, so the loop never dereferences it.
        // Any null element inside a non-null array is still passed to the element overload below.
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    /// <summary>
    /// Writes a `TicketInfo` array with the same pattern: size first, nothing more for null, then
    /// each element in order.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.TicketInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    /// <summary>
    /// Writes an `InfinityTowerAdvancedStartAvailableInfo` array with the same size-then-elements
    /// pattern. A three-element array yields the size marker followed by the three element
    /// encodings back to back.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.InfinityTowerAdvancedStartAvailableInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    /// <summary>
    /// Writes a `ReconnectInfo` record as 37 fields in the order listed, with no header and no
    /// packet ID, so it only makes sense embedded inside some framed packet. Nothing marks where
    /// one field ends and the next begins beyond each field's own encoding. Inserting, removing or
    /// reordering a line shifts every later field for the reader. New fields belong at the end,
    /// matched by the reader. The compiler chooses each field's overload from its declared type, so
    /// changing a field's type can change its wire width without any edit here.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ReconnectInfo val)
    {
        WriteStream(writer, val.IsVillage);
        WriteStream(writer, val.RewardAvailableMissions);
        WriteStream(writer, val.ToFriendInfos);
        WriteStream(writer, val.RequestFriendInfos);
        WriteStream(writer, val.InvitedFriendInfos);
        WriteStream(writer, val.ShopProductOpenInfos);
        WriteStream(writer, val.EventInfos);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.HonorPoint);
        WriteStream(writer, val.TimeOptionInfos);
        WriteStream(writer, val.MailBoxInfos);
        WriteStream(writer, val.FreeShopInfos);
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildLeaveRemainSec);
        WriteStream(writer, val.InventoryItems);
        WriteStream(writer, val.StackInventoryItems);
        WriteStream(writer, val.SkillGrownLockIDs);
        WriteStream(writer, val.SP);
        WriteStream(writer, val.PurchaseSP);
        WriteStream(writer, val.TicketInfos);
        WriteStream(writer, val.MapClearInfos);
        WriteStream(writer, val.RegionID);
        WriteStream(writer, val.ExpansionCount);
        WriteStream(writer, val.PetExpansionCount);
        WriteStream(writer, val.EquipStackItem);
        WriteStream(writer, val.EquipStackItem2);
        WriteStream(writer, val.RestSeconds);
        WriteStream(writer, val.KeepSeconds);
        WriteStream(writer, val.EarnedTitles);
        WriteStream(writer, val.RoyalRankExp);
        WriteStream(writer, val.RoyalRankSkillIndex);
        WriteStream(writer, val.InfinityTowerAdvancedStartAvailableInfos);
        WriteStream(writer, val.TutorialSequence);
        WriteStream(writer, val.UserTicketInfos);
        WriteStream(writer, val.ActivatedEquipmentSlotGroup);
        // The last field of the record; whatever follows in the stream belongs to the enclosing
        // writer.
        WriteStream(writer, val._DispatchMapInfos);
    }
    
    /// <summary>
    /// Writes `RestRewardType` as a 32-bit integer. The explicit cast fixes the width at four bytes
    /// whatever the enum's declared underlying type. Any numeric value is written unchanged,
    /// including values with no named member.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.RestRewardType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// Each of the nested `ResultType` enums below uses the same four-byte form, so a result code
    /// takes 4 bytes wherever it appears in a packet body.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.RestRewardConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.RestRewardForMaxLevelConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.RoyalRankSkillChangeConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.RoyalRankUpConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SealedBookSocketChangeConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SealedBookStoneAppendConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SealedBookStoneRemoveConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SecessionConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// The shared-storage item result sits under a nested namespace but is encoded the same way as
    /// the other result enums.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageItemConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// `SharedStorageType` is written as one byte, not four. In the default unchecked context a
    /// value above 255 keeps only its low 8 bits; for example, 256 would be written as 0. A reader
    /// must take exactly one byte here.
    /// </summary>
    static void WriteStream(Writer writer, SharedStorageType val)
    {
        writer.Write((Byte)val);
    }
    
    /// <summary>
    /// The stack-item result goes back to the four-byte form, even though the `SharedStorageType`
    /// just above is one byte.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageStackItemConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// Writes `SequentialShopProduct` as its two table IDs, the sequential-product ID before the
    /// shop ID, with no header.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.SequentialShopProduct val)
    {
        WriteStream(writer, val.SequentialShopProductTableID);
        WriteStream(writer, val.ShopTableID);
    }
    
    /// <summary>
    /// Writes a `SequentialShopProduct` array: the size marker, then for each element its two IDs
    /// in turn. Two products therefore give the size followed by four ID encodings.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.SequentialShopProduct[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    /// <summary>
    /// Writes `ShopEventInfo` as four fields in order: shop table ID, value, remaining seconds and
    /// end time. Both `RemainSec` and `EndTime` are sent as they are, and this method does not
    /// reconcile them with each other.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ShopEventInfo val)
    {
        WriteStream(writer, val.ShopTableID);
        WriteStream(writer, val.Value);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.EndTime);
    }
    
    /// <summary>
    /// Writes a `ShopEventInfo` array: size first, then every element's four fields.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ShopEventInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.ShopPurchaseConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillInitConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// `SkillInitType` is one of the byte-width enums. Mixing up this one-byte form with the
    /// four-byte result codes around it would misalign every following field for the reader.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillInitType val)
    {
        writer.Write((Byte)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillLockRemoveConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillMasteryInitConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillMasteryOpenConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillMasteryRegistConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillMasteryTypeChangeConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.SkillPointPurchaseConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// `SkillGrownResult` and `WeaponBoneType` are top-level enums but use the four-byte form, like
    /// the nested result types.
    /// </summary>
    static void WriteStream(Writer writer, SkillGrownResult val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, WeaponBoneType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// Writes `TreasureBoxInfos` as the open-slot maximum followed by the treasure-box items, whose
    /// overload is chosen from that field's declared type.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.TreasureBoxInfos val)
    {
        WriteStream(writer, val._OpenSlotMaxCount);
        WriteStream(writer, val._TreasureBoxItems);
    }
    
    /// <summary>
    /// The request's `OPCodeType` is encoded like a result code, in four bytes.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.TreasureBoxOpenEndRequestPacket.OPCodeType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// `TurnType`, `VillageUserState` and `ItemMessageType` are written as single bytes, and the
    /// same truncation applies to values above 255.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.TurnType val)
    {
        writer.Write((Byte)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.VillageUserState val)
    {
        writer.Write((Byte)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.VillageMoveConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.ItemMessageType val)
    {
        writer.Write((Byte)val);
    }
    
    /// <summary>
    /// Writes an array of `VillageChatPacket`. Each element is handed to whatever
    /// `VillageChatPacket` overload exists, so the per-element layout, including any framing it
    /// adds, is decided there and not here.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.VillageChatPacket[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekRewardConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekdayDungeonEndConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekdayDungeonInfoConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// `WeekdayType` is one byte on the wire.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekdayType val)
    {
        writer.Write((Byte)val);
    }
    
    /// <summary>
    /// Writes `WeekdayDungeonInfo` as its weekday field followed by its count. The field's declared
    /// type decides whether the weekday takes the one-byte form.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekdayDungeonInfo val)
    {
        WriteStream(writer, val.WeekdayType);
        WriteStream(writer, val.Count);
    }
    
    /// <summary>
    /// Writes a `WeekdayDungeonInfo` array. Seven entries, for example, give the size marker and
    /// then seven weekday/count pairs.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekdayDungeonInfo[] val)
    {
        writer.WriteArraySize(val);
        if (val == null) return;//Special Case
        
        for (int i = 0; i < val.Length; i++)
        {
            WriteStream(writer, val[i]);
        }
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.WeekdayDungeonStartConfirmPacket.ResultType val)
    {
        writer.Write((Int32)val);
    }
    
    /// <summary>
    /// Writes a framed packet whose body is only its ID. `ReserveHeaderSpace` must come before
    /// anything else so the header lands in front of the body. `WriteHeader` comes last so that
    /// what it records can reflect the finished body. The ID is cast to `Int16`, so it always takes
    /// two bytes.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AbusingAlarmConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The abuse-alarm request writes the alarm type, the tool info and the request key after the
    /// ID, inside the same reserve/ID/fields/header frame that every packet overload below follows.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AbusingAlarmRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.AbusingType);
        WriteStream(writer, val.ToolInfo);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// Writes one `DividedPacket` frame with its divide ID, total size, total count, current index
    /// and content, all as supplied. No splitting or index checking happens here; the caller fills
    /// in those values.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.DividedPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.DivideID);
        WriteStream(writer, val.TotalSize);
        WriteStream(writer, val.TotalCount);
        WriteStream(writer, val.CurrentIndex);
        WriteStream(writer, val.Contents);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The packet overloads from here on differ only in which fields follow the ID. Each keeps the
    /// fixed order of reserve, ID, fields and header.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ActiviconPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.State);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The buff packet writes six fields after the ID: target, origin, buff type, level, generation
    /// and seed damage.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AddBuffPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.OriginNetID);
        WriteStream(writer, val.BuffTypeID);
        WriteStream(writer, val.BuffLevel);
        WriteStream(writer, val.CurrentGeneration);
        WriteStream(writer, val.SeedDamage);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AdvancePacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The aggro sync body is a single field, written through the overload that matches its type.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AggroDataSyncPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.m_aggroArray);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The alarm settings carry two alarm-info records and then the request key. Most request
    /// packets here end with `RequestKey` as their last field.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AlarmSettingRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.SmsAlarmInfo);
        WriteStream(writer, val.PushAlarmInfo);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AlarmSettingConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Success);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The async battle confirm writes a success flag followed by a creature-info record nested
    /// inside the same frame.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AsyncBattleConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.CreatureInfo);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AsyncBattleEndConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.RestSeconds);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AsyncBattleEndRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AsyncBattleRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AsyncBattleStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Success);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AsyncBattleStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AttackMissPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.AttackerNetID);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The attack start packet writes 12 fields. Position and rotation come before the attack
    /// details, and the random seed is written last.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AttackStartPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        WriteStream(writer, val.MoveRequested);
        WriteStream(writer, val.AttackType);
        WriteStream(writer, val.SkillIndex);
        WriteStream(writer, val.HitIndex);
        WriteStream(writer, val.TargetNetID);
        WriteStream(writer, val.DashForAttack);
        WriteStream(writer, val.DashTimeForAttack);
        WriteStream(writer, val.IsTeleport);
        WriteStream(writer, val.RandomSeed);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.AttackSyncPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.InputRotationY);
        WriteStream(writer, val.MoveRequested);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The damage packet writes the two net IDs and then six fields describing how the hit
    /// resolved, in a fixed order the reader must mirror.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AttackerDealDamagePacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.AttackerNetID);
        WriteStream(writer, val.AttackerBlocked);
        WriteStream(writer, val.TargetCounterAttacked);
        WriteStream(writer, val.IsLongRange);
        WriteStream(writer, val.AttackPriority);
        WriteStream(writer, val.IsGroggyAttack);
        WriteStream(writer, val.DeadNow);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.EnterAuctionRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The auction entry confirm writes the result followed by an auth key, as it is given.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.EnterAuctionConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.AuthKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.GemInfoNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.InventoryInfoNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.InventoryItems);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.LeaveAuctionRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The auction leave confirm writes the result and then three update fields for inventory,
    /// stack inventory and gems.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.LeaveAuctionConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.UpdateInventory);
        WriteStream(writer, val.UpdateStackInventory);
        WriteStream(writer, val.UpdateGem);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.StackItemInfoNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.StackInventoryItems);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// Writes `AuthorizeConfirmPacket` as 24 fields. Many share names with the `ReconnectInfo`
    /// fields but appear in a different order. Each layout stands on its own, so changing one does
    /// not change the other.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AuthorizeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.ResultCode);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureInfos);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.MailBoxInfos);
        WriteStream(writer, val.ToFriendInfos);
        WriteStream(writer, val.RequestFriendInfos);
        WriteStream(writer, val.InvitedFriendInfos);
        WriteStream(writer, val.AttendCount);
        WriteStream(writer, val.AttendReward);
        WriteStream(writer, val.AttendRewardID);
        WriteStream(writer, val.AttendInfos);
        WriteStream(writer, val.PurchaseAttendInfos);
        WriteStream(writer, val.HonorPoint);
        WriteStream(writer, val.RewardAvailableMissions);
        WriteStream(writer, val.TimeOptionInfos);
        WriteStream(writer, val.FreeShopInfos);
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildLeaveRemainSec);
        WriteStream(writer, val.EventInfos);
        WriteStream(writer, val.ServerTime);
        WriteStream(writer, val.UserTicketInfos);
        WriteStream(writer, val._DispatchMapInfos);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The authorize request writes the user ID, the instance key and then the cookie field, as
    /// given.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.AuthorizeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.InstanceKey);
        WriteStream(writer, val.XignCodeCookie);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// Writes `BattleEndConfirmPacket` as 25 fields: the player's current totals first, then the
    /// reward amounts, then map, skill, rest and potion data, and the mailbox last.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleEndConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.IsStageCleared);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.Exp);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.HonorPoint);
        WriteStream(writer, val.Items);
        WriteStream(writer, val.StackItems);
        WriteStream(writer, val.NormalTicketCount);
        WriteStream(writer, val.NormalTicketRemainSec);
        WriteStream(writer, val.WinExp);
        WriteStream(writer, val.RewardItems);
        WriteStream(writer, val.RewardStackItems);
        WriteStream(writer, val.RewardGold);
        WriteStream(writer, val.RewardGem);
        WriteStream(writer, val.RewardHonorPoint);
        WriteStream(writer, val.GachaResults);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.MapClearLevel);
        WriteStream(writer, val.SkillPoint);
        WriteStream(writer, val.RestSeconds);
        WriteStream(writer, val.PotionStackItem);
        WriteStream(writer, val.PotionStackItem2);
        WriteStream(writer, val.MailBoxInfos);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The battle end request writes the client-reported outcome fields and then the request key.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleEndRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.IsStageCleared);
        WriteStream(writer, val.WinExp);
        WriteStream(writer, val.CatchMonsters);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.CatchGoldenToad);
        WriteStream(writer, val.PlayTimeSec);
        WriteStream(writer, val.BattleResult);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleReviveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RemainGem);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleReviveRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The battle start confirm writes the result, the drop lists, the golden-toad data, ticket and
    /// timer values, currencies and time options, in that order.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.BossDropItemIDs);
        WriteStream(writer, val.SemiBossDropItemIDs);
        WriteStream(writer, val.GoldenToadDropInfo);
        WriteStream(writer, val.GoldenToad);
        WriteStream(writer, val.TicketCount);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.TimeOptionInfos);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.BattleStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.UsingBless);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The blocked and blocking packets have identical layouts, with net ID, position and rotation.
    /// On the wire only the packet ID tells them apart.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.BlockedPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.BlockingPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.ChangeHpWithBuffPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Value);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The creature name-change packets and the user name-change packets are separate types. Only
    /// the creature request includes `SelectedClassID`.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.NameChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.NameChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.ChangedName);
        WriteStream(writer, val.MailNO);
        WriteStream(writer, val.SelectedClassID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.UserNameChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Result);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.UserNameChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.ChangedName);
        WriteStream(writer, val.MailNO);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The whisper request writes the receiver name, the message and the request key. The notify
    /// packet sent back also writes sender identity and title fields before the message.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.WhisperRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.ReceiverName);
        WriteStream(writer, val.Message);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.WhisperConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Success);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.WhisperNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.SenderUserID);
        WriteStream(writer, val.SenderClassID);
        WriteStream(writer, val.SenderName);
        WriteStream(writer, val.SenderCreatureName);
        WriteStream(writer, val.ChatTitleID);
        WriteStream(writer, val.Message);
        writer.WriteHeader();
    }
    
    static void WriteStream(Writer writer, ServerLibrary.Packets.ChatPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Chat);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// The cipher packet body is only its `Table` field, written through the overload that matches
    /// that field's type.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.CipherPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val.Table);
        writer.WriteHeader();
    }
    
    /// <summary>
    /// Writes `ClientUpdaterNotifyPacket` as 14 fields in the order listed, with each collection
    /// written through its own overload. This is the last packet written by this part of
    /// `PacketWriter`.
    /// </summary>
    static void WriteStream(Writer writer, ServerLibrary.Packets.ClientUpdaterNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((Int16)val.ID);
        WriteStream(writer, val._Golds);
        WriteStream(writer, val._Gems);
        WriteStream(writer, val._Items);
        WriteStream(writer, val._Maps);
        WriteStream(writer, val._StackItems);
        WriteStream(writer, val._TreasureBoxs);
        WriteStream(writer, val._Mails);
        WriteStream(writer, val._Exps);
        WriteStream(writer, val._Levels);
        WriteStream(writer, val._Moneys);
        WriteStream(writer, val._CombatInfos);
        WriteStream(writer, val.SkillPoints);
        WriteStream(writer, val._KingdomStoneInfos);
        WriteStream(writer, val._DispatchMapInfos);
        writer.WriteHeader();
    }
}
