/*
 * Rebuilds the options granted by sealed books. Each Refresh disposes every handle from the
 * previous call, then each filled socket adds its stone's unique option. A book whose every socket
 * holds a stone of the matching type also adds its unseal option from the mission table. A null
 * array leaves no options.
 */
using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
	public class SealedBookOptionManager
	{
		private readonly IOptionManager m_optionManager;
		private readonly List<IOptionHandle> m_options = new List<IOptionHandle>();



		public SealedBookOptionManager(IOptionManager optionManager)
		{
			m_optionManager = optionManager;
		}

		public void Refresh(SealedBookInfo[] sealedbookInfos)
		{
			ClearOptions();

			if (sealedbookInfos == null)
			{
				return;
			}

			for (int i = 0; i < sealedbookInfos.Length; i++)
			{
				SealedBookInfo sealedbookInfo = sealedbookInfos[i];

				bool isAllMatch = true;
				
				// Only the first SealedBookSocketCount sockets are read.
				for (int j = 0; j < sealedbookInfo.SealedBookSocketCount; j++)
				{
					StackItemTableID stone = sealedbookInfo.SealedBookStones[j];

					// An empty socket blocks the unseal bonus, but the other stones still add
					// their options.
					if (stone == StackItemTableID.Invalid)
					{
						isAllMatch = false;

						continue;
					}

					StackItemInfo info = StackItemTable.GetInfo(stone);
					// Gives a 1-based socket type counted from Sealdbook_Stone1: that value gives
					// 1, and the next enum value gives 2.
					int type = ((int)info.StackItemType - (int)ItemStackCat.Sealdbook_Stone1 + 1);

					// A stone of the wrong type still adds its own option; it only blocks the
					// unseal bonus.
					if (sealedbookInfo.SealedBookSocketType[j] != type)
					{
						isAllMatch = false;
					}

					m_options.Add(m_optionManager.Add(OptionGroup.None, info.UniqueOptionID));
				}

				if (isAllMatch)
				{
					SealedBookTableInfo sealedBookTableInfo = MissionTable.GetSealedBookTableInfo(sealedbookInfo.SealedBookID);

					OptionTableID optionId = new OptionTableID(OptionTableID.OptionCat.Item, sealedBookTableInfo.UnsealUniqueID);
					m_options.Add(m_optionManager.Add(OptionGroup.None, optionId));
				}
			}
		}

		/// <summary>
		/// Disposes and forgets all handles, so options never stack across refreshes.
		/// </summary>
		private void ClearOptions()
		{
			for (int i = 0; i < m_options.Count; i++)
			{
				m_options[i].Dispose();
			}

			m_options.Clear();
		}
	}
}
