namespace Assets.Script.Engine
{
	/// <summary>A combat button: pressed, held (Update every frame) and released.</summary>
	public interface IActionButton
	{
		void Update();

		void OnButtonDown();

		void OnButtonUp();
	}
}
