/*
 * Shows a notice dialog with the given message and stays active until the dialog's callback sets
 * the done flag, then always returns to Idle.
 */
using Assets.Script.Engine;

namespace DividedDownload
{
    /// <summary>単なる通知</summary>
    public class Notice : AbstractState
    {
        readonly string m_msg;

        public Notice(string msg)
        {
            m_msg = msg;
        }

        public override void Start()
        {
            Engine.Instance.UIContainer.CreateNoticeDialog(
                0,
                UIStringTable.Get(UIStringDatas.StringData.Notice),
                UIStringTable.Get(UIStringDatas.StringData.Confirm),
                m_msg,
                () => {
                    // This callback is the only thing that ends the state; Update returns false
                    // from then on.
                    m_isDone = true;
                },
                -1
            );
        }
        public override void End()
        {}

        public override bool Update()
        {
            return !m_isDone;
        }

        public override AbstractState GetNextState()
        {
            return new Idle();
        }

        bool m_isDone = false;
    }
}
