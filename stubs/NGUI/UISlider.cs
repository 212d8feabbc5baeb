// Stand-in for NGUI: UISlider, a progress bar that a drag could move.
public class UISlider : UIProgressBar
{
}
