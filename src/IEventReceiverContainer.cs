/*
 * Exposes event receive sockets as arrays keyed by name, plus a call that cleans those sockets.
 */
using Assets.Script.Engine;
using System.Collections.Generic;

public interface IEventReceiverContainer
{
	IEnumerable<KeyValuePair<string, EventReceiveSocket[]>> EventReceiverSocketArrays { get; }

	void EventReceiverSocketsCleaning();
}
