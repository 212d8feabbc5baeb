/*
 * KeepGoing is 0 and so the default; Abort is 1.
 */
using UnityEngine;

public enum ProgressResult
{
	KeepGoing,
	Abort
}
