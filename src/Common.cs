/*
 * Defines the UI bundle identifiers, a serializable store receipt record and the village UI
 * sections.
 */
using System;

/// <summary>
/// Values are fixed numbers, so renumbering or inserting an entry in the middle changes the meaning
/// of any int saved or sent under the old numbering.
/// </summary>
public enum UIBundleType : int
{
    AbyssDungeonChoiceDialog=0,
    AbyssDungeonDialog=1,
    AbyssDungeonPopupDialog=2,
    AsyncPVPDialog=3,
    AttendDialog=4,
    AttendEventDialog=5,
    AttendPurchaseDialog=6,
    ChallengeDialog=7,
    CharacterInfoDialog=8,
    CreateRoomDialog=9,
    DayChoiceDialog=10,
    DayDungeonDialog=11,
    DayModeSelectDialog=12,
    DayRewardPopupDialog=13,
    DispatchDialog=14,
    DispatchFinishDialog=15,
    DispatchStartDialog=16,
    DivisionDownloadDialog=17,
    DivisionDownloadNoticeDialog=18,
    EliteRaidDialog=19,
    EquipedStackInventoryItemInfoDialog=20,
    EquipItemInfomationDialog=21,
    FreeForAllDialog=22,
    FriendsListDialog=23,
    GoldDungeonDialog=24,
    GuildBoardDialog=25,
    GuildChangeMemberGradeDialog=26,
    GuildChangeNotificationDialog=27,
    GuildContributeRewardDialog=28,
    GuildCreateDialog=29,
    GuildFlagDialog=30,
    GuildInfoDialog=31,
    GuildInfoPopupDialog=32,
    GuildListDialog=33,
    GuildMapDialog=34,
    GuildMissionDialog=35,
    GuildPopupDialog=36,
    GuildRankingDialog=37,
    GuildRewardDialog=38,
    GuildVersusDialog=39,
    InfinityTowerChoiceDialog=40,
    InfinityTowerDialog=41,
    InventoryDialog=42,
    InviteGuildMemberDialog=43,
    InviteMemberDialog=44,
    ItemInfomationDialog=45,
    ItemSocketDialog=46,
    ItemUpgradeDialog=47,
    ItemUpgradeSuccessDialog=48,
    MailBoxDialog=49,
    PartyCreateDialog=50,
    PartyJoinDialog=51,
    PartyListDialog=52,
    PartyMemberListDialog=53,
    PartyMenuBarDialog=54,
    PartyMenuDialog=55,
    PartyNotice2Dialog=56,
    PartyNoticeDialog=57,
    PartyOptionDialog=58,
    PartyOptionMemberDialog=59,
    PartyPopupDialog=60,
    PetBuyResultDialog=61,
    PetEquipedInfomationDialog=62,
    PetEvolveDialog=63,
    PetEvolveResultDialog=64,
    PetInfomationDialog=65,
    PetInfoPopUpDialog=66,
    PetInventoryDialog=67,
    ProofTowerDialog=68,
    ProofTowerRankPopUpDialog=69,
    ProofTowerResultDialog=70,
    ProofTowerSubPopUpDialog=71,
    RaidChoiceDialog=72,
    RaidRewardDialog=73,
    RebornConfirmDialog=74,
    RebornDialog=75,
    RuneUpgradeDialog=76,
    SealedBookDialog=77,
    SealedBookInformationDialog=78,
    SealedBookSocketDialog=79,
    ShopDialog=80,
    GachaMenuDialog=81,
    SkillDialog=82,
    StackInventoryItemInfoDialog=83,
    StackItemChangeDialog=84,
    StorageDialog=85,
    SyntheticDialog=86,
    UpdateGuideDialog=87,
    ValueChangeDialog=88,
    /// <summary>
    /// From here on no value is written, so each name takes the previous value plus one:
    /// GrownSuccessDialog is 89 and RoyalRankSkillSelectDialog is 101. An entry inserted above any
    /// of these shifts all the values after it.
    /// </summary>
    MissionDialogs_GrownSuccessDialog,
    MissionDialogs_KingdomStoneCreateDialog,
    MissionDialogs_KingdomStoneCreatePopUpDialog,
    MissionDialogs_KingdomStoneGradeDialog,
    MissionDialogs_KingdomStoneGuideDialog,
    MissionDialogs_KingdomStoneGuidePopUpDialog,
    MissionDialogs_MissionDiaryDialog,
    MissionDialogs_MissionTimeLimitDialog,
    MissionDialogs_QuestCompleteDialog,
    MissionDialogs_QuestDialog,
    MissionDialogs_QuestMapDialog,
    MissionDialogs_QuestMapDialog2,
    MissionDialogs_RoyalRankSkillSelectDialog,
}

/// <summary>
/// Serializable lets Unity and .NET serializers include the three public string fields of this
/// struct.
/// </summary>
[Serializable]
public struct UnityReceipt
{
    public string Store;
    public string TransactionID;
    public string Payload;
}

/// <summary>
/// Numbers the village UI sections from 0 in the order written, so Friend is 0 and Lobi is 8.
/// Reordering the names changes these values.
/// </summary>
public enum VillageUIInfo
{
    Friend =0,
    Skill,
    Mission,
    MakeItem,
    Town,
	Ranking,
	Kingdom,
	Storage,
	Lobi,
}
