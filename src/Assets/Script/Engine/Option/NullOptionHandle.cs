namespace Assets.Script.Engine.Option
{
	/// <summary>The handle of an option that was not added: disposing it does nothing.</summary>
	public class NullOptionHandle : IOptionHandle
	{
		public void Dispose()
		{
		}
	}
}
