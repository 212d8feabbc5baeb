// Stand-in for the Adjust analytics SDK: AdjustConfig, the settings that start tracking. Nothing is
// tracked.
namespace com.adjust.sdk
{
	public class AdjustConfig
	{
	}
}
