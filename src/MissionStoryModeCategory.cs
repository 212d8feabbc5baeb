/*
 * A single member, StoryMode, which is also the zero default.
 */
using UnityEngine;

public enum MissionStoryModeCategory
{
	StoryMode
}
