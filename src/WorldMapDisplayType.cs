using UnityEngine;


/// <summary>
/// 월드맵 표시용 타입
/// </summary>
public enum WorldMapDisplayType
{
	/// <summary>
	/// COUNT equals the number of display stages (4) only while the stage entries stay contiguous
	/// from 0 and sit before it.
	/// </summary>
	NormalStage1 = 0,
	NormalStage2,
	NormalStage3,
	NormalStage4,
	COUNT,

	/// <summary>
	/// None comes after COUNT, so it lies outside any 0..COUNT-1 range or loop that uses COUNT.
	/// </summary>
	None,
	Object,
}
