// Stand-in for Prime31's Google billing plug-in: GoogleIAB, the calls to the store. There is no
// store: nothing is bought.
namespace Prime31
{
	public static class GoogleIAB
	{
		public static void setAutoVerifySignatures(bool shouldVerify)
		{
		}
	}
}
