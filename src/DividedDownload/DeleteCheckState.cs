/*
 * Counts what deleting the given areas would remove and picks the next state from that count.
 */
using Assets.Script.Common;
using Assets.Script.Engine;

namespace DividedDownload
{
    public class DeleteCheckState : AbstractState
    {
        private readonly AreaAssetBundleDeleteCheckOperation m_op;

        public DeleteCheckState(int[] areas)
        {
            m_op = AssetBundleManager.DeleteCheckOperation(areas);
        }

        public override void Start()
        {
        }

        public override void End()
        {
        }

        public override bool Update()
        {
            // Returning false makes the manager leave this state on its first Update.
            return false;
        }

        public override AbstractState GetNextState()
        {
            // A total of zero shows the no-need-to-delete notice. Otherwise the operation goes on
            // to QueryDeleteState.
            if (m_op.TotalCount == 0)
            {
                var noNeedDownload = UIStringTable.Get(UIStringDatas.StringData.NoNeedDelete);
                return new Notice(noNeedDownload);
            }
            return new QueryDeleteState(m_op);
        }
    }
}
