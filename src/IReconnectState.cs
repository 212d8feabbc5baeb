/*
 * Declares one step in a chain. Process runs as an iterator that reports a ProgressResult, and
 * GetNextState then gives the following step.
 */
using System;
using System.Collections;

interface IReconnectState
{
	IEnumerator Process(Action<ProgressResult> resultCallback);

	IReconnectState GetNextState();
}
