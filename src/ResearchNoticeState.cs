/*
 * Four notice states, from ShowWaiting at 0 to Done at 3.
 */
using UnityEngine;

public enum ResearchNoticeState
{
	ShowWaiting,
	LoseAndDontShow,
	ShowAndWin,
	Done
}
