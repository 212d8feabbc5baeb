/*
 * NotEnd is 0, so a fresh result reads NotEnd; the other four values follow from 1 to 4.
 */
using UnityEngine;

public enum PacketBoomerangResult
{
	NotEnd,
	Success,
	ConnectionFail,
	NoResponse,
	Fail
}
