namespace Assets.Script.Engine.Option
{
	/// <summary>
	/// Key of an option row: the category it belongs to and its number in that category.
	/// </summary>
	public struct OptionTableID
	{
		public enum OptionCat
		{
			None = 0,
			Item,
			Skill,
			SkillMastery,
			Buff,
			Etc,
			/// <summary>Options of items used up during a stage (buff items, potions).</summary>
			Stage
		}

		public static readonly OptionTableID Invalid = new OptionTableID(OptionCat.None, -1);

		public OptionCat Category;
		public int ID;

		public OptionTableID(OptionCat category, int id)
		{
			Category = category;
			ID = id;
		}

		/// <summary>A skill mastery option id as written in its table; empty or unreadable text is Invalid.</summary>
		public static OptionTableID ParseSkillMasteryOption(string text)
		{
			int id;
			if (string.IsNullOrEmpty(text) || !int.TryParse(text.Trim(), out id))
				return Invalid;
			return new OptionTableID(OptionCat.SkillMastery, id);
		}

		public static bool operator ==(OptionTableID lhs, OptionTableID rhs)
		{
			return lhs.Category == rhs.Category && lhs.ID == rhs.ID;
		}

		public static bool operator !=(OptionTableID lhs, OptionTableID rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object obj)
		{
			return obj is OptionTableID && (OptionTableID)obj == this;
		}

		public override int GetHashCode()
		{
			return ((int)Category << 24) ^ ID;
		}

		public override string ToString()
		{
			return Category + ":" + ID;
		}
	}
}
