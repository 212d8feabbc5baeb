/*
 * Returns a new array holding only the non-null sockets whose IsValid is true, in their original
 * order; a null input gives an empty array, never null.
 */
using System.Collections.Generic;

namespace Assets.Script.Engine
{
	/// <summary>Drops the sockets whose receiver is gone.</summary>
	public static class EventReceiverSocketsCleaner
	{
		public static EventReceiveSocket[] Cleaning(EventReceiveSocket[] sockets)
		{
			if (sockets == null)
				return new EventReceiveSocket[0];
			var kept = new List<EventReceiveSocket>(sockets.Length);
			foreach (EventReceiveSocket socket in sockets)
			{
				if (socket != null && socket.IsValid)
					kept.Add(socket);
			}
			return kept.ToArray();
		}
	}
}
