namespace Assets.Script.Engine
{
	/// <summary>A store's purchase service behind Purchaser (Google's on Android).</summary>
	public interface IPurchaser
	{
		bool IsInitialized();

		bool CanBuy(string productId);

		bool Buy(string productId, string payload);

		void FinishTransaction(string productId, string transactionId);

		void FinishPendingTransactions();
	}
}
