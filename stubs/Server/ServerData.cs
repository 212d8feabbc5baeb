// Stand-in for the game's servers: their small data file (ServerData.json beside this file): the
// client version the web server accepts, the placeholder bundles it serves, the ports of the game
// and village servers, the accounts with their characters, items, stack items, storage and mail,
// and the rules of the item dialogs (levels, upgrades, kinds, options, recipes, synthesis).
// Accounts made by the login stand-in are kept in memory only. The stages give their tickets' cost and rewards.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using ServerLibrary.Packets;

namespace StandInServer
{
	public class ServerData
	{
		public class Bundle
		{
			public string Name;
			/// <summary>The content area it belongs to (0: the base game, which every install has).</summary>
			public int Area;
		}

		public class Item
		{
			public long ItemID;
			public int ItemTableID;
			public int EquipIndex;
			public bool Equip;
			public int Level;
			/// <summary>The rolled value (attack, defence...) and the upgrade experience.</summary>
			public int Value;
			public int Exp;
			/// <summary>Its random options: an ItemDynamicValueTable id and the position of its value there.</summary>
			public List<Option> Options = new List<Option>();
			/// <summary>Its unique options (legend options), the same way.</summary>
			public List<Option> LegendOptions = new List<Option>();
			/// <summary>The runes (stack item ids) in its sockets, by socket (-1: empty).</summary>
			public List<int> Sockets = new List<int>();
		}

		public class Option
		{
			public int ValueID;
			public int Position;
			/// <summary>In the pool: how many values (positions) the id has.</summary>
			public int Positions;
		}

		public class Character
		{
			public int ClassID;
			/// <summary>The character's own name, typed at its creation or renamed (else the account's).</summary>
			public string Name;
			public int Level = 1;
			public long Exp;
			public List<Item> Items = new List<Item>();
			/// <summary>The bag's expansions bought (each adds the client's Inventory_Add_Count places).</summary>
			public int ExpansionCount;
			/// <summary>The last tutorial guide cleared: -1 none yet (a new character's), -3 no tutorial.</summary>
			public int TutorialSequence = -3;
			/// <summary>The maps cleared, with the clear level reached (0 to 2: one star to three).</summary>
			public List<MapClear> MapClears = new List<MapClear>();
			/// <summary>The stack items (stones, runes, materials, kingdom shards) held: their count by stack item table id.</summary>
			public Dictionary<int, int> StackItems = new Dictionary<int, int>();
			/// <summary>The potion worn in the HP slot and in the special slot (a stack item table id; -1: none).</summary>
			public int EquipPotion = -1;
			public int EquipSpecialPotion = -1;
			/// <summary>The skill points held, and the masteries learned (in the mastery set A).</summary>
			public int SP;
			public List<SkillMastery> SkillMasteries = new List<SkillMastery>();
		}

		/// <summary>A character away on a dispatch map (DispatchMapTable's id) until End (unix seconds).</summary>
		public class Dispatch
		{
			public int MapID;
			public int ClassType;
			public long End;
		}

		/// <summary>A dispatch map: the minutes a dispatch there takes and the gold it brings back.</summary>
		public class DispatchMap
		{
			public int MapID;
			public int Minutes;
			public int Gold;
		}

		/// <summary>A skill tab's masteries learned, one a slot (-1: none).</summary>
		public class SkillMastery
		{
			public int TabIndex;
			public int[] IDs = { -1, -1, -1, -1 };
		}

		public class MapClear
		{
			public int MapID;
			public int Level;
		}

		/// <summary>A stage (a map of the client's MapTable): the battle tickets it takes and the reward of its clear.</summary>
		public class Stage
		{
			public int MapID;
			public int Tickets;
			/// <summary>The kind of its tickets: a TicketType name of the account's (PVE: its battle tickets), or a day of its Challenge's WeekdayDungeons.</summary>
			public string Ticket = "PVE";
			/// <summary>The gems an entry costs instead of its tickets (the free-for-all's).</summary>
			public int Gem;
			public long Gold;
			public long Exp;
			/// <summary>The honor points of a clear (a tower's: of each floor cleared).</summary>
			public int HonorPoint;
			/// <summary>The items it gives (their table ID and place; the item ID is the account's next).</summary>
			public List<Item> Items = new List<Item>();
		}

		/// <summary>What a level-up of an item of that level costs and how often it succeeds (in ten-thousandths).</summary>
		public class ItemLevel
		{
			public int Level;
			public int Gold;
			public int Stones;
			public int SuccessRate;
		}

		public class Mail
		{
			public long MailNO;
			public string Sender;
			public string Message;
			/// <summary>What the mail carries, a ServerLibrary MailType (1: gold).</summary>
			public int MailType = 1;
			public int Value;
			/// <summary>Whether the client has been sent the mail (NewMail answers those it has not).</summary>
			[JsonIgnore]
			public bool Sent;
		}

		public class Mission
		{
			/// <summary>A ServerLibrary MissionType name (MISSION_TYPE_DIARY...).</summary>
			public string Type;
			/// <summary>The first mission of its chain (the root key's ID) and the one reached.</summary>
			public int RootID;
			public int CurrentID;
			public int RepeatCount;
			/// <summary>A ServerLibrary MissionStatusType name (MISSION_STATUS_TYPE_IN_PROGRESS...).</summary>
			public string Status;
			/// <summary>What finishing it earns: a RewardType name (Gold, Gem, Honor, RewardExp) and its amount, and royal rank exp.</summary>
			public string RewardType;
			public int Reward;
			public int RoyalRankExp;
			/// <summary>A story mode mission's: the stages (maps) whose clears it counts, and the clears that finish it.</summary>
			public List<int> ClearMaps = new List<int>();
			public int ClearCount;
		}

		/// <summary>A kingdom stone material: the exp it gives a stone and the gold it costs to use.</summary>
		public class KingdomMaterial
		{
			public int StackItemTableID;
			public int Exp;
			public int Gold;
		}

		/// <summary>A treasure chest held: opening in a release slot (OpenSlotIndex 0...) until its OpenEnd (unix seconds), or waiting (-1).</summary>
		public class TreasureBox
		{
			public int SortNum;
			public int ItemTableID;
			public int OpenSlotIndex = -1;
			public long OpenEnd;
			/// <summary>In the data file: the seconds its opening has left when the servers start (its OpenEnd from then).</summary>
			public long OpenLeft { set { OpenEnd = System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() + value; } }
		}

		/// <summary>What a chest (TreasureBox_RewardTable's id) holds, the seconds it takes to open and the gems that open it at once.</summary>
		public class TreasureBoxReward
		{
			public int ItemTableID;
			public int Gold;
			public int OpenSeconds;
			public int Cost;
		}

		public class KingdomStone
		{
			public int KingdomStoneID;
			public int Level;
			public int Exp;
		}

		/// <summary>An account's records in the challenge modes; the rankings are made from all accounts' records.</summary>
		public class Challenge
		{
			public int LeagueClass;
			public long LeagueScore;
			public int SuccessiveWin;
			public int TotalWin;
			public int TotalLose;
			public long FreeForAllScore;
			public int MaxSerialKill;
			public long EliteRaidScore;
			public int EliteRaidWins;
			public long DefenceScore;
			public int StrategyPoint;
			public int StrategyRewardCount;
			public long TowerScore;
			public int TowerStage;
			public int TowerLevel;
			public int TowerPlayTime;
			/// <summary>Last week's score in the hall of fame.</summary>
			public long HallOfFameScore;
			/// <summary>Last week's free-for-all rewards not yet taken (WeekReward).</summary>
			public List<Reward> FreeForAllWeekRewards = new List<Reward>();
			/// <summary>The day dungeons' entries left, by ServerLibrary WeekdayType name (Everyday: the gold dungeon).</summary>
			public Dictionary<string, int> WeekdayDungeons = new Dictionary<string, int>();
		}

		/// <summary>What a product or a reward gives: a ProductType name (Gold, Gem, HonorPoint, Ticket: battle tickets; Gacha: draws, each an item of the gacha list at random) and how many.</summary>
		public class Reward
		{
			public string ProductType;
			public int Value;
		}

		/// <summary>A product of the shops that the game server sells for gold, gems or honor (ShopPurchase).</summary>
		public class Product : Reward
		{
			public int ShopTableID;
			/// <summary>What it costs, a PurchaseType name (Gold, Gem, HonorPoint, Akkad); a Cash product is the store's, never sold here.</summary>
			public string PurchaseType;
			public int Price;
		}

		/// <summary>A level of the growth package: its mission, the level it asks, its rewards, the mission after it (0: none).</summary>
		public class GrowthStep
		{
			public int MissionID;
			public int Level;
			public List<Reward> Rewards = new List<Reward>();
			public int NextMissionID;
		}

		/// <summary>A step of the shop's mileage: the points it asks and the mail it sends.</summary>
		public class MileageStep
		{
			public int Step;
			public int Point;
			public Mail Reward;
		}

		/// <summary>What one upgrade material gives an item and costs.</summary>
		public class Material
		{
			public int StackItemID;
			public int Exp;
			public int Gold;
		}

		/// <summary>
		/// What the server knows of an item of the item table: the range of its rolled value, the gems
		/// a new roll of it or of its options costs, the experience that upgrades it to the next
		/// grade's item (0: none), its price and its parts.
		/// </summary>
		public class ItemKind
		{
			public int ItemTableID;
			public int MinValue;
			public int MaxValue;
			public int ValueChangeGem;
			public int OptionChangeGem;
			public int UpgradeExp;
			public int UpgradeItemTableID;
			/// <summary>The gold it sells for and the stack items it breaks down into (their counts by id).</summary>
			public int SellPrice;
			public Dictionary<int, int> Disassemble = new Dictionary<int, int>();
		}

		/// <summary>
		/// What the server knows of a stack item of the stack item table: the gold it sells for, the
		/// timed option a buff item gives (an OptionType name, its value and seconds), and for a rune
		/// the rune it upgrades to and the honor that costs, and its compose group (a compose turns
		/// two runes of a group into one of the group at random) with the gold a compose costs.
		/// </summary>
		public class StackKind
		{
			public int StackItemTableID;
			public int SellPrice;
			public string BuffOption;
			public int BuffValue;
			public int BuffSeconds;
			public int UpgradeStackItemTableID = -1;
			public int UpgradeHonor;
			public int ComposeGroup;
			public int ComposeGold;
		}

		/// <summary>The choice of a selected item mail (its value: the client's SelectedItemTable id): the item each kind (an ItemType name) gives.</summary>
		public class SelectedItem
		{
			public int SelectedItemID;
			public Dictionary<string, Item> Items = new Dictionary<string, Item>();
		}

		/// <summary>A making of an item from a seed item: what it gives, costs and can be made with.</summary>
		public class Recipe
		{
			public int ItemProducedID;
			public int ItemTableID;
			public int Gold;
			/// <summary>The stack items it takes: their counts by id.</summary>
			public Dictionary<int, int> Materials = new Dictionary<int, int>();
			/// <summary>The options (ItemDynamicValueTable ids) that the maker picks from.</summary>
			public List<int> Options = new List<int>();
		}

		public class Account
		{
			/// <summary>The name typed at the PC login; the client sends it as its access token.</summary>
			public string LoginName;
			public long UserID;
			/// <summary>The account's (knightage) name.</summary>
			public string Name;
			public long Gold;
			public int Gem;
			public int HonorPoint;
			/// <summary>The gems bought with money (the store never pays here).</summary>
			public int PurchasedGem;
			/// <summary>The explorers' coin, the black market's money.</summary>
			public int Akkad;
			/// <summary>The shop's mileage points and the last of its reward steps taken.</summary>
			public int MileagePoint;
			public int MileageRewardStep;
			/// <summary>The purchase events whose attendance runs (AttendCount days attended of EventRewardTableID's rewards).</summary>
			public List<AuthorizeConfirmPacket.AttendInfo> PurchaseAttends = new List<AuthorizeConfirmPacket.AttendInfo>();
			/// <summary>The battle (PVE) tickets held, and when the next comes by time (unix seconds; 0: not counted yet).</summary>
			public int PveTickets;
			public long PveTicketEnd;
			/// <summary>The sweep tickets held (a sweep clears a stage cleared with three stars at once) and their maximum, and the sweeps paid for without one (the step of ExtinctPrices).</summary>
			public int ExtinctTickets;
			public int ExtinctMaxTickets;
			public int ExtinctPaidCount;
			/// <summary>The tickets held of each mode, by TicketType name (PVE, COOP, DEFENCE, PVP, FREE_FOR_ALL, GUILD_BATTLE; ELITE_RAID and INFINITY_TOWER come with their modes' info); a mode not named holds none.</summary>
			public Dictionary<string, int> Tickets = new Dictionary<string, int>();
			/// <summary>When the next ticket of each mode of TicketRefills comes by time (unix seconds; none: not counted yet).</summary>
			public Dictionary<string, long> TicketEnds = new Dictionary<string, long>();
			/// <summary>The class played last.</summary>
			public int ClassID = -1;
			public List<Character> Characters = new List<Character>();
			public List<Mail> Mail = new List<Mail>();
			public List<Mission> Missions = new List<Mission>();
			public Challenge Challenge = new Challenge();
			public int RoyalRank = 1;
			public long RoyalRankExp;
			public sbyte RoyalRankSkillIndex;
			public int EquippedTitle;
			public List<TreasureBox> TreasureBoxes = new List<TreasureBox>();
			/// <summary>The release slots opened for chests.</summary>
			public int TreasureBoxSlots = 1;
			/// <summary>The kingdom stones owned (KingdomStoneTable's ids), with their level and exp.</summary>
			public List<KingdomStone> KingdomStones = new List<KingdomStone>();
			/// <summary>The attendance board the account is on (an AttendRewards RewardID; 0: none), the days taken and the last day taken (yyyy-MM-dd).</summary>
			public int AttendRewardID;
			public int AttendCount;
			public string AttendDate;
			/// <summary>The shared storage of the account's characters: items and stack item counts.</summary>
			public List<Item> Storage = new List<Item>();
			public Dictionary<int, int> StorageStackItems = new Dictionary<int, int>();
			public List<Dispatch> Dispatches = new List<Dispatch>();
			/// <summary>The friends' user IDs, the players who asked this one to be a friend and those this one asked.</summary>
			public List<long> Friends = new List<long>();
			public List<long> FriendRequests = new List<long>();
			public List<long> FriendInvites = new List<long>();
			/// <summary>The friends sent a battle ticket today.</summary>
			public List<long> TicketsSent = new List<long>();
			/// <summary>The cheers the account got in the hall of fame, and whether it cheered somebody this week.</summary>
			public int CheerCount;
			public bool Cheered;
			/// <summary>A hall of fame ranker's speech bubble, and the blessing it chose (a HallOfFameTable Select_ID, 0: none) with its message.</summary>
			public string Speech;
			public int Blessing;
			public string BlessingMessage;
			/// <summary>The guild joined (0: none).</summary>
			public long GuildID;
			/// <summary>The settings' SMS and push alarms.</summary>
			public AlarmInfo SmsAlarm;
			public AlarmInfo PushAlarm;
		}

		/// <summary>A guild: its members with their grades, the players asking to join, its board and who came today.</summary>
		public class Guild
		{
			public long GuildID;
			public string Name;
			public string Notify;
			public string Recommend;
			/// <summary>A ServerLibrary GuildProveMethod name: Auto takes in whoever asks, Manual waits for an admin.</summary>
			public string ProveMethod = "Auto";
			public int Level = 1;
			public long Exp;
			public int Gold;
			public List<GuildMember> Members = new List<GuildMember>();
			public List<long> JoinRequests = new List<long>();
			public List<GuildPost> Board = new List<GuildPost>();
			public List<long> Attended = new List<long>();
			/// <summary>This week's guild battle score.</summary>
			public long BattleScore;
		}

		public class GuildMember
		{
			public long UserID;
			/// <summary>A ServerLibrary GuildMemberGrade name (Master, Part_Master, Member, Associate_Member).</summary>
			public string Grade = "Member";
			public int WeekContribution;
			public int LastWeekContribution;
			public bool AttendRewarded;
			public long BattleScore;
			/// <summary>The member's guild points, the guild shop's money.</summary>
			public int GuildPoint;
		}

		public class GuildPost
		{
			public long UserID;
			public string Message;
			public long RegTime;
		}

		/// <summary>A line said in the village before the client came.</summary>
		public class ChatLine
		{
			public long UserID;
			public string Msg;
		}

		/// <summary>One day's reward of an attendance board, sent as a mail (MailType as in Mail).</summary>
		public class AttendReward
		{
			public int RewardID;
			public int Day;
			public int MailType = 1;
			public int Value;
		}

		/// <summary>A party room that an account hosts, open to be joined by its number.</summary>
		public class OpenRoom
		{
			public int RoomID;
			public int MapID;
			public long UserID;
		}

		/// <summary>What a league match's win and loss move: the rank score and the honor earned.</summary>
		public class LeagueRule
		{
			public int WinScore;
			public int LoseScore;
			public int WinHonor;
			public int LoseHonor;
		}

		/// <summary>What a free-for-all moves: the rank score a kill earns and a fall costs, the honor of a match and of each kill of the longest streak.</summary>
		public class FreeForAllRule
		{
			public int KillScore;
			public int DownScore;
			public int BaseHonor;
			public int SerialKillHonor;
		}

		/// <summary>What a guild battle moves: the battle score a kill earns its fighter and guild, the winning guild's bonus and the player's gold of a win.</summary>
		public class GuildBattleRule
		{
			public int KillScore;
			public int WinScore;
			public int WinGold;
		}

		public string ClientVersion;
		public string MarketUrl;
		public int GamePort;
		public int VillagePort;
		public int VillageID = 1;
		/// <summary>The village's channels (VillageIDs) that a player may move to.</summary>
		public List<int> Channels = new List<int>();
		public List<Bundle> Bundles = new List<Bundle>();
		/// <summary>The maps of this week's elite raid.</summary>
		public List<int> EliteRaidMaps = new List<int>();
		/// <summary>The infinity tower's map of each tower level (from 1).</summary>
		public List<int> InfinityTowerMaps = new List<int>();
		/// <summary>The exp that each level of a kingdom stone needs to rise, by stone id.</summary>
		public Dictionary<int, List<int>> KingdomStoneExps = new Dictionary<int, List<int>>();
		public List<KingdomMaterial> KingdomMaterials = new List<KingdomMaterial>();
		public List<TreasureBoxReward> TreasureBoxRewards = new List<TreasureBoxReward>();
		/// <summary>The royal rank exp that each rank (1, 2...) needs to rise to the next.</summary>
		public List<long> RoyalRankExps = new List<long>();
		/// <summary>The class level at which a character may be reborn a guardian (the client's Max_Class_Level).</summary>
		public int MaxClassLevel;
		/// <summary>The skill points that each mastery (SkillMasteryTable's id) takes, the gems a skill point costs, and the gold a reset of a tab or of all tabs costs.</summary>
		public Dictionary<int, int> SkillMasterySP = new Dictionary<int, int>();
		public int SkillPointGem;
		public int SkillTabResetGold;
		public int SkillAllResetGold;
		public List<DispatchMap> DispatchMaps = new List<DispatchMap>();
		public List<Account> Accounts = new List<Account>();
		public List<Product> Products = new List<Product>();
		/// <summary>What a draw of the gacha gives: one of these items at random.</summary>
		public List<Item> Gacha = new List<Item>();
		public List<GrowthStep> GrowthPackage = new List<GrowthStep>();
		public List<MileageStep> Mileage = new List<MileageStep>();
		/// <summary>The products offered one after another (the flat-rate package's among them).</summary>
		public List<SequentialShopProduct> SequentialShopProducts = new List<SequentialShopProduct>();
		/// <summary>The web server's pages (the notice board, the event page, the customer centre) by path under its address.</summary>
		public Dictionary<string, string> Pages = new Dictionary<string, string>();
		public List<AttendReward> AttendRewards = new List<AttendReward>();
		public List<Stage> Stages = new List<Stage>();
		/// <summary>What a sweep without a sweep ticket costs: the first paid sweep's price, the second's... (the last one's after them).</summary>
		public List<Reward> ExtinctPrices = new List<Reward>();
		/// <summary>The gems that raising the sweep tickets' maximum to each count costs (by that count).</summary>
		public Dictionary<int, int> ExtinctTicketGems = new Dictionary<int, int>();
		/// <summary>The gems a revive in battle costs, and an expansion of the bag.</summary>
		public int ReviveGem;
		public int InventoryExpansionGem;
		/// <summary>
		/// The seconds that bring a battle ticket, and the tickets that time fills up to, by the level from
		/// which each cap holds of the account's highest character (the client's LevelTable MaxStoryTicket).
		/// </summary>
		public int TicketRefillSec;
		public Dictionary<int, int> PveTicketCaps = new Dictionary<int, int>();
		/// <summary>The modes whose tickets time fills besides the battle tickets, by TicketType name: the seconds that bring one and the cap (the client's FormulaTable ..._Refresh_Sec and Max_..._Count).</summary>
		public Dictionary<string, TicketRefill> TicketRefills = new Dictionary<string, TicketRefill>();

		public class TicketRefill
		{
			public int Sec;
			public int Cap;
		}
		public List<ItemLevel> ItemLevels = new List<ItemLevel>();
		public List<Material> UpgradeMaterials = new List<Material>();
		public List<ItemKind> ItemKinds = new List<ItemKind>();
		public List<StackKind> StackKinds = new List<StackKind>();
		/// <summary>The options an option change draws from (an id and its Positions).</summary>
		public List<Option> OptionPool = new List<Option>();
		public List<Recipe> Recipes = new List<Recipe>();
		/// <summary>What a synthesis of items costs, and the items it may give (one at random).</summary>
		public int SynthesisGold;
		public List<int> SynthesisItems = new List<int>();
		public List<SelectedItem> SelectedItems = new List<SelectedItem>();
		public List<Guild> Guilds = new List<Guild>();
		/// <summary>The gold a new guild costs, the gems a new name costs (the client's GuildFormulaTable UsingGuildNameChange), and the mail that a member's attendance brings.</summary>
		public int GuildCreateGold;
		public int GuildNameChangeGem;
		public Mail GuildAttendReward = new Mail();
		/// <summary>The mail that cheering a hall of fame ranker brings.</summary>
		public Mail CheerReward = new Mail();
		/// <summary>The village's chat history as the data file starts it, the oldest first.</summary>
		public List<ChatLine> VillageChat = new List<ChatLine>();
		/// <summary>The party rooms open (a challenge map's Stage gives the tickets of its mode that it takes, and its clear's reward).</summary>
		public List<OpenRoom> Rooms = new List<OpenRoom>();
		public LeagueRule League = new LeagueRule();
		public FreeForAllRule FreeForAll = new FreeForAllRule();
		public GuildBattleRule GuildBattle = new GuildBattleRule();

		public static ServerData Load(string path)
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.IncludeFields = true;
			options.ReadCommentHandling = JsonCommentHandling.Skip;
			options.AllowTrailingCommas = true;
			return JsonSerializer.Deserialize<ServerData>(File.ReadAllText(path), options);
		}

		public Account FindByLoginName(string loginName)
		{
			return Accounts.Find(a => a.LoginName == loginName);
		}

		public Account FindByName(string name)
		{
			return Accounts.Find(a => a.Name == name);
		}

		public Account FindByUserID(long userID)
		{
			return Accounts.Find(a => a.UserID == userID);
		}
	}
}
