namespace Assets.Script.Engine
{
	/// <summary>A button slot with nothing behind it.</summary>
	public class NullButton : IActionButton
	{
		public void Update()
		{
		}

		public void OnButtonDown()
		{
		}

		public void OnButtonUp()
		{
		}
	}
}
