/// <summary>
/// The auction house window, opened with the key the server gave for the visit.
/// </summary>
public class AuctionDialog : CloseOnClickDialog
{
	public long AuctionKey { get; private set; }

	public void SetData(long auctionKey)
	{
		AuctionKey = auctionKey;
	}

	/// <summary>
	/// Takes the window away at once, without its fade.
	/// </summary>
	public void ForceDestroy()
	{
		Dispose();
	}
}
