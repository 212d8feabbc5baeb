namespace Assets.Script.Engine.Option
{
	/// <summary>Keeps a creature's options by combat phase.</summary>
	public interface IOptionManager
	{
		IOptionHandle Add(OptionGroup optionGroup, OptionTableID optionTableID);

		void Start(OptionGroup optionGroup);

		void End();

		void HideEffect(bool hide);

		/// <summary>False for the stand-in that keeps nothing.</summary>
		bool IsGenuine { get; }
	}
}
