/*
 * Serializes game records field by field into a ServerLibrary.Packets.Writer using one overload of
 * WriteStream per type. Primitive overloads pass the value straight to writer.Write. Enum
 * overloads cast to a fixed-width integer first. Single-value wrapper structs forward their inner
 * field. Record overloads call the overload that matches each field's static type, in a fixed
 * order. Array overloads write a size through WriteArraySize and then each element. Because C#
 * picks overloads at compile time, a field's declared type sets its encoding, and the statement
 * order inside each method is the wire layout that any reader has to follow.
 */
using Assets.Script.Engine;
internal static partial class PacketWriter {
    /// <summary>
    /// The enum goes out as a 32-bit int, so its width on the wire does not depend on the enum's
    /// underlying type. A reader takes an int and casts it back.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AbusingAlarmRequestPacket.ABUSING_TYPE val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// The string goes straight to writer.Write, so the Writer decides how its length and a null
    /// value are encoded; this overload adds no framing.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, string val) {
        writer.Write(val);
    }
    /// <summary>
    /// The primitive overloads are the leaves where every wrapper, record and array overload ends.
    /// The C# type of the argument selects the writer.Write overload, and with it the width
    /// written.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ushort val) {
        writer.Write(val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, int val) {
        writer.Write(val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, byte val) {
        writer.Write(val);
    }
    /// <summary>
    /// Every array overload in this class follows this pattern. WriteArraySize is called first,
    /// before the null test, so a null array still gets whatever size marker the Writer emits.
    /// After that, elements go out in index order with no separators. For example, new byte[] {7,
    /// 9} writes the size for two elements, then 7, then 9.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, byte[] val) {
        writer.WriteArraySize(val);
        // Returning only after the size call means a null array produces a size marker and nothing
        // else. The loop below never reads val.Length on a null reference.
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            // Each element is written through its own overload, one call at a time, so an element
            // inside an array is encoded exactly as a single value of that type would be.
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The wrapper adds no tag or prefix: only m_id is written. On the wire, a NetID therefore
    /// looks the same as a bare value of m_id's type, and the reader must know from position which
    /// one it is.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NetID val) {
        WriteStream(writer, val.m_id);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ActiviconState val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// Only m_value is written, so the wire width of a BuffTypeID follows that field's declared
    /// type.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, BuffTypeID val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, float val) {
        writer.Write(val);
    }
    /// <summary>
    /// A Vector3 is written as three floats in x, y, z order with no prefix. Reordering these calls
    /// would swap the axes for any reader that expects this order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, UnityEngine.Vector3 val) {
        WriteStream(writer, val.x);
        WriteStream(writer, val.y);
        WriteStream(writer, val.z);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, bool val) {
        writer.Write(val);
    }
    /// <summary>
    /// NetID, Damage and IsCurrentTarget are written back to back. In an array of two entries, the
    /// stream holds the size, then these three fields for entry 0, then the same three for entry 1.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, Assets.Script.Engine.AggroData val) {
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Damage);
        WriteStream(writer, val.IsCurrentTarget);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, Assets.Script.Engine.AggroData[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// AlarmInfo is narrowed to one byte. If its underlying type is wider, the default unchecked
    /// cast keeps only the low 8 bits, so 300 would be written as 44 (300 − 256).
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AlarmInfo val) {
        writer.Write((byte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, CreatureType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, long val) {
        writer.Write(val);
    }
    /// <summary>
    /// Like NetID, UserID contributes only its m_id. Ids that share an underlying type are told
    /// apart by position alone.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserID val) {
        WriteStream(writer, val.m_id);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, bool[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Level, Exp, ItemID, ItemTableID and ItemDynamicOptionID all reduce to their m_value.
    /// Changing the type of any of those fields changes the width of every record that contains
    /// them.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Level val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Exp val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ItemID val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ItemTableID val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ItemDynamicOptionID val) {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// DynamicOptionValueID is written first and OptionValuePosition second. A reader that expects
    /// the opposite order would pair each value with the wrong position.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DynamicOption val) {
        WriteStream(writer, val.DynamicOptionValueID);
        WriteStream(writer, val.OptionValuePosition);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DynamicOption[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// A stack item table id is its m_value; the array overload below prefixes a size and then
    /// writes one m_value per element.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, StackItemTableID val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, StackItemTableID[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Slot-group and index enums are narrowed to sbyte. Each one takes a single byte and keeps its
    /// sign, so -1 still reads back as -1 when the byte is read as sbyte.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, CostumeEquipSlotGroup val) {
        writer.Write((sbyte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, EquipIndex val) {
        writer.Write((sbyte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, sbyte val) {
        writer.Write(val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, EquipmentSlotGroup val) {
        writer.Write((sbyte)val);
    }
    /// <summary>
    /// Seventeen fields are written in this fixed order. Any field whose type is an array carries
    /// its own size prefix, so an item's encoded length depends on its contents. A reader cannot
    /// skip an item without decoding every field in sequence.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InventoryItem val) {
        WriteStream(writer, val.ID);
        WriteStream(writer, val.ItemTableID);
        WriteStream(writer, val.Equip);
        WriteStream(writer, val.ItemLock);
        WriteStream(writer, val.Value);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.Exp);
        WriteStream(writer, val.DynamicOptions);
        WriteStream(writer, val.LegendDynamicOptions);
        WriteStream(writer, val.SocketInfos);
        WriteStream(writer, val.DynamicOptionGroupID);
        WriteStream(writer, val.AddLevelupRate);
        WriteStream(writer, val.TradePossibleCount);
        WriteStream(writer, val.EquipCostumeGroup);
        WriteStream(writer, val.EquipIndex);
        WriteStream(writer, val.ChangedDynamicOptionPosition);
        WriteStream(writer, val.EquipmentSlotGroup);
    }
    /// <summary>
    /// Each InventoryItem in the array is written in full by the record overload above, one after
    /// another after the size.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.InventoryItem[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillGrownID val) {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// The array uses the same size-then-elements layout, with each element reduced to its m_value.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillGrownID[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ItemLevel val) {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// KingdomStoneID is written, then Level. The array overload below repeats this pair once per
    /// entry.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStoneLevelInfo val) {
        WriteStream(writer, val.KingdomStoneID);
        WriteStream(writer, val.Level);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.KingdomStoneLevelInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.GuildID val) {
        WriteStream(writer, val.m_id);
    }
    /// <summary>
    /// The four emblem fields are written in the order inner base colour, outer base colour, main
    /// index, main colour, with no count or tag. A reader has to consume exactly these four values.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Guild.GuildEmblemMiniInfo val) {
        WriteStream(writer, val.BaseInnerColor);
        WriteStream(writer, val.BaseOutterColor);
        WriteStream(writer, val.MainIndex);
        WriteStream(writer, val.MainColor);
    }
    /// <summary>
    /// SkillMasteryType is a single byte on the wire, while several other enums in this class are
    /// ints. Each enum's width is fixed by its own overload.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryType val) {
        writer.Write((byte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, int[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The mastery type and tab index come before the id list. Because the id list is last, its
    /// size prefix tells the reader where this record ends.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ServerSkillMasteryInfo val) {
        WriteStream(writer, val.SkillMasteryType);
        WriteStream(writer, val.TabIndex);
        WriteStream(writer, val.SkillMasteryIDs);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ServerSkillMasteryInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MapID val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MapClearLevel val) {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// MapID is written before the clear level. Both are unwrapped to their m_value through the
    /// wrapper overloads above.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MapClearInfo val) {
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.Level);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MapClearInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The socket count and socket type are written before the stones, so a reader has the book's
    /// socket layout before it reaches the stones themselves.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookInfo val) {
        WriteStream(writer, val.SealedBookID);
        WriteStream(writer, val.SealedBookSocketCount);
        WriteStream(writer, val.SealedBookSocketType);
        WriteStream(writer, val.SealedBookStones);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// This is the largest record here, with 23 fields. It nests other records and lists, such as
    /// the guild emblem, the mastery infos, the map-clear infos and the sealed books. Its wire
    /// format therefore also changes whenever any overload it calls changes. UserName and
    /// CreatureName are two separate strings, in that order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.CreatureInfo val) {
        WriteStream(writer, val.CreatureType);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.UsingBless);
        WriteStream(writer, val.MaxHp);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.Exp);
        WriteStream(writer, val.EquipItems);
        WriteStream(writer, val.MasteredSkillGrownIDs);
        WriteStream(writer, val.EquippedTitle);
        WriteStream(writer, val.RoyalRank);
        WriteStream(writer, val.HallOfFameRank);
        WriteStream(writer, val.KingdomStoneLevelInfos);
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildName);
        WriteStream(writer, val.GuildEmblemMiniInfo);
        WriteStream(writer, val.SkillMasteryInfos);
        WriteStream(writer, val.CurrentSkillMastery);
        WriteStream(writer, val.MapClearInfos);
        WriteStream(writer, val.SealedBookInfos);
    }
    /// <summary>
    /// ClassID reduces to its m_id, like the other id wrappers.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClassID val) {
        WriteStream(writer, val.m_id);
    }
    /// <summary>
    /// Attack type and attack priority are both sent as 32-bit ints.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, AttackType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, AttackTable.AttackPriority val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// Result codes for entering and leaving the auction are ints on the wire.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.EnterAuctionConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// Gem, and Gold further down, write only their m_value, so each currency amount has the width
    /// of that field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Gem val) {
        WriteStream(writer, val.m_value);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LeaveAuctionConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// The table id comes first and the count second. For an array of three stack items, the stream
    /// holds the size followed by three such pairs.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StackInventoryItem val) {
        WriteStream(writer, val.StackItemTableID);
        WriteStream(writer, val.Count);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StackInventoryItem[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Unlike the other result enums here, which are sent as int, this result code is a single
    /// byte. The reader must use this width for this packet.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AuthorizeConfirmPacket.ResultCodeEnum val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// A list of creatures writes each CreatureInfo in full, so its size grows with every nested
    /// list inside each creature.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.CreatureInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Gold val) {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// RecieveType, MailType and PeriodType are each narrowed to one byte.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RecieveType val) {
        writer.Write((byte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailType val) {
        writer.Write((byte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.PeriodType val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// Thirteen fields are written. The sender comes first, then the delivery and mail kinds with
    /// their value and stack count, then the timing, string index and message, and finally the
    /// period type and the two timestamps. RemainSec, DeleteTime and RegTime are three separate
    /// fields that the reader must keep in this order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailBoxInfo val) {
        WriteStream(writer, val.MailNO);
        WriteStream(writer, val.SenderUserID);
        WriteStream(writer, val.SenderName);
        WriteStream(writer, val.RecieveType);
        WriteStream(writer, val.MailType);
        WriteStream(writer, val.MailTypeValue);
        WriteStream(writer, val.StackCount);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.StringIndex);
        WriteStream(writer, val.Msg);
        WriteStream(writer, val.PeriodType);
        WriteStream(writer, val.DeleteTime);
        WriteStream(writer, val.RegTime);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MailBoxInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Thirteen fields are written. The identifying fields come first, then the time fields, then
    /// the two names, the two flags, the village id and the guild fields. GuildID and GuildName
    /// stay last, in that order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendInfo val) {
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.ConnectTime);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.RemainTime);
        WriteStream(writer, val.UserName);
        WriteStream(writer, val.CreatureName);
        WriteStream(writer, val.IsSend);
        WriteStream(writer, val.IsOnline);
        WriteStream(writer, val.VillageID);
        WriteStream(writer, val.GuildID);
        WriteStream(writer, val.GuildName);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FriendInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The attendance event type is one byte, unlike ServerEventType further down, which is written
    /// as an int.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AuthorizeConfirmPacket.EventType val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// The event type, attendance count and reward table id are written back to back for each
    /// attendance entry.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AuthorizeConfirmPacket.AttendInfo val) {
        WriteStream(writer, val.EventType);
        WriteStream(writer, val.AttendCount);
        WriteStream(writer, val.EventRewardTableID);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.AuthorizeConfirmPacket.AttendInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// MissionType is written as an int, and it leads each mission key.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, MissionTableID val) {
        WriteStream(writer, val.m_value);
    }
    /// <summary>
    /// The type is written before the id, so the pair identifies a mission only in this order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionInfoKey val) {
        WriteStream(writer, val.MissionType);
        WriteStream(writer, val.ID);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MissionInfoKey[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Option type and time-option stamp are both cast to int.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, Assets.Script.Engine.Option.OptionType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TimeOptionStamp val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// The option type and stamp come first, then the option value, then both RemainSec and
    /// EndTime. The record carries two separate time fields.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TimeOptionInfo val) {
        WriteStream(writer, val.OptionType);
        WriteStream(writer, val.TimeOptionStamp);
        WriteStream(writer, val.OptionValue);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.EndTime);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TimeOptionInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// PurchaseType is a single byte.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PurchaseType val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// The purchase type comes first, then the use count, then EndTime before RemainSec. This is
    /// the reverse of the RemainSec/EndTime order in TimeOptionInfo above.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeShopInfo val) {
        WriteStream(writer, val.PurchaseType);
        WriteStream(writer, val.UseCount);
        WriteStream(writer, val.EndTime);
        WriteStream(writer, val.RemainSec);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.FreeShopInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ServerEventType val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// Six fields are written. The event kind and index lead, and the notify flag sits between the
    /// value and the time fields.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.EventInfo val) {
        WriteStream(writer, val.ServerEventType);
        WriteStream(writer, val.EventTypeIndex);
        WriteStream(writer, val.Value);
        WriteStream(writer, val.Notify);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.EndTime);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.EventInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Ticket formula and user ticket type are each one byte.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TicketFormula val) {
        writer.Write((byte)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserTicketType val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// The two single-byte enums lead, followed by the count, the remaining seconds, DayKey and
    /// UpdateTime.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserTicketInfo val) {
        WriteStream(writer, val.TicketFormula);
        WriteStream(writer, val.UserTicketType);
        WriteStream(writer, val.TicketCount);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.DayKey);
        WriteStream(writer, val.UpdateTime);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserTicketInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The underscore-prefixed fields are written in table-map, class-type, remaining-time order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DispatchMapInfo val) {
        WriteStream(writer, val._TableMapID);
        WriteStream(writer, val._ClassType);
        WriteStream(writer, val._RemainTime);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.DispatchMapInfo[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The battle-end result is sent as an int.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleEndConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ItemTableID[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, GachaType val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// The gacha type byte is written first, then the value and the stack count.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, GachaResult val) {
        WriteStream(writer, val.GachaType);
        WriteStream(writer, val.Value);
        WriteStream(writer, val.StackCount);
    }
    /// <summary>
    /// Each caught-monster entry is a class id followed by its count.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleEndRequestPacket.CatchMonster val) {
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.Count);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleEndRequestPacket.CatchMonster[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// global:: makes the type name resolve from the root namespace, so a nested namespace or type
    /// called Assets cannot capture it. The ten fields are written in the order of the statements
    /// below, potion counts first and the three stat values last.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, global::Assets.Script.Engine.BattleResult val) {
        WriteStream(writer, val.UsingPotionCount);
        WriteStream(writer, val.UsingPotionCount2);
        WriteStream(writer, val.FallKillCount);
        WriteStream(writer, val.PlayerDeadCount);
        WriteStream(writer, val.AutoPlay);
        WriteStream(writer, val.GuardCounterCount);
        WriteStream(writer, val.RollCount);
        WriteStream(writer, val.Hp);
        WriteStream(writer, val.Attack);
        WriteStream(writer, val.Defence);
    }
    /// <summary>
    /// The revive and start results are sent as ints, like the battle-end result.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleReviveConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.BattleStartConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, GachaResult[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Both name-change results are ints on the wire.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.NameChangeConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.UserNameChangeConfirmPacket.ResultType val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// The change amount is written before the running total, so a reader gets the delta first and
    /// then the resulting balance.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterGold val) {
        WriteStream(writer, val._UpdateGold);
        WriteStream(writer, val._TotalGold);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterGold[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Same delta-then-total layout as the gold updater, using the Gem overload for both values.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterGem val) {
        WriteStream(writer, val._UpdateGem);
        WriteStream(writer, val._TotalGem);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterGem[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Three groups are written, add first, then delete, then update. Each group is encoded by the
    /// overload for its field's static type, so a reader must apply them in that order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterItem val) {
        WriteStream(writer, val._AddItem);
        WriteStream(writer, val._DeleteItem);
        WriteStream(writer, val._UpdateItem);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterItem[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The map id comes first, then its clear level.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterMap val) {
        WriteStream(writer, val._MapID);
        WriteStream(writer, val._MapClearLevel);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterMap[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Same add, delete and update order as the item updater, using the stack-item field types.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterStackItem val) {
        WriteStream(writer, val._AddItem);
        WriteStream(writer, val._DeleteItem);
        WriteStream(writer, val._UpdateItem);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterStackItem[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// The sort number, table id, open slot index and remaining time are written for each
    /// treasure-box entry.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxItem val) {
        WriteStream(writer, val._SortNum);
        WriteStream(writer, val._ItemTableID);
        WriteStream(writer, val._OpenSlotIndex);
        WriteStream(writer, val._RemainTime);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxItem[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Treasure-box changes use the same three-group add, delete, update layout.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterTreasureBox val) {
        WriteStream(writer, val._AddItem);
        WriteStream(writer, val._DeleteItem);
        WriteStream(writer, val._UpdateItem);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterTreasureBox[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// Exp and Level arrays follow the shared size-then-elements layout, with each element reduced
    /// to its m_value.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Exp[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.Level[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// MONEY_TYPE is written as an int and comes first in each money update.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MONEY_TYPE val) {
        writer.Write((int)val);
    }
    /// <summary>
    /// The money type comes before the amounts, so the delta and total that follow are read against
    /// the right currency.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterMoney val) {
        WriteStream(writer, val._MType);
        WriteStream(writer, val._UpdateMoney);
        WriteStream(writer, val._TotalMoney);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ClientUpdaterMoney[] val) {
        writer.WriteArraySize(val);
        if (val == null) {
            return;
        }
        for (int a = 0; a < val.Length; a++) {
            WriteStream(writer, val[a]);
        }
    }
    /// <summary>
    /// CombatType is an int, while TicketType just below is a single byte.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, CombatType val) {
        writer.Write((int)val);
    }
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TicketType val) {
        writer.Write((byte)val);
    }
    /// <summary>
    /// The ticket type byte is written, then the count, the remaining seconds and the update time.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TicketInfo val) {
        WriteStream(writer, val.TicketType);
        WriteStream(writer, val.TicketCount);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.UpdateTime);
    }
    /// <summary>
    /// _TicketInfo is written inline through the TicketInfo overload. Its four fields sit directly
    /// between _CombatType and SpendTicketCount with no marker, so a reader has to decode the whole
    /// ticket record before it reaches SpendTicketCount.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.CombatInfo val) {
        WriteStream(writer, val._CombatType);
        WriteStream(writer, val._TicketInfo);
        WriteStream(writer, val.SpendTicketCount);
    }
}
