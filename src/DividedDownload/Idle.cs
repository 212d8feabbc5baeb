/*
 * Waiting state that refreshes the divided-download dialog on entry and stays until Download or
 * Delete chooses a download check or a delete check as the next state. Only the first request
 * counts; later ones are ignored once a next state is set.
 */
using Assets.Script.Engine;

namespace DividedDownload
{
    /// <summary>何もしない状態</summary>
    public class Idle : AbstractState
    {
        public Idle()
        {}

        public override void Start()
        {
            var divDlDialog = Engine.Instance.UIContainer.GetLoadedDialog<DivisionDownloadDialog>(UIBundleType.DivisionDownloadDialog);
            if (divDlDialog != null)
            {
                divDlDialog.UIReflash();
            }
        }
        public override void End()
        {}

        public override bool Update()
        {
            // True keeps this state running while no next state has been chosen.
            return m_nextState == null;
        }

        public override AbstractState GetNextState()
        {
            return m_nextState;
        }

        AbstractState m_nextState;

        public override void Download(int[] areas)
        {
            if(m_nextState != null)
            {
                return;
            }
            m_nextState = new DownloadCheckState(areas);
        }

        public override void Delete(int[] areas)
        {
            if(m_nextState != null)
            {
                return;
            }
            m_nextState = new DeleteCheckState(areas);
        }
    }
}
