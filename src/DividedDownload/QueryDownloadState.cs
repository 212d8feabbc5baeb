/*
 * Asks the user to confirm downloading the bundles found by a patch check, showing the bytes still
 * needed. Confirming moves to DownloadState with the same check operation, and cancelling returns
 * to Idle. Update keeps the state active until a choice is made.
 */
using Assets.Script.Engine;

namespace DividedDownload
{
    /// <summary>ダウンロード確認をしてダウンロード処理に移る</summary>
    public class QueryDownloadState : AbstractState
    {
        readonly AssetBundlePatchCheckOperation m_op;
        AbstractState m_nextState;

        public QueryDownloadState(AssetBundlePatchCheckOperation op)
        {
            m_op = op;
        }

        public override void Start()
        {
            string msg = string.Format(
                UIStringTable.Get(UIStringDatas.StringData.AreaDownloadText1)
                , AssetBundleUtil.GetBytesString(m_op.NeedDownloadBytes)
            );
            Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(
                0,
                UIStringTable.Get(UIStringDatas.StringData.Notice),
                UIStringTable.Get(UIStringDatas.StringData.Confirm),
                msg,
                () => {
                    // The check result is passed on unchanged, so DownloadState works on exactly
                    // the bundles and areas this dialog described.
                    m_nextState = new DownloadState(m_op);
                },
                () => {
                    m_nextState = new Idle();
                },
                -1,
                false
            );
        }
        public override void End()
        {}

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
