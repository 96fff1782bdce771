using UnityEngine;

/// <summary>
/// A speech bubble whose frame fits its text: the frame takes the label's size, but never less
/// than the minimum width and height asked for.
/// </summary>
public class SpeechBubble : MonoBehaviour
{
	public UILabel label;
	public UIWidget frame;
	public int frameMinWidth;
	public int frameMinHeight;

	public void ShowText(string text, int minWidth, int minHeight)
	{
		gameObject.SetActive(true);
		label.text = text;
		if (frame != null)
		{
			frame.width = Mathf.Max(minWidth, label.width);
			frame.height = Mathf.Max(minHeight, label.height);
		}
	}
}
