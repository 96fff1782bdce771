using System.Collections.Generic;
using Common.Util;
using UnityEngine;

/// <summary>
/// Shows a character's lines in its speech bubble, one after the other: each line appears after
/// its delay and stays for its duration (float.MaxValue: until Clear).
/// </summary>
public class SpeechBubbleController : MonoBehaviour
{
	/// <summary>
	/// The bubble over the character; its label shows the line, and it is hidden between lines.
	/// </summary>
	public GameObject SpeechBubbleGameObject;

	private class Line
	{
		public string text;
		public float duration;
		public float delay;
	}

	private readonly Queue<Line> lines = new Queue<Line>();

	private Line current;

	private float showAt;

	private float hideAt;

	public void AddText(string text, float duration, float delay = 0f)
	{
		lines.Enqueue(new Line { text = text, duration = duration, delay = delay });
	}

	/// <summary>
	/// Adds the localized text of the id string.
	/// </summary>
	public void AddIdString(string idString, float duration, float delay = 0f)
	{
		AddText(LocaUtil.GetText(idString), duration, delay);
	}

	/// <summary>
	/// Drops the line on show and the waiting ones, and hides the bubble.
	/// </summary>
	public void Clear()
	{
		lines.Clear();
		current = null;
		Show(null);
	}

	void Update()
	{
		if (current == null)
		{
			if (lines.Count == 0)
			{
				return;
			}
			current = lines.Dequeue();
			showAt = Time.time + current.delay;
			hideAt = showAt + current.duration;
		}
		if (Time.time >= hideAt)
		{
			current = null;
			Show(null);
		}
		else if (Time.time >= showAt)
		{
			Show(current.text);
		}
	}

	private void Show(string text)
	{
		if (SpeechBubbleGameObject == null)
		{
			return;
		}
		SpeechBubbleGameObject.SetActive(text != null);
		if (text != null)
		{
			UILabel label = SpeechBubbleGameObject.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				label.text = text;
			}
		}
	}
}
