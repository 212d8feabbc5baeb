using System;

namespace Assets.Script.Engine
{
	/// <summary>An event that fires once, when the gold won in the battle reaches m_winGold.</summary>
	[Serializable]
	public class EventReceiveSocketByWinGold
	{
		public long m_winGold;
		public EventReceiveSocket m_receiveSocket = new EventReceiveSocket();
		[NonSerialized]
		public bool m_used;
	}
}
