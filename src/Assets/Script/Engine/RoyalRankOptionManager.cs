/*
 * Applies the option tied to the player's royal rank. Each Refresh disposes the previous option
 * handle. For rank 2 or higher with a table entry, it then adds that entry's item option through
 * the option manager.
 */
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	public class RoyalRankOptionManager
	{
		private readonly IOptionManager m_optionManager;
		private IOptionHandle m_option;

		public RoyalRankOptionManager(IOptionManager optionManager)
		{
			m_optionManager = optionManager;
		}

		public void Refresh(int royalRankLevel)
		{
			ClearOptions();

			// Ranks below 2 grant no option.
			if (royalRankLevel < 2)
			{
				return;
			}

			int findId = royalRankLevel;
			RoyalRankInfo info = MissionTable.GetRoyalRankInfo(findId);

			if (info == null)
			{
				return;
			}
				
			OptionTableID optionId = new OptionTableID(OptionTableID.OptionCat.Item, info.OptionID);
			m_option = m_optionManager.Add(OptionGroup.None, optionId);
		}

		private void ClearOptions()
		{
			if (m_option == null)
			{
				return;
			}

			m_option.Dispose();
		}
	}
}
