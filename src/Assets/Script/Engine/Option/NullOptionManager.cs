namespace Assets.Script.Engine.Option
{
	/// <summary>The option manager of creatures that take no options: every add is a no-op.</summary>
	public class NullOptionManager : IOptionManager
	{
		public IOptionHandle Add(OptionGroup optionGroup, OptionTableID optionTableID)
		{
			return new NullOptionHandle();
		}

		public void Start(OptionGroup optionGroup)
		{
		}

		public void End()
		{
		}

		public void HideEffect(bool hide)
		{
		}

		public bool IsGenuine
		{
			get { return false; }
		}
	}
}
