using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>The ids of the shader properties that scripts set on materials.</summary>
	public static class ShaderProperties
	{
		public static readonly int DamageValueProperty = Shader.PropertyToID("_DamageValue");
		public static readonly int ObjectDamageValueProperty = Shader.PropertyToID("_ObjectDamageValue");
		public static readonly int SeeThroughlAlphaProperty = Shader.PropertyToID("_SeeThroughAlpha");
		public static readonly int _SignalParamProperty = Shader.PropertyToID("_SignalParam");
	}
}
