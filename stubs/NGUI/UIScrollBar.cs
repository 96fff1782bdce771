// Working replacement for NGUI's UIScrollBar (Unity UI plug-in): a slider along a scroll view; only the type is needed here.
public class UIScrollBar : UISlider
{
}
