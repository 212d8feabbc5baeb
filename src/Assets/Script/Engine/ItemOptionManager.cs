using System.Collections.Generic;
using Assets.Script.Engine.Option;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The options of a player's equipped items, added to its option manager; Refresh replaces
	/// them with those of the items given.
	/// </summary>
	public class ItemOptionManager
	{
		private readonly CreatureScript m_creature;
		private readonly List<IOptionHandle> m_options = new List<IOptionHandle>();

		public ItemOptionManager(CreatureScript creature)
		{
			m_creature = creature;
		}

		public void Refresh(IOptionManager optionManager, IEnumerable<OptionTableID> optionIDs)
		{
			Clear();
			foreach (OptionTableID id in optionIDs)
				m_options.Add(optionManager.Add(OptionGroup.None, id));
		}

		public void Clear()
		{
			foreach (IOptionHandle option in m_options)
				option.Dispose();
			m_options.Clear();
		}
	}
}
