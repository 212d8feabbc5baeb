/*
 * Mirrors a list of stone levels as options in a shared option manager. Refresh disposes every
 * handle it added last time, then adds one option per stone, taken from the stone table at that
 * stone's level. This means repeated refreshes replace the options rather than piling them up.
 */
using System.Collections.Generic;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;

namespace Assets.Script.Engine
{
    public class KingdomStoneOptionManager
    {
        private readonly IOptionManager m_optionManager;

        private readonly List<IOptionHandle> m_options = new List<IOptionHandle>();

        public KingdomStoneOptionManager(IOptionManager optionManager)
        {
            m_optionManager = optionManager;
        }

        public void Refresh(KingdomStoneLevelInfo[] kingdomstoneLevelnfos)
        {
            ClearOptions();
            // A null list leaves no options at all, because the old ones are already disposed.
            if (kingdomstoneLevelnfos == null)
                return;

            for (int i = 0; i < kingdomstoneLevelnfos.Length; ++i)
            {
                var level = kingdomstoneLevelnfos[i];
                var levelInfo = KingdomStoneTable.GetInfo(level.KingdomStoneID);
                m_options.Add(m_optionManager.Add(OptionGroup.None, levelInfo.GetOption(level.Level)));
            } 
        }
        
        private void ClearOptions()
        {
            for (int i = 0; i < m_options.Count; ++i )
	        {
                m_options[i].Dispose();
	        }
	        m_options.Clear();
        }
    }
}
