/*
 * Says whether an audio sub-item is a Clip or an Item.
 */
namespace Assets.Script.Engine
{
	public enum AudioSubItemType
	{
		Clip,
		Item
	}
}
