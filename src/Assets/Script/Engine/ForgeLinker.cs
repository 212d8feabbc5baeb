/*
 * Interface for anything that reacts when the forge menu is clicked.
 */
namespace Assets.Script.Engine
{
	public interface ForgeLinker
	{
		void OnForgeMenuClick();
	}
}
