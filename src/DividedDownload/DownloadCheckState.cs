/*
 * Checks which patches the given areas need, skipping installed areas. It then either shows a
 * notice or moves on to QueryDownloadState.
 */
using Assets.Script.Common;
using Assets.Script.Engine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DividedDownload
{
    public class DownloadCheckState : AbstractState
    {
        private readonly AssetBundlePatchCheckOperation m_op;

        public DownloadCheckState(int[] areas)
        {
            // Installed areas are dropped first. For example, {1,2,3} with area 2 installed checks
            // only {1,3}.
            areas = RevisedAres(areas);
            m_op = AssetBundleManager.PatchCheckForAreaOperation(areas);
        }

        private static int[] RevisedAres(int[] areas)
        {
            List<int> List = new List<int>();
            for (int i = 0; i < areas.Length; i++)
            {
                if (InstallState.IsInstalled(areas[i])){
                    continue;
                }
                List.Add(areas[i]);
            }

            return List.ToArray();
        }

        public override void Start()
        {
        }

        public override void End()
        {
        }

        public override bool Update()
        {
            return !m_op.IsDone();
        }

        public override AbstractState GetNextState()
        {
            // When no download is needed, the notice is shown. Otherwise the finished operation is
            // passed to QueryDownloadState.
            if (m_op.NeedDownloadCounts == 0) {
                var noNeedDownload = UIStringTable.Get(UIStringDatas.StringData.NoNeedDownload);
                return new Notice(noNeedDownload);
            }
            return new QueryDownloadState(m_op);
        }
    }
}
