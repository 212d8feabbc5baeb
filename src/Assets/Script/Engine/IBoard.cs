/*
 * Internal text board with set and get calls, implemented by the clipboard boards.
 */
namespace Assets.Script.Engine
{
	internal interface IBoard
	{
		void SetText(string str);

		string GetText();
	}
}
