namespace Assets.Script.Engine
{
	/// <summary>What a link in a chat line leads to.</summary>
	public enum ChatLinkType
	{
		None,
		User,
		Item,
	}
}
