using UnityEngine;

/// <summary>
/// Feeds a character's lines (the start room's vendor) to its speech bubble's controller.
/// </summary>
public class SpeechBubbleFeeder : MonoBehaviour
{
	public SpeechBubbleController controller;
}
