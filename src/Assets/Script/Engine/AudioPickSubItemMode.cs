/*
 * Lists nine ways an audio item can pick among its sub-items: random, sequential or simultaneous.
 */
using System;

namespace Assets.Script.Engine
{
	public enum AudioPickSubItemMode
	{
		Disabled,
		Random,
		RandomNotSameTwice,
		Sequence,
		SequenceWithRandomStart,
		AllSimultaneously,
		TwoSimultaneously,
		StartLoopSequenceWithFirst,
		RandomNotSameTwiceOddsEvens
	}
}
