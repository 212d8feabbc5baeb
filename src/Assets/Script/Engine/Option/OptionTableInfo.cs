using System.Text;

namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// One row of the option table: the values it gives, the phase it belongs to, the game modes
	/// it works in and the hit/deal masks it raises while active.
	/// </summary>
	public class OptionTableInfo
	{
		public OptionTableID ID;
		public OptionValue[] Values = new OptionValue[0];
		public OptionGroup OptionGroupOverride = OptionGroup.None;
		/// <summary>Combat types the option works in; empty means all.</summary>
		public CombatType[] ApplyCombatTypes = new CombatType[0];
		/// <summary>Whether it also works outside combat (village, camp).</summary>
		public bool ApplyInPeace = true;
		public string Desc = string.Empty;
		public byte HitMaskIndex;
		public byte HitMaskLevel;
		public byte DealMaskIndex;
		public byte DealMaskLevel;

		public OptionTableInfo(OptionTableID id, OptionValue[] values)
		{
			ID = id;
			Values = values ?? new OptionValue[0];
		}

		public bool IsApplyGameType(CombatType combatType, SceneLogicType sceneLogicType)
		{
			if (sceneLogicType != SceneLogicType.Combat && sceneLogicType != SceneLogicType.VillageBattle)
				return ApplyInPeace;
			if (ApplyCombatTypes.Length == 0)
				return true;
			return System.Array.IndexOf(ApplyCombatTypes, combatType) >= 0;
		}

		/// <summary>The description followed by every value, one a line (or space-separated).</summary>
		public string GetDescAppendValue(bool newLine = false)
		{
			var builder = new StringBuilder(Desc);
			foreach (OptionValue value in Values)
			{
				if (builder.Length > 0)
					builder.Append(newLine ? "\n" : " ");
				builder.Append(value.GetDesc()).Append(' ').Append(value.GetValue());
			}
			return builder.ToString();
		}

		/// <summary>The option's name: its own description, else the names of its values.</summary>
		public string GetDesc(int level = 1, bool colored = false)
		{
			if (!string.IsNullOrEmpty(Desc))
				return Desc;
			var builder = new StringBuilder();
			foreach (OptionValue value in Values)
			{
				if (builder.Length > 0)
					builder.Append(", ");
				builder.Append(value.GetDesc(colored));
			}
			return builder.ToString();
		}

		/// <summary>The amounts of its values at an option level, space-separated.</summary>
		public string GetValue(int level = 1, bool colored = false)
		{
			var builder = new StringBuilder();
			foreach (OptionValue value in Values)
			{
				if (builder.Length > 0)
					builder.Append(' ');
				builder.Append(value.GetValue(level, colored));
			}
			return builder.ToString();
		}
	}
}
