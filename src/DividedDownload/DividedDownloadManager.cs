/*
 * Runs the area download state machine, starting at Idle, and forwards Download and Delete
 * requests to the current state.
 */
using Assets.Script.Common;

namespace DividedDownload
{
    public class DividedDownloadManager
    {
        private AbstractState m_currentState = new Idle();

        public void Update()
        {
            // When Update returns false, the state is ended and replaced, and the new state is
            // started within the same call.
            if (!m_currentState.Update())
            {
                m_currentState.End();
                m_currentState = m_currentState.GetNextState();
                m_currentState.Start();
            }
        }

        public void Download(int[] areas)
        {
            m_currentState.Download(areas);
        }

        public void Delete(int[] areas)
        {
            m_currentState.Delete(areas);
        }

        public bool CanDispose {
            get { return (m_currentState is Idle); }
        }
    }
}
