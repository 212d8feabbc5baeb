/*
 * Declares the shared data vocabulary of the game server library: short base numbers for packet id
 * groups, enums that name codes exchanged with the server, and structs whose public fields carry
 * ranking, shop, mail, party, guild and reconnect data. The structs hold no logic apart from two
 * query helpers on GuildInfo. Three interfaces describe how these values move: IPacketStreamer
 * builds a packet from a Reader or turns one into bytes, ITypeIO reads and writes single values,
 * and ISocketController pairs asynchronous receive and send calls with a Cipher. Each enum's
 * declared backing type sets its underlying size, one byte for byte and sbyte, four for int.
 */
using System;
using System.Reflection;
using System.Net.Sockets;
using ServerLibrary.Packets.Guild;
using UnityEngine;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;

namespace ServerLibrary
{
    /// <summary>
    /// Base numbers for groups of packet ids. Bases step by 100 from 1000 to 2300 and then from
    /// 5000 to 5200, so if a group numbers its ids upward from its base, more than 100 ids would
    /// run into the next base. Being const, each value is copied into calling code at compile time,
    /// so changing one means rebuilding every caller that reads it.
    /// </summary>
    public static class PacketIDIndex
    {
        public const short PARTY_PUBLIC_PACKET_ID = 1000;
        public const short EXPLORATION_START_PACKET_ID = 1100;
        public const short GUILD_BATTLE_PACKET_ID = 1200;
        public const short TREASUREBOX_START_PACKET_ID = 1300;
        public const short GUILD_START_PACKET_ID = 1400;
        public const short PET_PACKET_ID = 1500;
        public const short GUARDIAN_PACKET_ID = 1600;
        public const short SKILL_MASTERY_PACKET_ID = 1700;
        public const short USE_ITEM_PACKET_ID = 1800;
        public const short EQUIPMENT_SLOT_GROUP_PACKET_ID = 1900;
        public const short DISPATCH_PACKET_ID = 2000;
        public const short SEAL_BOOK_START_PACKET_ID = 2100;
        public const short PROOF_TOWER_START_PACKET_ID = 2200;
        public const short MILEAGE_REWARD_START_PACKET_ID = 2300;
        /// <summary>
        /// The jump from 2300 to 5000 leaves the values in between without any base here.
        /// </summary>
        public const short IAP_START_PACKET_ID = 5000;
        public const short KINGDOMSTONE_START_PACKET_ID = 5100;
        public const short LOGIN_START_PACKET_ID = 5200;
    }
}

namespace ServerLibrary.Packets
{
    /// <summary>
    /// Byte-backed account codes whose values are not contiguous (1, 3, 5, 6, 7, 9, 99); casting
    /// any other byte yields an unnamed value that Enum.IsDefined rejects.
    /// </summary>
    public enum AccountType : byte
    {
        User_Experience = 1,
        User_Normal = 3,
        User_QA = 5,
        User_GM = 6,
        User_Admin = 7,
        User_Bot = 9,
        User_None = 99,
        /// <summary>
        /// DEFAULT is an alias for User_Normal with the same value 3, so the two compare equal, and
        /// which name ToString returns for 3 is not defined.
        /// </summary>
        DEFAULT = User_Normal,
    }

    /// <summary>
    /// A default-initialized AlarmInfo is 0, which is Alway_Deny, not None.
    /// </summary>
    public enum AlarmInfo : byte
    {
        Alway_Deny = 0,
        Night_Reception = 1,
        DayTime_Reception = 2,
        Always_Reception = 3,
        /// <summary>
        /// None is 4, not 0, so an unset field reads as Alway_Deny rather than None.
        /// </summary>
        None = 4,
    }

    /// <summary>
    /// Value type: assigning or passing it copies every field, and in default(AsyncRankerInfo) the
    /// two String fields are null and the numeric fields are 0.
    /// </summary>
    public struct AsyncRankerInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public Level Level;
        public String Name;
        public String CreatureName;
        public int Ranking;
        /// <summary>
        /// RankScore is long while Ranking is int, so scores can exceed the int range even though
        /// positions cannot.
        /// </summary>
        public long RankScore;
        public int LeagueClass;

    }


    /// <summary>
    /// Signed byte so the invalid marker can be -1. No member has value 0, so a zeroed field is
    /// neither a country nor INVALID_COUNTRY_ID.
    /// </summary>
    public enum CountryID : sbyte
    {

        INVALID_COUNTRY_ID = -1,

        KOREA = 1,

        USA = 2,

        CHINA = 3,

        JAPAN = 4,

    }

    /// <summary>
    /// Each ranking sits next to the total user count it is measured against, e.g. PVPRanking 12 of
    /// PVPTotalUser 500.
    /// </summary>
    public struct CreatureRankingInfo
    {
        public int LeagueClass;
        public int PVPRanking;
        public int PVPTotalUser;
        public int InfinityTowerRanking;
        public int InfinityTowerTotalUser;
        public int DefenceModeRanking;
        public int DefenceModeTotalUser;
        public int FreeForAllRanking;
        public int FreeForAllTotalUser;
    }

    public struct DynamicOption
    {
        public ItemDynamicOptionID DynamicOptionValueID;
        /// <summary>
        /// A byte, so positions range from 0 to 255.
        /// </summary>
        public byte OptionValuePosition;
    }

    public struct EliteRaidRankerInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public Level Level;
        public String UserName;
        public String CreatureName;
        public int Ranking;
        public long RankScore;
        public int WinCount;
    }

    /// <summary>
    /// Carries both a remaining-seconds count and an absolute end time; nothing in this struct
    /// keeps the two in step.
    /// </summary>
    public struct EventInfo
    {
        public ServerEventType ServerEventType;
        public int EventTypeIndex;
        public int Value;
        public String Notify;
        public int RemainSec;
        public long EndTime;
    }

    public enum ExpansionType : int
    {
        EXPANSION_TYPE_ITEM = 0x00,
        EXPANSION_TYPE_PET = 0x01
    }

    public struct ExplorationContributionData
    {
        public NetID NetID;
        public long Damage;
    }

    public struct ExplorationMonsterKilledData
    {
        public int MonsterID;
        public int MonsterCount;
    }

    /// <summary>
    /// Int-backed categories numbered 0 to 7 in step order, with Daily_Step first and Final_Step
    /// last.
    /// </summary>
    public enum Exploration_CategoryType : int
    {
        Daily_Step = 0x00,
        Step_1 = 0x01,
        Step_2 = 0x02,
        Step_3 = 0x03,
        Step_4 = 0x04,
        Step_5 = 0x05,
        Total_Step = 0x06,
        Final_Step = 0x07
    }

    /// <summary>
    /// Weekly_Sun through Weekly_Sat run 2 to 8 in System.DayOfWeek order, Sunday first, so a
    /// DayOfWeek value d corresponds to the value d + 2; Wednesday, 3, gives 5, Weekly_Wed.
    /// </summary>
    public enum Exploration_SubType : int
    {
        Explore_Daily = 0x00,
        Explore_Weekly = 0x01,
        Weekly_Sun = 0x02,
        Weekly_Mon = 0x03,
        Weekly_Tue = 0x04,
        Weekly_Wed = 0x05,
        Weekly_Thu = 0x06,
        Weekly_Fri = 0x07,
        Weekly_Sat = 0x08
    }

    public struct FreeForAllRankerInfo
    {
        public UserID UserId;
        public int Ranking;
        public long RankScore;
        public String Name;
        public String CreatureName;
        public ClassID ClassID;
        public Level Level;
    }

    public struct FreeForAllScore
    {
        public NetID NetID;
        public int KillCount;
        public long RankScore;
    }

    /// <summary>
    /// RemainSec and EndTime describe the same deadline in two forms and are not tied together
    /// here.
    /// </summary>
    public struct FreeShopInfo
    {
        public PurchaseType PurchaseType;
        public int UseCount;
        public long EndTime;
        public int RemainSec;
    }

    /// <summary>
    /// Holds both RemainSec (int) and RemainTime (long); the struct sets no relation between them.
    /// </summary>
    public struct FriendInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public Level Level;
        public long ConnectTime;
        public int RemainSec;
        public long RemainTime;
        public String UserName;
        public String CreatureName;
        public bool IsSend;
        public bool IsOnline;
        public int VillageID;
        /// <summary>
        /// GuildID and GuildName are separate fields, so a friend's guild name travels with the id
        /// and needs no lookup.
        /// </summary>
        public GuildID GuildID;
        public String GuildName;
    }

    public enum GrowthPackageConditionType : int
    {
        PC_Level = 0x00
    }

    /// <summary>
    /// Base is 0, so a default-initialized GrowthPackageType is Base.
    /// </summary>
    public enum GrowthPackageType : int
    {
        Base = 0x00,
        Special1 = 0x01,
        Special2 = 0x02
    }

    public struct GuildMemberScore
    {
        public NetID NetID;
        public int KillCount;
        public long RankScore;
    }

    public struct GuildScore
    {
        public GuildID GuildID;
        public long RankScore;
        public long BuffZoneTaskScore;
    }

    /// <summary>
    /// Create maps a PacketID together with a Reader to an IPacket; GetBytes goes the other way,
    /// from an IPacket to a byte array.
    /// </summary>
    public interface IPacketStreamer
    {
        IPacket Create(PacketID packetID, Reader reader);

        byte[] GetBytes(IPacket packet);
    }

    /// <summary>
    /// Read-only view of one battle's outcome; every member is a getter, so callers cannot change a
    /// result through this interface.
    /// </summary>
    public interface ISingleBattleResult
    {

        // Properties
        bool IsCleared { get; }
        GachaResult IGachaResults { get; }
        Exp IExp { get; }
        Level ILevel { get; }
        ItemTableID[] IRewardItems { get; }
        StackInventoryItem[] IRewardStackItems { get; }
        Exp IWinExp { get; }
        Gold IRewardGold { get; }
        MapClearLevel IMapClearLevel { get; }

    }

    /// <summary>
    /// Its Begin and End methods have the same signatures as System.Net.Sockets.Socket's
    /// asynchronous receive and send methods.
    /// </summary>
    public interface ISocketController
    {

        // Methods
        void Close();

        /// <summary>
        /// Takes an IPacket rather than raw bytes, so callers hand over packets that are already
        /// built.
        /// </summary>
        void OnPacketReceived(IPacket packet);

        /// <summary>
        /// Under the Begin/End pattern, the IAsyncResult returned here is passed to EndReceive,
        /// whose int result is the number of bytes received.
        /// </summary>
        IAsyncResult BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback);

        int EndReceive(IAsyncResult asyncResult);

        /// <summary>
        /// The IAsyncResult returned here is passed to EndSend, whose int result is the number of
        /// bytes sent.
        /// </summary>
        IAsyncResult BeginSend(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback);

        int EndSend(IAsyncResult asyncResult);

        // Properties
        Cipher Cipher { get; }

    }

    /// <summary>
    /// Read and Write use object, so value types such as the structs in this file are boxed on the
    /// way through.
    /// </summary>
    public interface ITypeIO
    {

        // Methods
        object Read(Reader reader);

        void Write(Writer writer, object value);

        /// <summary>
        /// CreateArray lets a caller allocate a typed Array of a given length without naming the
        /// element type at compile time.
        /// </summary>
        Array CreateArray(int length);

    }

    public struct InfinityTowerAdvancedStartAvailableInfo
    {
        /// <summary>
        /// sbyte, so tower levels range from -128 to 127.
        /// </summary>
        public sbyte InfinityTowerLevel;
        public bool AdvancedStartAvailable;
    }

    /// <summary>
    /// Values start at 1 and Join_None is 0x63, which is 99; a default-initialized InviteType is 0,
    /// which names no member.
    /// </summary>
    public enum InviteType : int
    {
        JoinNormal = 0x01,
        JoinKakao_Friend = 0x02,
        Join_Event = 0x03,
        Join_PPI = 0x04,
        Join_CPI = 0x05,
        Join_None = 0x63
    }

    /// <summary>
    /// No explicit values, so members take 0 to 4 in order and inserting a member in the middle
    /// renumbers the rest.
    /// </summary>
    public enum ItemMessageType : byte
    {
        Levelup,
        Reward,
        Coop,
        Shop,
        Produced
    }

    public enum LanguageID : sbyte
    {

        INVALID_LANGUAGE_ID = -1,

        KOREAN = 1,

        ENGLISH = 2,

        CHINESE = 3,

    }

    public struct LastWeekTotalRankerInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public int Ranking;
        public long RankScore;
        public int Stage;
        public sbyte InfinityTowerLevel;
        public int PlayTime;
        public int Level;
        public int CheerCount;
        public String UserName;
        public String CreatureName;
        public String GuildName;
    }

    /// <summary>
    /// Embeds CreatureInfo by value, so copying this struct also copies that CreatureInfo.
    /// </summary>
    public struct LatWeekRankerInfo
    {
        public UserID UserID;
        public int Ranking;
        public CreatureInfo CreatureInfo;
    }

    public enum MONEY_TYPE : int
    {
        MONEY_TYPE_AKKAD = 0x00,
        MONEY_TYPE_GEM = 0x01,
        MONEY_TYPE_GOLD = 0x02
    }

    /// <summary>
    /// Codes run without gaps from 0x00 to 0x14, that is 0 to 20, one per member.
    /// </summary>
    public enum MailType : byte
    {
        ItemPackage = 0x00,
        Gold = 0x01,
        Gem = 0x02,
        PVE_TICKET = 0x03,
        Level_ItemPackage = 0x04,
        HonorPoint = 0x05,
        StackItem = 0x06,
        PurchaseGem = 0x07,
        NickNameChange = 0x08,
        JewerlySelection = 0x09,
        Auction_Item = 0x0A,
        Auction_StackItem = 0x0B,
        Auction_Gem = 0x0C,
        Akkad = 0x0D,
        SelectedItem = 0x0E,
        DEFENCE_TICKET = 0x0F,
        FFA_TICKET = 0x10,
        LEAGUE_TICKET = 0x11,
        RAID_TICKET = 0x12,
        GUILDBATTLE_TICKET = 0x13,
        UserNameChange = 0x14
    }

    /// <summary>
    /// Store codes run from 11 to 18, with 99 as the catch-all and -1 as the invalid marker; 0
    /// names no member.
    /// </summary>
    public enum MarketID : sbyte
    {

        INVALID_MARKET_ID = -1,

        APPLE_STORE = 11,

        GOOGLE_STORE = 12,

        T_STORE = 13,

        OLLEH_STORE = 14,

        OZ_STORE = 15,

        SAMSUNG_STORE = 16,

        APP_FREE = 17,

        N_STORE = 18,

        ETC_MARKET_ID = 99,

    }

    /// <summary>
    /// No access modifier, so this struct is internal and cannot be used from outside this
    /// assembly.
    /// </summary>
    struct MaterialStackItem
    {
        public StackItemTableID TargetItemTableID;
        public int Count;
    }

    public enum MissionCategory : byte
    {
        DAILY_MISSION = 0x00
    }

    public struct MissionInfo
    {
        public int MissionTableID;
        public OldMissionType MissionType;
        public int MissionCount;
        public bool RewardRespons;
        public bool MissionComplete;
    }

    public enum MissionStatusType : int
    {
        MISSION_STATUS_TYPE_INVALID = 0x00,
        MISSION_STATUS_TYPE_IN_PROGRESS = 0x01,
        MISSION_STATUS_TYPE_REPEAT_COMPLETE = 0x02,
        MISSION_STATUS_TYPE_REWARD_COMPLETE = 0x03,
        MISSION_STATUS_TYPE_EXPIRED = 0x04
    }

    public enum MissionType : int
    {
        MISSION_TYPE_TIME_LIMIT = 0x00,
        MISSION_TYPE_QUEST_BOOK = 0x01,
        MISSION_TYPE_DIARY = 0x02,
        MISSION_TYPE_STORY_MODE = 0x03,
        MISSION_TYPE_HIDDEN = 0x04,
        MISSION_TYPE_GROWTH_PACKAGE = 0x05,
        MISSION_Type_OPENSHOP = 0x06,
        MISSION_Type_EXPLORATION = 0x07,
        MISSION_TYPE_SEALEDBOOK = 0x08
    }

    /// <summary>
    /// Position is a UnityEngine.Vector3 and Rotation a single float, so a spawned monster's facing
    /// is one angle, not a full orientation.
    /// </summary>
    public struct MonsterInfo
    {
        public int ZoneID;
        public NetID NetID;
        public Vector3 Position;
        public float Rotation;
        public int HP;
        public int TransformIndex;
        public bool IsGroggy;
        public int SpawnCount;
    }

    public struct MosterSpawnInfo
    {
        public NetID NetID;
        public Vector3 Position;
        public float Rotation;
        public int MaxHP;
    }

    /// <summary>
    /// -1 is invalid and 99 the catch-all; 0 names no member.
    /// </summary>
    public enum OSID : sbyte
    {

        INVALID_OS_ID = -1,

        IOS = 1,

        ANDROID = 2,

        TIZEN = 3,

        WINDOWS = 4,

        ETC_OS_ID = 99,

    }

    public struct PartyBattleCancelInfo
    {
        public int Reason;
        public UserID UserID;
    }

    /// <summary>
    /// ClassID here is a plain int, unlike the ClassID-typed fields in the other structs, so moving
    /// a value between them needs a conversion.
    /// </summary>
    public struct PartyInfo
    {
        public String PartyName;
        public PartyOption PartyOption;
        public long PartyID;
        public UserID OwnerID;
        public int ClassID;
        public Level OwnerLevel;
        public String OwnerName;
    }

    /// <summary>
    /// Embeds a PartyInfo by value and adds the current member count next to it.
    /// </summary>
    public struct PartyInfoWithMemberCount
    {
        public PartyInfo PartyInfo;
        public int CurrentMemberCount;
    }

    /// <summary>
    /// No access modifier, so this enum is internal to the assembly.
    /// </summary>
    enum PartyMemberUpdateReason : int
    {
        PARTY_MEMBER_UPDATE_REASON_LEVEL_UP = 0x00,
        PARTY_MEMBER_UPDATE_REASON_EQUIP_UNEQUIP = 0x01
    }

    /// <summary>
    /// Three payment rules numbered 0 to 2; a default-initialized PartyOption is MEMBER_PAY_ONLY.
    /// </summary>
    public enum PartyOption : int
    {
        PARTY_OPTION_MEMBER_PAY_ONLY = 0x00,
        PARTY_OPTION_OWNER_PAY_IF_MEMBER_CANNOT_PAY = 0x01,
        PARTY_OPTION_OWNER_PAY_ALWAYS = 0x02
    }

    /// <summary>
    /// Implicit values: Peroid is 0 and Permanent is 1, so an unset field reads as Peroid.
    /// </summary>
    public enum PeriodType : byte
    {
        Peroid,
        Permanent
    }

    /// <summary>
    /// sbyte values go up to 127, which leaves room above PC's 100; -1 is invalid and 0 names no
    /// member.
    /// </summary>
    public enum PlatformID : sbyte
    {
        INVALID_PLATFORM_ID = -1,
        KAKAO = 1,
        NAVER_LINE = 2,
        NAVER_BAND = 3,
        FACEBOOK = 4,
        GUEST = 5,
        GAMECENTER_IOS = 6,
        GOOGLE = 7,
        TWITTER = 8,
        TAIWAN_MYPLAY = 9,
        ETC_PLATFORM_ID = 99,
        PC = 100
    }

    public struct ProofTowerRankerInfo
    {
        public UserID UserId;
        public int Ranking;
        public long RankScore;
        public String Name;
        public String CreatureName;
        public ClassID ClassID;
        public Level Level;
    }

    public struct RandomFriendInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public Level Level;
        public long ConnectTime;
        public String UserName;
        public String CreatureName;
    }

    public struct RankerDefenceModeInfo
    {
        public UserID UserId;
        public int Ranking;
        public int PlayTime;
        public byte StoneHP;
        public int MapGrade;
        public long RankScore;
        public String Name;
        public String CreatureName;
        public ClassID ClassID;
        public Level Level;
    }

    public struct RankerInfo
    {
        public UserID UserID;
        public int Ranking;
        public long RankScore;
        public int PlayTime;
        public int StageCount;
        public sbyte InfinityTowerLevel;
        public String Name;
        public String CreatureName;
        public ClassID ClassID;
        public Level Level;
    }

    /// <summary>
    /// AsyncRankerInfo is an array field, so it is null in a default RankingBattleResult until
    /// something assigns it.
    /// </summary>
    public struct RankingBattleResult
    {
        public int Ranking;
        public long RankScore;
        public int WinCount;
        public int LoseCount;
        public int Successive_win;
        public AsyncRankerInfo[] AsyncRankerInfo;
        public int HonorPoint;
        public int RewardHonorPoint;
        public int RestSeconds;
        public int CurrentLeagueClass;
    }
    /// <summary>
    /// Implicit values 0 to 6 in declaration order; Present is the default.
    /// </summary>
    public enum RecieveType : byte
    {
        Present,
        Reward,
        Attend,
        Push,
        Purchase,
        EventBonus,
        Auction
    }

    /// <summary>
    /// Copying this struct copies only the references of its many array fields, so two copies share
    /// the same arrays, and in a default instance every array is null.
    /// </summary>
    public struct ReconnectInfo
    {
        public bool IsVillage;
        public MissionInfoKey[] RewardAvailableMissions;
        public FriendInfo[] ToFriendInfos;
        public FriendInfo[] RequestFriendInfos;
        public FriendInfo[] InvitedFriendInfos;
        public ShopProductStateInfo[] ShopProductOpenInfos;
        public EventInfo[] EventInfos;
        public long Gold;
        public long Gem;
        public int HonorPoint;
        public TimeOptionInfo[] TimeOptionInfos;
        public MailBoxInfo[] MailBoxInfos;
        public FreeShopInfo[] FreeShopInfos;
        public GuildID GuildID;
        public int GuildLeaveRemainSec;
        public InventoryItem[] InventoryItems;
        public StackInventoryItem[] StackInventoryItems;
        public SkillGrownLockID[] SkillGrownLockIDs;
        public int SP;
        public int PurchaseSP;
        public TicketInfo[] TicketInfos;
        public MapClearInfo[] MapClearInfos;
        public int RegionID;
        /// <summary>
        /// ExpansionCount and PetExpansionCount are bytes, so each count is held within 0 to 255.
        /// </summary>
        public byte ExpansionCount;
        public byte PetExpansionCount;
        /// <summary>
        /// Two separate stack item fields, which line up with the two StackItemEquipSlotIndex
        /// values 0 and 1.
        /// </summary>
        public StackItemTableID EquipStackItem;
        public StackItemTableID EquipStackItem2;
        public int RestSeconds;
        public int KeepSeconds;
        public int[] EarnedTitles;
        public long RoyalRankExp;
        public sbyte RoyalRankSkillIndex;
        public InfinityTowerAdvancedStartAvailableInfo[] InfinityTowerAdvancedStartAvailableInfos;
        public int TutorialSequence;
        public UserTicketInfo[] UserTicketInfos;
        public EquipmentSlotGroup ActivatedEquipmentSlotGroup;
        public DispatchMapInfo[] _DispatchMapInfos;
    }

    public enum RestRewardType : int
    {
        REST_REWARD_TYPE_NORMAL = 0x00,
        REST_REWARD_TYPE_GOLD = 0x01,
        REST_REWARD_TYPE_GEM = 0x02
    }

    public struct SequentialShopProduct
    {
        public int SequentialShopProductTableID;
        public int ShopTableID;
    }

    /// <summary>
    /// Codes run without gaps from 0x00 to 0x16, that is 0 to 22.
    /// </summary>
    public enum ServerEventType : int
    {
        Time_Option = 0x00,
        Ticket = 0x01,
        Shop = 0x02,
        Notify = 0x03,
        Ranker = 0x04,
        Gold_Dungeon = 0x05,
        Weekly_Dungeon = 0x06,
        InfinityTower_Honor_Point = 0x07,
        Leauge_Honor_Point = 0x08,
        Shop_Free_Count = 0x09,
        Rune_Upgrade = 0x0A,
        Rune_Change = 0x0B,
        Rune_Remove = 0x0C,
        Skill_Init = 0x0D,
        Item_Value_Change = 0x0E,
        Select_Option_Change = 0x0F,
        Group_Option_Change = 0x10,
        EliteRaid_Ticket = 0x11,
        EliteRaid_SpecialBoss = 0x12,
        Item_Upgrade = 0x13,
        Dispatch_Time = 0x14,
        Dispatch_RewardItem = 0x15,
        Dispatch_RewardPackageItem = 0x16
    }

    public struct ShopEventInfo
    {
        public int ShopTableID;
        public int Value;
        public int RemainSec;
        public long EndTime;
    }

    /// <summary>
    /// Implicit values: OPEN is 0, so an unset state reads as open.
    /// </summary>
    public enum ShopProductOpenState : byte
    {
        SHOP_PRODUCT_OPEN_STATE_OPEN,
        SHOP_PRODUCT_OPEN_STATE_CLOSED,
        SHOP_PRODUCT_OPEN_STATE_OPEN_TEMPORARILY
    }

    /// <summary>
    /// AVAILABLE is 0, so a default-initialized state reads as available.
    /// </summary>
    public enum ShopProductPurchaseState : byte
    {
        SHOP_PRODUCT_STATE_AVAILABLE,
        SHOP_PRODUCT_STATE_WAITING_COOL_TIME,
        SHOP_PRODUCT_STATE_WAITING_PURCHASE_COUNT_RESET,
        SHOP_PRODUCT_STATE_OUT_OF_STOCK
    }

    public struct ShopProductStateInfo
    {
        public int ShopID;
        public ShopProductOpenState OpenState;
        public ShopProductPurchaseState PurchaseState;
        public int PurchaseCount;
        public int NextAvailableRemainSec;
        public int OpenRemainSec;
    }

    /// <summary>
    /// Carries resulting totals (Gem, Gold, ticket counts) alongside the amounts granted
    /// (RewardGem, RewardGold, RewardTicketCount, RewardHonorPoint) as separate fields.
    /// </summary>
    public struct ShopResultProduct
    {
        public Gem Gem;
        public Gold Gold;
        public int TicketCount;
        public int TicketRemainSec;
        public int DefenceTicketCount;
        public int DefenceTicketRemainTime;
        public int LeagueTicketCount;
        public int LeagueTicketRemainTime;
        public int FfaTicketCount;
        public int FfaTicketRemainTime;
        public int RaidTicketCount;
        public int RaidTicketCountReceive;
        public int GuildBattleTicketCount;
        public int GuildBattleTicketCountReceive;
        public InventoryItem[] InventoryItems;
        public StackInventoryItem[] StackInventoryItems;
        public int HonorPoint;
        public FreeShopInfo FreeShopInfo;
        public MailBoxInfo[] MailBoxInfos;
        public AuthorizeConfirmPacket.AttendInfo[] PurchaseAttendInfos;
        public Gem RewardGem;
        public Gold RewardGold;
        public int RewardTicketCount;
        public int RewardHonorPoint;
        public int Akkad;
        public int GuildPoint;
        public int MileagePoint;
    }

    public enum SkillInitType : byte
    {
        Tab,
        ALL
    }

    /// <summary>
    /// Mastery_Count is 4, the number of members before it with None included, so an array sized by
    /// it has one slot for each value from None to Mastery_C.
    /// </summary>
    public enum SkillMasteryType : byte
    {
        None,
        Mastery_A,
        Mastery_B,
        Mastery_C,
        Mastery_Count
    }

    /// <summary>
    /// sbyte slot indexes 0 and 1.
    /// </summary>
    public enum StackItemEquipSlotIndex : sbyte
    {

        STACK_ITEM_EQUIP_SLOT_INDEX_HP = 0,

        STACK_ITEM_EQUIP_SLOT_INDEX_SPECIAL = 1,

    }

    /// <summary>
    /// MAX is 2, the count of TIME and DAY before it.
    /// </summary>
    public enum TicketFormula : byte
    {
        TIME,
        DAY,
        MAX
    }

    public struct TicketInfo
    {
        public TicketType TicketType;
        public int TicketCount;
        public int RemainSec;
        public long UpdateTime;
    }

    /// <summary>
    /// Implicit values 0 to 5 in declaration order; PVE is the default.
    /// </summary>
    public enum TicketType : byte
    {
        PVE,
        COOP,
        DEFENCE,
        PVP,
        FREE_FOR_ALL,
        GUILD_BATTLE
    }

    public struct TimeOptionInfo
    {
        public OptionType OptionType;
        public TimeOptionStamp TimeOptionStamp;
        public int OptionValue;
        public int RemainSec;
        public long EndTime;
    }

    /// <summary>
    /// Int-backed sources 0 to 3; Item is the default.
    /// </summary>
    public enum TimeOptionStamp : int
    {
        Item = 0x00,
        LeagueRanker = 0x01,
        Event = 0x02,
        LeagueRanker_Party = 0x03
    }

    /// <summary>
    /// Turn directions are 0 to 3, and None is 0x64, which is 100, so a default-initialized
    /// TurnType is Left, not None.
    /// </summary>
    public enum TurnType : byte
    {

        Left = 0x00,

        Right = 0x01,

        LeftFast = 0x02,

        RightFast = 0x03,

        None = 0x64

    }

    public struct UserInfo
    {
        public UserID UserID;
        public int ClassID;
        public Level Level;
        public String UserName;
        public String GuildName;
    }

    public struct UserTicketInfo
    {
        public TicketFormula TicketFormula;
        public UserTicketType UserTicketType;
        public int TicketCount;
        public int RemainSec;
        public int DayKey;
        public long UpdateTime;
    }

    /// <summary>
    /// MAX is 1, the count of members before it.
    /// </summary>
    public enum UserTicketType : byte
    {
        PVE = 0x00,
        MAX = 0x01
    }

    /// <summary>
    /// NOT_INITIALIZED is 0, so a default-initialized field already reads as not initialized.
    /// </summary>
    public enum VillageUserState : byte
    {
        NOT_INITIALIZED = 0x00,
        VILLAGE_NORMAL = 0x01,
        VILLAGE_BATTLE = 0x02,
        BATTLE = 0x03,
        CAMP = 0x04
    }
    /// <summary>
    /// Sunday through Saturday take 0 to 6, the same numbers System.DayOfWeek uses, so a cast
    /// between the two keeps the day; Everyday is 7 and None is 8.
    /// </summary>
    public enum WeekdayType : byte
    {
        Sunday,
        Monday,
        Tuesday,
        Wednesday,
        Thursday,
        Friday,
        Saturday,
        Everyday,
        None
    }
}

namespace ServerLibrary.Packets.Guild {
    public struct GuildAcceptInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public Level Level;
        public String UserName;
        public String CreatureName;
        public long ConnectTime;
    }

    public struct GuildAttendUserInfo
    {
        public UserID UserID;
        public String UserName;
        public String CreatureName;

    }

    /// <summary>
    /// Full emblem with seven ints; GuildEmblemMiniInfo keeps four of them and drops BaseIndex,
    /// SubIndex and SubColor.
    /// </summary>
    public struct GuildEmblemInfo
    {
        public int BaseIndex;
        public int BaseInnerColor;
        public int BaseOutterColor;
        public int MainIndex;
        public int MainColor;
        public int SubIndex;
        public int SubColor;
    }

    public struct GuildEmblemMiniInfo
    {
        public int BaseInnerColor;
        public int BaseOutterColor;
        public int MainIndex;
        public int MainColor;
    }

    public struct GuildInfo
    {
        public GuildID GuildID;
        public String GuildName;
        public UserID LeaderUserID;
        public String GuildNotify;
        public String GuildRecommend;
        public GuildLevel GuildLevel;
        public GuildExp GuildExp;
        public int GuildGold;
        public GuildProveMethod GuildProveMethod;
        public int GuildAttendCount;
        public GuildAttendUserInfo[] GuildAttendUserInfos;
        public int GuildLastDayUserCount;
        public int GuildUserCount;
        public int GuildWeekContribution;
        public int GuildTotalContribution;
        public int GuildContributionWeekKey;
        public int GuildAttendDay;
        public GuildEmblemInfo GuildEmblem;

        /// <summary>
        /// Decides validity from GuildID alone by comparing it with GuildID.Invalid; no other field
        /// is looked at.
        /// </summary>
        public bool IsValidGuildInfo() { return GuildID != GuildID.Invalid; }

        /// <summary>
        /// Returns false when GuildAttendUserInfos is null instead of throwing. Otherwise
        /// Array.Exists scans the list from the start and stops at the first entry whose UserID
        /// equals the argument by ==, so the cost grows with the list and duplicate entries change
        /// nothing.
        /// </summary>
        public bool IsAttendedMemberToday(UserID userID) { return GuildAttendUserInfos != null && Array.Exists(GuildAttendUserInfos, info => info.UserID == userID); }
    }

    public struct GuildJoinInfo
    {
        public GuildID GuildID;
        public String GuildName;
        public GuildLevel GuildLevel;
        public UserID LeaderUserID;
        public String LeaderUserName;
        public String LeaderCreatureName;
        public Level LeaderLevel;
        public ClassID LeaderClassID;
        public int GuildUserCount;
        public GuildEmblemInfo GuildEmblem;
    }

    /// <summary>
    /// Master is 0, so a default-initialized grade is Master; Count is 4, the number of grades
    /// before it.
    /// </summary>
    public enum GuildMemberGrade : int
    {
        Master = 0,
        Part_Master = 1,
        Member = 2,
        Associate_Member = 3,
        Count = 4
    }

    public struct GuildMemberInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public GuildMemberGrade GuildMemberGrade;
        public String UserName;
        public String CreatureName;
        public Level Level;
        public int LastWeekContribution;
        public int WeekContributiveness;
        public int TotalContributiveness;
        public int ContributionWeekKey;
        public int GuildPoint;
        public long ConnectTime;
        public bool IsOnline;
        public bool IsAttendReward;
        public bool IsContributionReward;
        public int AttendDay;
        /// <summary>
        /// GuildBattleScore is paired with GuildBattleScoreWeekKey, and the contribution fields
        /// with ContributionWeekKey, so each value sits next to a key for its week.
        /// </summary>
        public long GuildBattleScore;
        public bool IsReward;
        public int IsRewardWeekKey;
        public long RegTime;
        public int GuildBattleScoreWeekKey;
    }

    public struct GuildMemberInviteInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public Level Level;
        public long ConnectTime;
        public String UserName;
        public String CreatureName;
        public bool IsOnline;
        public int VillageID;
    }

    public struct GuildNoticeBoardInfo
    {
        public UserID UserID;
        public ClassID ClassID;
        public String UserName;
        public String CreatureName;
        public GuildMemberGrade GuildMemberGrade;
        public String Message;
        public long RegTime;
    }

    /// <summary>
    /// Count is 2, the number of methods before it; Auto is 0 and is the default.
    /// </summary>
    public enum GuildProveMethod : byte
    {
        Auto = 0x00,
        Manual = 0x01,
        Count = 0x02
    }

    public struct GuildRandomInfo
    {
        public GuildID GuildID;
        public String GuildName;
        public String GuildRecommend;
        public GuildLevel GuildLevel;
        public UserID LeaderUserID;
        public String LeaderUserName;
        public String LeaderCreatureName;
        public Level LeaderLevel;
        public ClassID LeaderClassID;
        public int GuildUserCount;
        public GuildProveMethod GuildProveMethod;
        public GuildEmblemInfo GuildEmblemInfo;
    }

    /// <summary>
    /// Uses the reduced GuildEmblemMiniInfo rather than the full GuildEmblemInfo.
    /// </summary>
    public struct GuildRankingInfo
    {
        public GuildID GuildID;
        public String GuildName;
        public GuildEmblemMiniInfo GuildEmblemMiniInfo;
        public GuildLevel GuildLevel;
        public int Ranking;
        public long RankScore;
    }

    /// <summary>
    /// Red is 0, so an unset team reads as Red.
    /// </summary>
    public enum TeamType : byte
    {
        Red = 0x00,
        Blue = 0x01
    }

}
