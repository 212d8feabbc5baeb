/*
 * Value type that pairs a skill mastery type and a tab index with the mastery IDs chosen on that
 * tab.
 */
namespace ServerLibrary.Packets
{
	public struct ServerSkillMasteryInfo
	{
		public SkillMasteryType SkillMasteryType;
		public int TabIndex;
		public int[] SkillMasteryIDs;
	}
}
