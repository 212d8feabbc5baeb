/*
 * Asks the user to confirm deleting the bundles found by a delete check, showing their total
 * on-disk size. Confirming chooses a DeleteState for those bundles and cancelling chooses Idle;
 * Update runs until one is chosen.
 */
using Assets.Script.Engine;

namespace DividedDownload
{
    /// <summary>削除確認をして削除処理に移る</summary>
    public class QueryDeleteState : AbstractState
    {
        readonly AreaAssetBundleDeleteCheckOperation m_op;
        AbstractState m_nextState;

        public QueryDeleteState(AreaAssetBundleDeleteCheckOperation op)
        {
            m_op = op;
        }

        public override void Start()
        {
            // The size shown is TotalBytes from the check operation, formatted by GetBytesString.
            string msg = string.Format(
                UIStringTable.Get(UIStringDatas.StringData.AreaDeleteText1)
                , AssetBundleUtil.GetBytesString(m_op.TotalBytes)
            );
            Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(
                0,
                UIStringTable.Get(UIStringDatas.StringData.Notice),
                UIStringTable.Get(UIStringDatas.StringData.Confirm),
                msg,
                () => {
                    m_nextState = new DeleteState(
                        m_op.TargetAssetBundles,
                        null,
                        UIStringTable.Get(UIStringDatas.StringData.AreaDeleteText2)
                    );
                },
                () => {
                    m_nextState = new Idle();
                },
                -1,
                false
            );
        }
        public override void End()
        {
            // The areas are marked uninstalled and saved only when leaving toward deletion, so
            // cancelling keeps the installed record.
            if (m_nextState is DeleteState)
            {
                InstallState.SetUnInstall(m_op.DeletableAreas);
                InstallState.SaveToFile();
            }
        }

        public override bool Update()
        {
            return m_nextState == null;
        }

        public override AbstractState GetNextState()
        {
            return m_nextState;
        }
    }
}
