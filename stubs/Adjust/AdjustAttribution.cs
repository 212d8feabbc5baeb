// Stand-in for the Adjust analytics SDK: AdjustAttribution, where an install came from. Nothing is
// tracked.
namespace com.adjust.sdk
{
	public class AdjustAttribution
	{
	}
}
