/*
 * Re-checks the install state of a set of areas after a download stops. The constructor starts one
 * validate-check operation per area. Update polls them, records each finished area in InstallState
 * and returns true while any are still pending. End saves InstallState, and GetNextState deletes
 * the bundles gathered from mixed areas, or returns to Idle when there are none.
 */
using System.Collections.Generic;
using Assets.Script.Engine;
using System.Linq;
using Assets.Script.Common;

namespace DividedDownload
{
    public class AbortDownloadState : AbstractState
    {
        private readonly List<KeyValuePair<int, AreaAssetBundleValidateCheckOperation>> m_validCheckOps;
        private readonly List<string> m_deleteList;

        public AbortDownloadState(int[] areas)
        {
            m_deleteList = new List<string>();
            m_validCheckOps = new List<KeyValuePair<int, AreaAssetBundleValidateCheckOperation>>();
            for (var i = 0; i < areas.Length; ++i)
            {
                var area = areas[i];
                var op = AssetBundleManager.ValidateCheckOperation(area);
                m_validCheckOps.Add(new KeyValuePair<int, AreaAssetBundleValidateCheckOperation>(area, op));
            }
        }

        public override void Start()
        {
        }

        public override void End()
        {
            InstallState.SaveToFile();
        }

        public override bool Update()
        {
            // The index only advances while the current operation is still running, because
            // RemoveAt shifts the next entry into slot i.
            for (var i = 0; i < m_validCheckOps.Count;)
            {
                var area = m_validCheckOps[i].Key;
                var op = m_validCheckOps[i].Value;
                if (op.IsDone())
                {
                    switch (op.GetState)
                    {
                        case AreaAssetBundleValidateCheckOperation.State.AllNotExist:
                            InstallState.SetUnInstall(area);
                            break;
                        case AreaAssetBundleValidateCheckOperation.State.AllValid:
                            InstallState.SetInstall(area);
                            break;
                        // A mixed area is marked uninstalled, and both its old-version and its
                        // valid bundles go on the delete list.
                        case AreaAssetBundleValidateCheckOperation.State.Mixed:
                            InstallState.SetUnInstall(area);
                            m_deleteList.AddRange(op.OldVersionAssetBundles);
                            m_deleteList.AddRange(op.ValidAssetBundles);
                            break;
                    }
                    m_validCheckOps.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
            return (m_validCheckOps.Count > 0);
        }

        public override AbstractState GetNextState()
        {
            if (m_deleteList.Count > 0)
            {
                // DeleteState gets no start message (null) and shows only the completion text.
                return new DeleteState(m_deleteList.ToArray(), null, UIStringTable.Get(UIStringDatas.StringData.DownloadExitText2));
            }
            else
            {
                return new Idle();
            }
        }
    }
}
