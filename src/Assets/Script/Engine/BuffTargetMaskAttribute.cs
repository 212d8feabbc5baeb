using System;

namespace Assets.Script.Engine
{
	/// <summary>Marks a BuffTargetMask field to be edited as a set of flags.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class BuffTargetMaskAttribute : Attribute
	{
	}
}
