// Stand-in for NGUI's UISlider: a progress bar the user drags; the same value and onChange.
public class UISlider : UIProgressBar
{
}
