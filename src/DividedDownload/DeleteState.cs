/*
 * Deletes a list of asset bundles and then shows an optional completion notice. Start begins the
 * delete operation and, when a start message is given, opens a notice dialog. Update returns true
 * until the operation is done, and GetNextState then returns Notice or Idle.
 */
using System;
using Assets.Script.Common;
using Assets.Script.Engine;

namespace DividedDownload
{
    public class DeleteState : AbstractState
    {
        private readonly string[] m_deleteAssetBundles;
        private readonly string m_deleteMsg;
        private readonly string m_deleteCompleteMsg;
        private AreaAssetBundleDeleteOperation m_op;

        public DeleteState(string[] deleteAssetBundles, string deleteMsg, string deleteCompleteMsg)
        {
            m_deleteAssetBundles = deleteAssetBundles;
            m_deleteMsg = deleteMsg;
            m_deleteCompleteMsg = deleteCompleteMsg;
        }

        public override void Start()
        {
            // The operation is created in Start, so deletion begins when the manager switches to
            // this state, not when the state is constructed.
            m_op = AssetBundleManager.DeleteOperation(m_deleteAssetBundles);
            if (!string.IsNullOrEmpty(m_deleteMsg))
            {
                Engine.Instance.UIContainer.CreateNoticeDialog(
                    0,
                    m_deleteMsg,
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
                    UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
                    null,
                    -1f, string.Empty, true, false, false);
            }
        }

        public override void End()
        {
        }

        public override bool Update()
        {
            return (!m_op.IsDone());
        }

        public override AbstractState GetNextState()
        {
            // A null or empty completion message skips the notice and goes straight to Idle.
            if (String.IsNullOrEmpty(m_deleteCompleteMsg))
            {
                return new Idle();    
            }
            else
            {
                //削除が完了しました
                return new Notice(m_deleteCompleteMsg);
            }
        }
    }
}
