/*
 * Base for the states that DividedDownloadManager runs: Start on entry, Update while it returns
 * true, then End and GetNextState. Download and Delete do nothing unless a state overrides them.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script.Common;

namespace DividedDownload
{
    public abstract class AbstractState
    {
        public abstract void Start();

        public abstract void End();

        public abstract bool Update();

        public abstract AbstractState GetNextState();

        protected AbstractState()
        {
        }

        public virtual void Download(int[] areas)
        {
        }

        public virtual void Delete(int[] areas)
        {
        }

        /// <summary>
        /// Keeps the areas whose installed flag equals checkWithInstall. For example, with only
        /// area 2 installed, {1,2,3} gives {2} for true and {1,3} for false.
        /// </summary>
        protected static int[] Convert(int[] areas, bool checkWithInstall)
        {
            var list = new List<int>();
            foreach (var area in areas)
            {
                if (InstallState.IsInstalled(area) == checkWithInstall)
                {
                    list.Add(area);
                }
            }
            var result = list.ToArray();
            return result;
        }
    }
}
