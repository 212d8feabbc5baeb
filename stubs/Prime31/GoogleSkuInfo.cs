// Stand-in for Prime31's Google billing plug-in: GoogleSkuInfo, one product as the store lists it.
namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId;
		public string priceCurrencyCode;
		/// <summary>The price in millionths of the currency.</summary>
		public long priceAmountMicros;
	}
}
