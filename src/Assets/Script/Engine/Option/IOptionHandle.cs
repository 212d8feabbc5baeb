namespace Assets.Script.Engine.Option
{
	/// <summary>An added option; Dispose takes it off again.</summary>
	public interface IOptionHandle
	{
		void Dispose();
	}
}
