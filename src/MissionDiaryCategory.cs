/*
 * Two categories: Diary at 0 and Title at 1.
 */
using UnityEngine;

public enum MissionDiaryCategory
{
	Diary,
	Title
}
