/*
 * Keeps the creature and option manager it was built with, along with the mastered skill growth
 * IDs copied from the creature's info at construction.
 */
using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>The skill growth a player has mastered, as options on its option manager.</summary>
	public class SkillGrownManager
	{
		private readonly CreatureScript m_creature;
		private readonly IOptionManager m_optionManager;
		private readonly SkillGrownID[] m_masteredSkillGrownIDs;

		public SkillGrownManager(CreatureScript creature, IOptionManager optionManager, CreatureInfo creatureInfo)
		{
			m_creature = creature;
			m_optionManager = optionManager;
			// A missing list becomes an empty array, so MasteredSkillGrownIDs never yields null.
			m_masteredSkillGrownIDs = creatureInfo.MasteredSkillGrownIDs ?? new SkillGrownID[0];
		}

		public IEnumerable<SkillGrownID> MasteredSkillGrownIDs
		{
			get { return m_masteredSkillGrownIDs; }
		}
	}
}
