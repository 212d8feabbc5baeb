// Stand-in for the Unity engine: DownloadHandlerScript, a download handed to a subclass's
// ReceiveData/ReceiveContentLength/CompleteContent (called on the download's own thread).
namespace UnityEngine.Experimental.Networking
{
	public class DownloadHandlerScript : DownloadHandler
	{
		public DownloadHandlerScript()
		{
		}

		protected override bool ReceiveData(byte[] data, int dataLength)
		{
			return true;
		}
	}
}
