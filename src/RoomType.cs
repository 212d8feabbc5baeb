/*
 * Room kinds: NormalStage at 0, EliteStage at 1 and NormalStageNoHaveStory at 2.
 */
using UnityEngine;

public enum RoomType
{
	NormalStage,
	EliteStage,
	NormalStageNoHaveStory
}
