// Stand-in for Prime31's Google billing plug-in: GooglePurchase, one purchase as the store reports
// it.
namespace Prime31
{
	public class GooglePurchase
	{
		public string orderId;
		public string productId;
		public string originalJson;
		public string signature;

		public override string ToString()
		{
			return string.Format("<GooglePurchase> productId: {0}, orderId: {1}", productId, orderId);
		}
	}
}
