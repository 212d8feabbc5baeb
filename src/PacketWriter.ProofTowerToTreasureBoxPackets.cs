internal static partial class PacketWriter {
    /// <summary>
    /// Serializes the tower-end request. It reserves header room, writes the packet ID as a short,
    /// writes IsClear, BattleResult and RequestKey in that order, and then calls WriteHeader. Each
    /// method here uses the same bracket: ReserveHeaderSpace is the first call and WriteHeader the
    /// last. So the header step always runs after the whole body has gone into the writer.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ProofTowerEndRequestPacket val)
    {
        // This runs before any body bytes are written. The ID and fields written next land after
        // the reserved space, so moving this call below a Write would mix header and body bytes.
        writer.ReserveHeaderSpace();
        // The ID goes through writer.Write with an explicit short cast, not through a WriteStream
        // overload. In C#'s default unchecked context an out-of-range value wraps instead of
        // failing: an ID of 40000 would be written as 40000 - 65536 = -25536.
        writer.Write((short)val.ID);
        // Each field call binds at compile time to the WriteStream overload for the field's
        // declared type. The call order fixes the field order in the body, so swapping two lines
        // or changing a field's type changes the layout a decoder has to follow.
        WriteStream(writer, val.IsClear);
        WriteStream(writer, val.BattleResult);
        WriteStream(writer, val.RequestKey);
        // This is called only after the last field, so the header step sees the full body. If it
        // ran earlier, later fields would fall outside what it covers.
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the tower-end reply as twelve fields after the ID. The order runs from Result
    /// through currencies, items and potions to IsClear, HonorPoint and IsFirstClear. IsClear sits
    /// tenth here but first in the request, because the request and reply layouts are separate and
    /// need not line up.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ProofTowerEndConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        // GachaResult, InventoryItem and the stack items are passed whole to their own overloads.
        // Their encodings nest inside this packet's body with no separate header of their own from
        // this method.
        WriteStream(writer, val.GachaResult);
        WriteStream(writer, val.InventoryItem);
        WriteStream(writer, val.StackInventoryItem);
        WriteStream(writer, val.RestSeconds);
        WriteStream(writer, val.PotionStackItem);
        // PotionStackItem and PotionStackItem2 are two separate fields written back to back.
        // Dropping or reordering either one shifts IsClear, HonorPoint and IsFirstClear.
        WriteStream(writer, val.PotionStackItem2);
        WriteStream(writer, val.IsClear);
        WriteStream(writer, val.HonorPoint);
        WriteStream(writer, val.IsFirstClear);
        writer.WriteHeader();
    }

    /// <summary>
    /// This tower-info request has no payload beyond the ID and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ProofTowerInfoRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the tower-info reply as Result followed by LastClearMapID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ProofTowerInfoConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.LastClearMapID);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the tower-start request as MapID, UsingBless and RequestKey. Among the types here
    /// named ...RequestPacket, RequestKey is the last field in each one that carries it.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ProofTowerStartRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.MapID);
        WriteStream(writer, val.UsingBless);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the tower-start reply. Result comes first, then TicketCount, RemainSec, Gold,
    /// Gem, and TimeOptionInfos last.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ProofTowerStartConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.TicketCount);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.TimeOptionInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// These two gem-amount packet types are written without the ServerLibrary.Packets prefix. They
    /// bind to whatever types of those names are in scope. The reply carries only Gem, and the
    /// request at the next method carries only RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, PurchasedGemAmountConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, PurchasedGemAmountRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the league member info in the order PvpSide, MyInfo, EnemyInfo, TicketCount,
    /// RemainSec, Gem, AIPlay. MyInfo and EnemyInfo each go to their own overload, so their byte
    /// length depends on that overload and not on this method.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattlePvpLeagueMemberInfoPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.PvpSide);
        WriteStream(writer, val.MyInfo);
        WriteStream(writer, val.EnemyInfo);
        WriteStream(writer, val.TicketCount);
        WriteStream(writer, val.RemainSec);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.AIPlay);
        writer.WriteHeader();
    }

    /// <summary>
    /// This start packet has no fields. Its body is just the short ID between ReserveHeaderSpace
    /// and WriteHeader.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.MultiBattlePvpLeagueStartPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the reconnect reply as Success followed by the nested ReconnectInfo.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ReconnectAuthorizeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.ReconnectInfo);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the reconnect request as UserID, InstantKey and TutorialSequence. Unlike most
    /// request types here, it has no RequestKey field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ReconnectAuthorizeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.UserID);
        WriteStream(writer, val.InstantKey);
        WriteStream(writer, val.TutorialSequence);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a buff removal as the target NetID and then BuffTypeID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RemoveBuffPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.BuffTypeID);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a buff request in seven fields. NetID and OriginNetID come first, then
    /// BuffTypeID, BuffLevel, ProbabilityPerTT, CurrentGeneration and SeedDamage. The two NetIDs
    /// are separate, ordered fields and must not be swapped.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RequestBuffPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.OriginNetID);
        WriteStream(writer, val.BuffTypeID);
        WriteStream(writer, val.BuffLevel);
        WriteStream(writer, val.ProbabilityPerTT);
        WriteStream(writer, val.CurrentGeneration);
        WriteStream(writer, val.SeedDamage);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a damage request as NetID, AttackerNetID, IsCritical, Damage and IsLongRange. The
    /// two IsLongRange and IsCritical flags sit on either side of Damage, so their positions are
    /// not interchangeable.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RequestDamagePacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.AttackerNetID);
        WriteStream(writer, val.IsCritical);
        WriteStream(writer, val.Damage);
        WriteStream(writer, val.IsLongRange);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the rest-reward request as Type, UsedRestMinutesForReward and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RestRewardRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Type);
        WriteStream(writer, val.UsedRestMinutesForReward);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the rest-reward reply in ten fields. It covers level and experience, SkillPoint,
    /// the currencies, normal ticket count and remaining seconds, MailBoxInfos, and finally
    /// RewardExp.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RestRewardConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.Level);
        WriteStream(writer, val.Exp);
        WriteStream(writer, val.SkillPoint);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.Gem);
        WriteStream(writer, val.NormalTicketCount);
        WriteStream(writer, val.NormalTicketRemainSec);
        // MailBoxInfos goes to its own overload before RewardExp. Any change to that overload's
        // encoding moves where RewardExp starts.
        WriteStream(writer, val.MailBoxInfos);
        WriteStream(writer, val.RewardExp);
        writer.WriteHeader();
    }

    /// <summary>
    /// The max-level rest-reward request carries only RequestKey after the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RestRewardForMaxLevelRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the max-level reply as Result, Gold and then RewardGold. Both gold values are
    /// written, Gold before RewardGold.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RestRewardForMaxLevelConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.Gold);
        WriteStream(writer, val.RewardGold);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a retreat as NetID, Position, RotationY and RetreatRotationY. The two rotations
    /// are distinct fields, and RotationY is written first.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RetreatPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        WriteStream(writer, val.RetreatRotationY);
        writer.WriteHeader();
    }

    /// <summary>
    /// The return-to-creature-select request carries only RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ReturnToCreatureSelectRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The matching reply type, named as it stands, carries only a Success field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ReturnToCreatreSelectConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a revive as NetID, Position and RotationY, the same three leading fields used by
    /// stand, threaten and spawn below.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RevivePacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the royal-rank skill change reply as Result followed by RoyalRankSkillIndex.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RoyalRankSkillChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RoyalRankSkillIndex);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request carries the chosen RoyalRankSkillIndex ahead of RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RoyalRankSkillChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RoyalRankSkillIndex);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the royal-rank-up reply as Result, RoyalRank and RoyalRankExp. The request below
    /// carries only RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RoyalRankUpConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RoyalRank);
        WriteStream(writer, val.RoyalRankExp);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.RoyalRankUpRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the socket change reply as Result, ResultSocketType and _ClientUpdater. Where a
    /// reply here carries _ClientUpdater, it is the last field before WriteHeader.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookSocketChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.ResultSocketType);
        WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the socket change request as TargetBookID, TargetPos and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookSocketChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.TargetBookID);
        WriteStream(writer, val.TargetPos);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The stone-append reply holds only Result and _ClientUpdater.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookStoneAppendConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the stone-append request as TargetBookID, AppendPos, StackItemTableID and
    /// RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookStoneAppendRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.TargetBookID);
        WriteStream(writer, val.AppendPos);
        WriteStream(writer, val.StackItemTableID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The stone-remove reply holds only Result and _ClientUpdater, the same layout as the append
    /// reply.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookStoneRemoveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the stone-remove request as TargetBookID, RemovePoss and RequestKey. RemovePoss
    /// is written through whatever overload matches its declared type.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SealedBookStoneRemoveRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.TargetBookID);
        WriteStream(writer, val.RemovePoss);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The secession reply carries only Result. The request below carries only RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SecessionConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SecessionRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the creature-select reply in thirty fields, from Success and classID through
    /// ActivatedEquipmentSlotGroup. Field classID is lower-case here, while the request uses
    /// ClassID. Both are separate members and are written as they stand.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SelectCreatureConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.classID);
        WriteStream(writer, val.InventoryItems);
        WriteStream(writer, val.StackInventoryItems);
        WriteStream(writer, val.SkillGrownLockIDs);
        WriteStream(writer, val.SP);
        WriteStream(writer, val.PurchaseSP);
        WriteStream(writer, val.TicketInfos);
        WriteStream(writer, val.MapClearInfos);
        WriteStream(writer, val.RewardAvailableMissions);
        // Every field below RegionID depends on all earlier overloads writing their exact lengths.
        // A change in any one of them shifts the rest of this long body.
        WriteStream(writer, val.RegionID);
        WriteStream(writer, val.ExpansionCount);
        WriteStream(writer, val.PetExpansionCount);
        WriteStream(writer, val.EquipStackItem);
        WriteStream(writer, val.EquipStackItem2);
        WriteStream(writer, val.RestSeconds);
        WriteStream(writer, val.ConnectKeepSeconds);
        WriteStream(writer, val.EarnedTitles);
        WriteStream(writer, val.RoyalRankExp);
        WriteStream(writer, val.RoyalRankSkillIndex);
        WriteStream(writer, val.InfinityTowerAdvancedStartAvailableInfos);
        WriteStream(writer, val.TutorialEnabled);
        WriteStream(writer, val.TutorialSequence);
        WriteStream(writer, val.ShopProductOpenInfos);
        // Akkad is written between ShopProductOpenInfos and SkillMasteryInfos. Its overload is
        // picked by its declared type like every other field.
        WriteStream(writer, val.Akkad);
        WriteStream(writer, val.SkillMasteryInfos);
        WriteStream(writer, val.CurrentSkillMastery);
        WriteStream(writer, val.OpenSkillMastery);
        WriteStream(writer, val.IsGuardian);
        // Adding a new field right before WriteHeader keeps every existing field at its current
        // position. Inserting one higher up moves everything after it.
        WriteStream(writer, val.ActivatedEquipmentSlotGroup);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the creature-select request as ClassID followed by RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SelectCreatureRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.ClassID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The shared-storage info reply writes Success, then InventoryItems, then StackInventoryItems.
    /// The request below carries only RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageInfoConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Success);
        WriteStream(writer, val.InventoryItems);
        WriteStream(writer, val.StackInventoryItems);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageInfoRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the shared-storage item reply as Result, SharedStorageType, ItemID and
    /// InventoryItem.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageItemConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SharedStorageType);
        WriteStream(writer, val.ItemID);
        WriteStream(writer, val.InventoryItem);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request mirrors the reply's SharedStorageType and ItemID in the same order, followed by
    /// RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageItemRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SharedStorageType);
        WriteStream(writer, val.ItemID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the shared-storage stack reply as Result, SharedStorageType and StackItemTableID,
    /// then two counts. StackCount is written before StorageStackCount, so swapping them would swap
    /// their meaning on decode.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageStackItemConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SharedStorageType);
        WriteStream(writer, val.StackItemTableID);
        WriteStream(writer, val.StackCount);
        WriteStream(writer, val.StorageStackCount);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request writes SharedStorageType, StackItemTableID, a single StackCount and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SharedStorage.SharedStorageStackItemRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SharedStorageType);
        WriteStream(writer, val.StackItemTableID);
        WriteStream(writer, val.StackCount);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// A shield-broken packet carries only the NetID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ShieldBrokenPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        writer.WriteHeader();
    }

    /// <summary>
    /// The popup request carries only RequestKey. Its reply below has no Result field, only
    /// SequentialShopProducts.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SequentialShopProductPopupRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SequentialShopProductPopupConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SequentialShopProducts);
        writer.WriteHeader();
    }

    /// <summary>
    /// The shop-open request carries only RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ShopOpenRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The shop-open reply has no Result field. It writes ShopEventInfos, then MileagePoint, then
    /// MileageRewardStep.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ShopOpenConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.ShopEventInfos);
        WriteStream(writer, val.MileagePoint);
        WriteStream(writer, val.MileageRewardStep);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the purchase reply as Result followed by ResultProduct.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ShopPurchaseConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.ResultProduct);
        writer.WriteHeader();
    }

    /// <summary>
    /// This purchase request type comes from the LoginServer namespace, unlike its reply. It writes
    /// ShopTableID, IsEventGoods and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.LoginServer.ShopPurchaseRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.ShopTableID);
        WriteStream(writer, val.IsEventGoods);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The product-open notice carries only ShopProductOpenInfos. The creature-select reply also
    /// writes this field.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ShopProductOpenNotifyPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.ShopProductOpenInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the targeting-effect toggle as NetID followed by the ShouldShow flag.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ShowHideCoreTargetingEffectPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.ShouldShow);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the skill-init reply as Result, SkillInitType, TabIndices, RemainSP and Gold.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillInitConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SkillInitType);
        WriteStream(writer, val.TabIndices);
        WriteStream(writer, val.RemainSP);
        WriteStream(writer, val.Gold);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request sends SkillInitType and TabIndices in the same order as the reply, then
    /// RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillInitRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SkillInitType);
        WriteStream(writer, val.TabIndices);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the skill-lock removal reply as Result, UnlockID and Gem. The request below sends
    /// UnlockID and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillLockRemoveConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.UnlockID);
        WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillLockRemoveRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.UnlockID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the mastery-init request as SkillInitType, a single TabIndex and RequestKey. It
    /// uses TabIndex, while the skill-init request uses TabIndices.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryInitRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SkillInitType);
        WriteStream(writer, val.TabIndex);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The mastery-init reply writes Result, SkillMasteryInfos and then _ClientUpdater.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryInitConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SkillMasteryInfos);
        WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// The mastery-open request sends SkillMasteryType and RequestKey. Its reply echoes
    /// SkillMasteryType between Result and _ClientUpdater.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryOpenRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SkillMasteryType);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryOpenConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SkillMasteryType);
        WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes mastery registration as TabIndex, then four ID fields in suffix order 0 to 3,
    /// then RequestKey. The four IDs are positional, so their write order is what tells them apart.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryRegistRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.TabIndex);
        WriteStream(writer, val.SkillMasteryID_0);
        WriteStream(writer, val.SkillMasteryID_1);
        WriteStream(writer, val.SkillMasteryID_2);
        WriteStream(writer, val.SkillMasteryID_3);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The registration reply writes Result followed by one SkillMasteryInfo.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryRegistConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SkillMasteryInfo);
        writer.WriteHeader();
    }

    /// <summary>
    /// The type-change request sends SkillMasteryType and RequestKey. Its reply carries only
    /// Result.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryTypeChangeRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SkillMasteryType);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillMasteryTypeChangeConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the skill-point purchase reply as Result, RemainSP, PurchaseSP and Gem.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillPointPurchaseConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.RemainSP);
        WriteStream(writer, val.PurchaseSP);
        WriteStream(writer, val.Gem);
        writer.WriteHeader();
    }

    /// <summary>
    /// The request sends the SkillPoint amount followed by RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillPointPurchaseRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SkillPoint);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the skill-grow reply as Result, SkillGrownTableID and RemainSP. The request below
    /// sends SkillGrownTableID and RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillGrownConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.Result);
        WriteStream(writer, val.SkillGrownTableID);
        WriteStream(writer, val.RemainSP);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SkillGrownRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.SkillGrownTableID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a spawn as NetID, Position and RotationY, then HP and RespawnCount after the
    /// shared pose fields.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.SpawnPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        WriteStream(writer, val.HP);
        WriteStream(writer, val.RespawnCount);
        writer.WriteHeader();
    }

    /// <summary>
    /// A stand packet is just NetID, Position and RotationY.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StandPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a stuck hit as NetID, AttackerNetID, WeaponBoneType, DefeatType and
    /// KnockdownDistance.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.StickedPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.AttackerNetID);
        WriteStream(writer, val.WeaponBoneType);
        WriteStream(writer, val.DefeatType);
        WriteStream(writer, val.KnockdownDistance);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes a threaten action as NetID, Position, RotationY and then Index.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.ThreatenPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.NetID);
        WriteStream(writer, val.Position);
        WriteStream(writer, val.RotationY);
        WriteStream(writer, val.Index);
        writer.WriteHeader();
    }

    /// <summary>
    /// The title-equip reply uses TitleEquipResult instead of a Result field, then writes
    /// CurrentTitleTableID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TitleEquipConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.TitleEquipResult);
        WriteStream(writer, val.CurrentTitleTableID);
        writer.WriteHeader();
    }

    /// <summary>
    /// The title-equip request sends TitleTableID followed by RequestKey.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TitleEquipRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.TitleTableID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The treasure-box info request carries only RequestKey. The reply below carries only
    /// _TreasureBoxInfos.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxInfoRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxInfoConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val._TreasureBoxInfos);
        writer.WriteHeader();
    }

    /// <summary>
    /// Serializes the box-open-end request as _SortNum, _OPCode and RequestKey, in that order.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxOpenEndRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val._SortNum);
        WriteStream(writer, val._OPCode);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }

    /// <summary>
    /// The box-open-end reply writes _Result and then _ClientUpdater.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxOpenEndConfirmPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val._Result);
        WriteStream(writer, val._ClientUpdater);
        writer.WriteHeader();
    }

    /// <summary>
    /// The slot-expansion request carries only RequestKey after the ID.
    /// </summary>
    private static void WriteStream(ServerLibrary.Packets.Writer writer, ServerLibrary.Packets.TreasureBoxOpenSlotExpansionRequestPacket val)
    {
        writer.ReserveHeaderSpace();
        writer.Write((short)val.ID);
        WriteStream(writer, val.RequestKey);
        writer.WriteHeader();
    }
}
