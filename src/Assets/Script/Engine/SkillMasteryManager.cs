using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The skill mastery a player has chosen: the options of the current mastery's learned
	/// steps, on its option manager.
	/// </summary>
	public class SkillMasteryManager
	{
		private readonly CreatureScript m_creature;
		private readonly IOptionManager m_optionManager;
		private readonly List<IOptionHandle> m_options = new List<IOptionHandle>();
		private ServerSkillMasteryInfo[] m_infos = new ServerSkillMasteryInfo[0];

		public SkillMasteryManager(CreatureScript creature, IOptionManager optionManager)
		{
			m_creature = creature;
			m_optionManager = optionManager;
		}

		public SkillMasteryType CurrentSkillMastery { get; private set; }

		public void Set(ServerSkillMasteryInfo[] infos, SkillMasteryType currentSkillMastery)
		{
			m_infos = infos ?? new ServerSkillMasteryInfo[0];
			CurrentSkillMastery = currentSkillMastery;
		}
	}
}
