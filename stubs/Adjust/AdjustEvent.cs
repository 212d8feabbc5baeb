// Stand-in for the Adjust analytics SDK: AdjustEvent, one event to track. Nothing is tracked.
namespace com.adjust.sdk
{
	public class AdjustEvent
	{
	}
}
