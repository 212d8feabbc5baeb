/*
 * Describes one creature for the wire: its type and owner, class, network ID, stats, equipment,
 * skills, ranks, guild data and progress arrays. The parameterised constructor fills only the core
 * fields and marks the creature as unowned. The empty constructor leaves every field at its
 * default for the caller to assign.
 */
using Assets.Script.Engine;
using ServerLibrary.Packets.Guild;

namespace ServerLibrary.Packets
{
	public class CreatureInfo
	{
		public CreatureType CreatureType;
		public string UserName;
		public string CreatureName;
		public UserID UserID;
		/// <summary>
		/// Plain int here, unlike the ClassID type that CreateCreatureRequestPacket uses.
		/// </summary>
		public int ClassID;
		public NetID NetID;
		/// <summary>
		/// Not set by the parameterised constructor, so it stays null there, as do GuildName and
		/// the info arrays below.
		/// </summary>
		public bool[] UsingBless;
		public int MaxHp;
		public Level Level;
		public Exp Exp;
		public InventoryItem[] EquipItems;
		public SkillGrownID[] MasteredSkillGrownIDs;
		public int EquippedTitle;
		public int RoyalRank;
		public int HallOfFameRank;
		public KingdomStoneLevelInfo[] KingdomStoneLevelInfos;
		public GuildID GuildID;
		public string GuildName;
		public GuildEmblemMiniInfo GuildEmblemMiniInfo;
		public ServerSkillMasteryInfo[] SkillMasteryInfos;
		public SkillMasteryType CurrentSkillMastery;
		public MapClearInfo[] MapClearInfos;
		public SealedBookInfo[] SealedBookInfos;

		/// <summary>
		/// A creature that no user owns, such as a monster or a statue: UserID is Invalid and the
		/// fields not given keep their defaults.
		/// </summary>
		public CreatureInfo(CreatureType creatureType, string userName, string creatureName, int classID, NetID netID, int maxHp, Level level, Exp exp, InventoryItem[] equipItems, SkillGrownID[] masteredSkillGrownIDs)
		{
			CreatureType = creatureType;
			UserName = userName;
			CreatureName = creatureName;
			// Set explicitly because there is no userID parameter, so the creature never keeps the
			// default UserID value, which need not equal Invalid.
			UserID = UserID.Invalid;
			ClassID = classID;
			NetID = netID;
			MaxHp = maxHp;
			Level = level;
			Exp = exp;
			EquipItems = equipItems;
			MasteredSkillGrownIDs = masteredSkillGrownIDs;
		}

		public CreatureInfo()
		{
		}
	}
}
