/*
 * Keeps at most one option, from the equipped title's table entry, registered with the option
 * manager. Refresh disposes the previous handle, then adds the new title's item option unless the
 * ID is -1 or unknown.
 */
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	public class TitleOptionManager
	{
		public TitleOptionManager(IOptionManager optionManager)
		{
			m_optionManager = optionManager;
		}

		public void Refresh(int titleTableID)
		{
			ClearOptions();
			if (titleTableID == -1)
			{
				return;
			}

			TitleInfo titleInfo = MissionTable.GetTitle(titleTableID);
			if (titleInfo == null)
			{
				return;
			}

			m_option = m_optionManager.Add(OptionGroup.None
				, new OptionTableID(OptionTableID.OptionCat.Item, titleInfo.OptionID));
		}

		void ClearOptions()
		{
			if (m_option == null)
			{
				return;
			}
			m_option.Dispose();
		}

		readonly IOptionManager m_optionManager;
		IOptionHandle m_option;
	}
}
