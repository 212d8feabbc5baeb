/*
 * Reply to selecting a class, carrying the character's full starting state: inventories, skill
 * points and locks, tickets, map clears and missions with rewards available, equipped stack items,
 * titles, royal rank, tutorial progress, shop openings, skill mastery and the active equipment
 * slot group. Unlike the replies built on Result, it reports its outcome only through the Success
 * flag.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class SelectCreatureConfirmPacket : IPacket
	{
		public bool Success;
		public ClassID classID;
		public InventoryItem[] InventoryItems;
		public StackInventoryItem[] StackInventoryItems;
		public SkillGrownLockID[] SkillGrownLockIDs;
		public int SP;
		public int PurchaseSP;
		public TicketInfo[] TicketInfos;
		public MapClearInfo[] MapClearInfos;
		public MissionInfoKey[] RewardAvailableMissions;
		public int RegionID;
		/// <summary>
		/// ExpansionCount and PetExpansionCount are single bytes, so each holds a value from 0 to
		/// 255.
		/// </summary>
		public byte ExpansionCount;
		public byte PetExpansionCount;
		public StackItemTableID EquipStackItem;
		public StackItemTableID EquipStackItem2;
		public int RestSeconds;
		public int ConnectKeepSeconds;
		public int[] EarnedTitles;
		public long RoyalRankExp;
		/// <summary>
		/// A signed byte, so the index ranges from -128 to 127.
		/// </summary>
		public sbyte RoyalRankSkillIndex;
		public InfinityTowerAdvancedStartAvailableInfo[] InfinityTowerAdvancedStartAvailableInfos;
		public bool TutorialEnabled;
		public int TutorialSequence;
		public ShopProductStateInfo[] ShopProductOpenInfos;
		public int Akkad;
		public ServerSkillMasteryInfo[] SkillMasteryInfos;
		public SkillMasteryType CurrentSkillMastery;
		public SkillMasteryType OpenSkillMastery;
		public bool IsGuardian;
		public EquipmentSlotGroup ActivatedEquipmentSlotGroup;

		public PacketID ID
		{
			get { return PacketID.SelectCreatureConfirm; }
		}
	}
}
