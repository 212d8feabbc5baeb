// Stand-in for the game's servers: their small data file (ServerData.json beside this file): the
// client version the web server accepts, the placeholder bundles it serves, the ports of the game
// and village servers, the accounts with their characters, items, stack items, storage and mail,
// and the rules of the item dialogs (levels, upgrades, kinds, options, recipes, synthesis).
// Accounts made by the login stand-in are kept in memory only.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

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
			public int Level = 1;
			public long Exp;
			public List<Item> Items = new List<Item>();
			/// <summary>The stack items (stones, runes, materials) held: their count by stack item table id.</summary>
			public Dictionary<int, int> StackItems = new Dictionary<int, int>();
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
			/// <summary>The battle (PVE) tickets held.</summary>
			public int PveTickets;
			/// <summary>The tickets held of each mode, by TicketType name (PVE, COOP, DEFENCE, PVP, FREE_FOR_ALL, GUILD_BATTLE); a mode not named holds none.</summary>
			public Dictionary<string, int> Tickets = new Dictionary<string, int>();
			/// <summary>The class played last.</summary>
			public int ClassID = -1;
			public List<Character> Characters = new List<Character>();
			public List<Mail> Mail = new List<Mail>();
			public List<Mission> Missions = new List<Mission>();
			/// <summary>The shared storage of the account's characters: items and stack item counts.</summary>
			public List<Item> Storage = new List<Item>();
			public Dictionary<int, int> StorageStackItems = new Dictionary<int, int>();
		}

		public string ClientVersion;
		public string MarketUrl;
		public int GamePort;
		public int VillagePort;
		public int VillageID = 1;
		public List<Bundle> Bundles = new List<Bundle>();
		public List<Account> Accounts = new List<Account>();
		public List<ItemLevel> ItemLevels = new List<ItemLevel>();
		public List<Material> UpgradeMaterials = new List<Material>();
		public List<ItemKind> ItemKinds = new List<ItemKind>();
		/// <summary>The options an option change draws from (an id and its Positions).</summary>
		public List<Option> OptionPool = new List<Option>();
		public List<Recipe> Recipes = new List<Recipe>();
		/// <summary>What a synthesis of items costs, and the items it may give (one at random).</summary>
		public int SynthesisGold;
		public List<int> SynthesisItems = new List<int>();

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
