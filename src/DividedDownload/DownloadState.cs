/*
 * Drives a divided download of the asset bundles found by a patch check. Start marks the areas
 * installed, creates a network query helper with accept and deny callbacks, starts the patch
 * operation and opens a progress dialog whose callbacks read progress and text from this state. An
 * inner state moves among Progress, WaitAbort, WaitQuery, RequestAbort, Abort and Done, changed by
 * the abort dialog, the query callbacks and the patch finishing. Update runs until the patch
 * reports done. GetNextState then picks a completion notice, a delete state for the partial
 * download after an abort, or Idle.
 */
using System;
using Assets.Script.Engine;
using UnityEngine;

namespace DividedDownload
{
    public class DownloadState : AbstractState
    {
        readonly AssetBundlePatchCheckOperation m_checkOp;
        AssetBundlePatchOperation m_patchOp;
        WwwQueryForInGame m_query;
        InnerState m_innerState;
        NormalDialog m_abortDialog;
        DivisionDeleteNoticeDialog m_abortingDialog;

        /// <summary>
        /// Progress is 0, the default, so a new state starts in Progress without any assignment.
        /// </summary>
        enum InnerState
        {
            Progress = 0
            ,WaitAbort
            ,WaitQuery
            ,Done
            ,RequestAbort
            ,Abort
        }

        public DownloadState(AssetBundlePatchCheckOperation checkOp)
        {
            m_checkOp = checkOp;
        }

        public override void Start()
        {
            // Areas are marked installed and saved before downloading begins; AbortYes reverts
            // this.
            InstallState.SetInstall(m_checkOp.DownloadableAreas);
            InstallState.SaveToFile();

            m_query = new WwwQueryForInGame(
                OnQuery
                , WwwQueryAccept
                , WwwQueryDeny
                , null
                , null
            );

            m_patchOp = AssetBundleManager.PatchAssetBundles(
                m_checkOp.NeedDownloadAssetBundles
                ,m_checkOp.NeedDownloadBytes
                ,m_query
            );
            Engine.Instance.UIContainer.CreateDivisionDownloadNoticeDialog(
                QueryAbort
                , GetProgressBar
                , GetProgressBarDesc
                , GetDesc
            );
        }
        public override void End()
        {
            m_query.Close();
            CloseAbortDialog();
            CloseAbortingDialog();
            var dialog = GetProgressDialog();
            if (dialog == null)
            {
                // End expects the progress dialog to still be loaded and throws if it is gone.
                throw new NullReferenceException("DivisionDownloadNoticeDialog must be exist.");
            }
            dialog.Close();
        }
        public override bool Update()
        {
            var dialog = GetProgressDialog();
            if (dialog == null)
            {
                // While the progress dialog is not loaded, Update keeps waiting without checking
                // the patch.
                return true;
            }
            if (m_innerState == InnerState.Abort)
            {
                return false;
            }

            if (m_patchOp.IsDone())
            {
                // A finish after an abort request becomes Abort rather than Done, which steers
                // GetNextState to cleanup.
                if (m_innerState == InnerState.RequestAbort)
                {
                    m_innerState = InnerState.Abort;
                }
                else
                {
                    m_innerState = InnerState.Done;
                }
                return false;
            }
            return true;
        }

        static DivisionDownloadNoticeDialog GetProgressDialog()
        {
            var dialog = Engine.Instance.UIContainer.GetLoadedDialog<DivisionDownloadNoticeDialog>(
                UIBundleType.DivisionDownloadNoticeDialog
            );
            return dialog;
        }

        void OnQuery()
        {
            if (m_innerState == InnerState.WaitQuery)
            {//ダイアログ表示中は何もしない
                return;
            }
            if (AlreadyAbortOrDone())
            {
                return;
            }
            //前のダイアログを消して
            CloseAbortDialog();

            // WaitQuery blocks both OnQuery and QueryAbort until accept or deny moves the state on
            // through AbortNo or AbortYes.
            m_innerState = InnerState.WaitQuery;
        }
        void QueryAbort()
        {
            if (m_innerState == InnerState.WaitQuery)
            {//ダイアログ表示中は何もしない
                return;
            }
            if (m_innerState == InnerState.WaitAbort)
            {
                return;
            }
            if (AlreadyAbortOrDone())
            {
                return;
            }

            //前のダイアログを消して
            CloseAbortDialog();
            //ダイアログを開く
            m_abortDialog = Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(
                0
                , UIStringDatas.GetStringData(UIStringDatas.StringData.Notice)
                , UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm)
                , UIStringDatas.GetStringData(UIStringDatas.StringData.DownloadExitText1)
                , AbortYes
                , AbortNo
                , -1
                , false
            );

            m_innerState = InnerState.WaitAbort;
        }
        void CloseAbortDialog()
        {
            if (m_abortDialog != null)
            {
                m_abortDialog.Close();
                m_abortDialog = null;
            }
        }
        void CloseAbortingDialog()
        {
            if (m_abortingDialog != null)
            {
                m_abortingDialog.Close();
                m_abortingDialog = null;
            }
        }
        /// <summary>
        /// Accepting the network query continues the download; denying it aborts, just like
        /// answering the abort dialog.
        /// </summary>
        void WwwQueryAccept()
        {
            AbortNo();
        }
        void WwwQueryDeny()
        {
            AbortYes();
        }
        void AbortYes()
        {
            if (AlreadyAbortOrDone())
            {
                return;
            }
            //インストール済み設定を外して
            InstallState.SetUnInstall(m_checkOp.DownloadableAreas);
            InstallState.SaveToFile();

            // RequestAbort is set before the patch is told to abort, so Update turns the patch's
            // eventual completion into Abort.
            m_innerState = InnerState.RequestAbort;
            m_patchOp.RequestAbort();

            CloseAbortDialog();
            //終了というダイアログをだす
            m_abortingDialog = Engine.Instance.UIContainer.CreateDivisionDeleteNoticeDialog(
                UIStringDatas.GetStringData(UIStringDatas.StringData.AreaDownloadText6)
            );
        }
        void AbortNo()
        {
            if (AlreadyAbortOrDone())
            {
                return;
            }
            m_innerState = InnerState.Progress;
        }

        bool AlreadyAbortOrDone()
        {
            return m_innerState == InnerState.RequestAbort
                || m_innerState == InnerState.Abort
                || m_innerState == InnerState.Done;
        }

        float GetProgressBar()
        {
            return m_patchOp.Progress;
        }
        string GetProgressBarDesc()
        {
            // The percentage is floored, so a progress of 0.537 shows 53.
            return string.Format(
                UIStringTable.Get(UIStringDatas.StringData.AreaDownloadText3)
                , Mathf.FloorToInt(m_patchOp.Progress * 100)
                , AssetBundleUtil.GetBytesString(m_patchOp.DownloadedBytes)
                , AssetBundleUtil.GetBytesString(m_patchOp.NeedDownloadBytes)
            );
        }
        string GetDesc()
        {
            // Once every bundle has downloaded, the text switches to the extraction message with
            // the count left; 10 total with 4 extracted shows 6.
            if (m_patchOp.TotalCount == m_patchOp.CompleteDownloadCount)
            {//解凍中
                int remainCount = m_patchOp.TotalCount - m_patchOp.CompleteExtractCount;
                return string.Format(
                    UIStringTable.Get(UIStringDatas.StringData.AreaDownloadText5)
                    ,remainCount
                );
            }
            return string.Format(
                UIStringTable.Get(UIStringDatas.StringData.AreaDownloadText2)
            );
        }

        public override AbstractState GetNextState()
        {
            if (m_innerState == InnerState.Done)
            {
                return new Notice(
                    UIStringTable.Get(UIStringDatas.StringData.AreaDownloadText4)
                );
            }
            if (m_innerState == InnerState.Abort)
            {
                // After an abort, DeleteState removes the bundles that were to be downloaded; with
                // none listed it goes straight to Idle.
                if (m_checkOp.NeedDownloadAssetBundles.Length > 0)
                {
                    return new DeleteState(
                        m_checkOp.NeedDownloadAssetBundles,
                        null,
                        UIStringTable.Get(UIStringDatas.StringData.DownloadExitText2)
                    );
                }
                return new Idle();
            }
            return new Idle();
        }
    }
}
