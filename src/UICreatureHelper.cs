using Assets.Script.Engine;
using Assets.Script.Engine.Option;

/// <summary>Creature data as the UI shows it.</summary>
public static class UICreatureHelper
{
	/// <summary>The options a buff gives, at level 1.</summary>
	public static OptionValue[] GetBuffOption(BuffData buffData)
	{
		if (buffData == null || buffData.m_options == null)
			return new OptionValue[0];
		return buffData.m_options;
	}
}
