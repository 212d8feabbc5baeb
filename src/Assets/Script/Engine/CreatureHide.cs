/*
 * Flags for hiding parts of a creature; BodyAndShadow is 3 (1+2) and All is 63, every flag
 * together.
 */
using System;

namespace Assets.Script.Engine
{
	[Flags]
	public enum CreatureHide
	{
		None = 0,
		Body = 1,
		Shadow = 2,
		Effect = 4,
		EternalEffect = 8,
		UI = 16,
		Pet = 32,
		BodyAndShadow = 3,
		All = 63
	}
}
