using System.Collections.Generic;
using System.Text;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// What the item dialogs show of an item: its value (the rolled Value plus what its level adds,
	/// ItemLevelTable's ValueRate of it), its options and its grade upgrades.
	/// </summary>
	public partial class InventoryItem
	{
		private const string UpColor = "[B5D063]";
		private const string DownColor = "[FA6868]";

		/// <summary>The slot the item goes to (a costume: its stat slot).</summary>
		public EquipIndex EquipTargetIndex
		{
			get { return Info.Type.ToEquipIndex()[0]; }
		}

		/// <summary>The name with the name of its option group in front ("Fierce Sword").</summary>
		public string NameForRenderer
		{
			get
			{
				DynamicOptionGroupElement group = DynamicOptionGroupTable.GetElement(DynamicOptionGroupID);
				return group != null && !string.IsNullOrEmpty(group.Name) ? group.Name + " " + Name : Name;
			}
		}

		public ItemGradeKey GetGradeKey()
		{
			return Info.GetGradeKey();
		}

		#region value

		/// <summary>What the value raises: attack for weapons, defence for the other gear, health for the rest.</summary>
		public string ValueTypeString
		{
			get
			{
				if (Info.Category == ItemCategory.WeaponGear)
					return UIStringDatas.GetStringData(UIStringDatas.StringData.AttackPower);
				if (Info.Category == ItemCategory.DefenceGear)
					return UIStringDatas.GetStringData(UIStringDatas.StringData.DeffencePower);
				return UIStringDatas.GetStringData(UIStringDatas.StringData.HealthPower);
			}
		}

		public int GetValue()
		{
			return Value;
		}

		public int LevelValue
		{
			get { return GetLevelValue(Level); }
		}

		public int NextLevelValue
		{
			get { return GetLevelValue(Level + 1); }
		}

		public int TotalValue
		{
			get { return GetValue() + LevelValue; }
		}

		/// <summary>The total value one level lower (before a level-up).</summary>
		public int PrevTotalLevelValue
		{
			get { return GetValue() + GetLevelValue(Level - 1); }
		}

		private int GetLevelValue(int level)
		{
			if (level <= 0)
				return 0;
			ItemLevelInfo info = ItemLevelTable.GetItemLevelInfo(new ItemLevelKey(Info.RegionID, level));
			return info != null ? (int)((long)GetValue() * info.ValueRate / 10000) : 0;
		}

		/// <summary>"Attack power 120".</summary>
		public string GetValueDesc()
		{
			return ValueTypeString + " " + TotalValue;
		}

		/// <summary>"Attack power 120 (+20)": the total value and its difference from compareValue, coloured up or down.</summary>
		public string GetValueDesc(int compareValue)
		{
			int diff = TotalValue - compareValue;
			if (diff == 0)
				return GetValueDesc();
			return GetValueDesc() + " (" + (diff > 0 ? UpColor + "+" : DownColor) + diff + "[-])";
		}

		/// <summary>As GetValueDesc(int), against the total value of another item.</summary>
		public string GetTotalValueDesc(int compareTotalValue)
		{
			return GetValueDesc(compareTotalValue);
		}

		/// <summary>"Attack power 100 (+20)": the rolled value and what the level adds.</summary>
		public string GetValueDescAppendLevelValue
		{
			get
			{
				int levelValue = LevelValue;
				return ValueTypeString + " " + GetValue() + (levelValue > 0 ? " (" + UpColor + "+" + levelValue + "[-])" : string.Empty);
			}
		}

		#endregion

		#region options

		/// <summary>The values of the item's random options, in order (ones the table lacks left out).</summary>
		public OptionValue[] DynamicOptionValues
		{
			get { return ToOptionValues(DynamicOptions); }
		}

		/// <summary>The item's own option with its values, one a line; empty without one.</summary>
		public string UniqueDescAppendValue
		{
			get
			{
				OptionTableInfo unique = Info.UniqueOption;
				return unique != null ? unique.GetDescAppendValue(true) : string.Empty;
			}
		}

		/// <summary>The index-th (from 1) value of the item's own option, "name value"; empty past its last.</summary>
		public string UniqueDescAppendValueIndex(int index)
		{
			OptionTableInfo unique = Info.UniqueOption;
			if (unique == null || index < 1 || index > unique.Values.Length)
				return string.Empty;
			OptionValue value = unique.Values[index - 1];
			return value.GetDesc() + " " + value.GetValue();
		}

		/// <summary>The legend options, "name value" one a line.</summary>
		public string LegendOptionDescAppendValue
		{
			get
			{
				StringBuilder builder = new StringBuilder();
				foreach (OptionValue value in ToOptionValues(LegendDynamicOptions))
				{
					if (builder.Length > 0)
						builder.Append('\n');
					builder.Append(value.GetDesc()).Append(' ').Append(value.GetValue());
				}
				return builder.ToString();
			}
		}

		private static OptionValue[] ToOptionValues(DynamicOption[] options)
		{
			List<OptionValue> values = new List<OptionValue>();
			if (options != null)
			{
				foreach (DynamicOption option in options)
				{
					OptionValue value = ItemDynamicValueTable.GetOptionInfo(option.DynamicOptionValueID, option.OptionValuePosition);
					if (value != null)
						values.Add(value);
				}
			}
			return values.ToArray();
		}

		#endregion

		#region grade upgrade

		/// <summary>
		/// Where exp more experience takes the item: the item of the grade it reaches, the
		/// experience left toward the grade after that, how many grades it rises and whether it
		/// then stands at the top grade (one that needs no experience).
		/// </summary>
		public void GetUpgradeItemInfo(int exp, out ItemInfo nextItemInfo, out int remainExp, out int upgradeCount, out bool isMaxGrade)
		{
			GradeType grade = Info.Grade;
			int total = Exp + exp;
			upgradeCount = 0;
			int need = NeedUpgradeExp(grade);
			while (need > 0 && total >= need)
			{
				total -= need;
				grade++;
				upgradeCount++;
				need = NeedUpgradeExp(grade);
			}
			isMaxGrade = need <= 0;
			remainExp = isMaxGrade ? 0 : total;
			nextItemInfo = upgradeCount > 0 ? FindItemOfGrade(grade) : Info;
		}

		/// <summary>The experience still needed to reach the top grade.</summary>
		public int GetTotalRemainExpForUpgrade()
		{
			int total = 0;
			for (GradeType grade = Info.Grade; NeedUpgradeExp(grade) > 0; grade++)
				total += NeedUpgradeExp(grade);
			return total > Exp ? total - Exp : 0;
		}

		private int NeedUpgradeExp(GradeType grade)
		{
			if (Info.Type == ItemType.Pet)
				return PetGradeTable.GetExp(grade);
			ItemGradeInfo info = ItemGradeTable.GetGradeInfo(new ItemGradeKey(Info.Type, grade, Info.RegionID));
			return info != null ? info.NeedUpgradeExp(Info.Type) : 0;
		}

		/// <summary>The item of the same kind, region and class at another grade (this item's own info if the table has none).</summary>
		private ItemInfo FindItemOfGrade(GradeType grade)
		{
			ItemInfo found = null;
			foreach (ItemInfo info in ItemTable.GetItemList(Info.Type, grade))
			{
				if (info.RegionID == Info.RegionID && info.ClassID == Info.ClassID)
					return info;
				if (found == null)
					found = info;
			}
			return found ?? Info;
		}

		#endregion
	}
}
