using Assets.Script.Engine;
/// <summary>
/// Buff Attribute 의 확장 메소드를 주입합니다.
/// </summary>
public static class BuffAttributeHelper
{
	/// <summary>
	/// Freezing and Frost count as ice. Every other attribute does not.
	/// </summary>
	public static bool IsIceAttribute(this BuffAttribute buffAttribute)
	{
		if (buffAttribute == BuffAttribute.Freezing)
			return true;

		if (buffAttribute == BuffAttribute.Frost)
			return true;

		return false;
	}
}
