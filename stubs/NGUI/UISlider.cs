// Working replacement for NGUI's UISlider (Unity UI plug-in): a progress bar whose value the user can drag; here the value is set by code.
public class UISlider : UIProgressBar
{
}
