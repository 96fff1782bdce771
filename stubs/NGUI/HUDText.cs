// Working replacement for the HUDText add-on of NGUI (Unity UI plug-in): floating texts shown as child labels that rise, fade and are removed after their stay time and the fade curves.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	protected class Entry
	{
		public float time;

		public float stay;

		public float offset;

		public float val;

		public UILabel label;

		public float movementStart
		{
			get { return time + stay; }
		}
	}

	public UIFont bitmapFont;

	public int fontSize = 20;

	public UILabel.Effect effect = UILabel.Effect.None;

	public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(3f, 40f));

	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe(1f, 1f), new Keyframe(3f, 0f));

	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 1f));

	// What is on screen now belongs to this object only, so a copy starts empty.
	readonly List<Entry> mList = new List<Entry>();

	readonly List<Entry> mUnused = new List<Entry>();

	int mCounter;

	float mAlphaTint = 1f;

	static int Comparison(Entry a, Entry b)
	{
		return a.movementStart.CompareTo(b.movementStart);
	}

	Entry Create()
	{
		Entry ne;
		if (mUnused.Count > 0)
		{
			ne = mUnused[mUnused.Count - 1];
			mUnused.RemoveAt(mUnused.Count - 1);
			ne.time = Time.unscaledTime;
			ne.offset = 0f;
			ne.val = 0f;
			ne.label.depth = NGUITools.CalculateNextDepth(gameObject);
			NGUITools.SetActive(ne.label.gameObject, true);
			mList.Add(ne);
			return ne;
		}
		ne = new Entry();
		ne.time = Time.unscaledTime;
		ne.label = NGUITools.AddWidget<UILabel>(gameObject);
		ne.label.name = mCounter.ToString();
		ne.label.effectStyle = effect;
		ne.label.bitmapFont = bitmapFont;
		ne.label.fontSize = fontSize;
		ne.label.overflowMethod = UILabel.Overflow.ResizeFreely;
		ne.label.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		mList.Add(ne);
		mCounter++;
		return ne;
	}

	void Delete(Entry ent)
	{
		mList.Remove(ent);
		mUnused.Add(ent);
		NGUITools.SetActive(ent.label.gameObject, false);
	}

	/// <summary>Shows the text (or number: numbers add up with a recent one of the same sign) for
	/// the stay time before it rises and fades; with skipIfExists the same text is not shown twice.</summary>
	public void Add(object obj, Color c, float stayDuration, bool skipIfExists)
	{
		if (!enabled)
		{
			return;
		}
		float time = Time.unscaledTime;
		bool isNumeric = false;
		float val = 0f;
		if (obj is float f)
		{
			isNumeric = true;
			val = f;
		}
		else if (obj is int i)
		{
			isNumeric = true;
			val = i;
		}
		if (isNumeric)
		{
			if (val == 0f)
			{
				return;
			}
			for (int j = mList.Count; j > 0;)
			{
				Entry ent = mList[--j];
				if (ent.time + 1f < time)
				{
					continue;
				}
				if (ent.val != 0f)
				{
					if (ent.val < 0f && val < 0f)
					{
						ent.val += val;
						ent.label.text = Mathf.RoundToInt(ent.val).ToString();
						return;
					}
					if (ent.val > 0f && val > 0f)
					{
						ent.val += val;
						ent.label.text = "+" + Mathf.RoundToInt(ent.val);
						return;
					}
				}
			}
		}
		string text = isNumeric ? (val < 0f ? Mathf.RoundToInt(val).ToString() : "+" + Mathf.RoundToInt(val)) : (obj != null ? obj.ToString() : "");
		if (skipIfExists)
		{
			foreach (Entry existing in mList)
			{
				if (existing.label.text == text)
				{
					return;
				}
			}
		}
		Entry ne = Create();
		ne.stay = stayDuration;
		ne.label.color = c;
		ne.label.alpha = 0f;
		ne.val = val;
		ne.label.text = text;
		mList.Sort(Comparison);
	}

	/// <summary>Removes every text at once.</summary>
	public void Clear()
	{
		foreach (Entry ent in mList.ToArray())
		{
			Delete(ent);
		}
	}

	/// <summary>Multiplies the alpha of every text by the tint.</summary>
	public void AnimateAlphaTint(float alpha)
	{
		mAlphaTint = alpha;
	}

	void OnDisable()
	{
		foreach (Entry ent in mList.ToArray())
		{
			if (ent.label != null)
			{
				ent.label.enabled = false;
			}
		}
		mUnused.AddRange(mList);
		mList.Clear();
	}

	void Update()
	{
		float time = Time.unscaledTime;
		Keyframe[] offsets = offsetCurve.keys;
		Keyframe[] alphas = alphaCurve.keys;
		Keyframe[] scales = scaleCurve.keys;
		float offsetEnd = offsets[offsets.Length - 1].time;
		float alphaEnd = alphas[alphas.Length - 1].time;
		float scalesEnd = scales[scales.Length - 1].time;
		float totalEnd = Mathf.Max(scalesEnd, Mathf.Max(offsetEnd, alphaEnd));
		for (int i = mList.Count; i > 0;)
		{
			Entry ent = mList[--i];
			float currentTime = time - ent.movementStart;
			ent.offset = offsetCurve.Evaluate(currentTime);
			ent.label.alpha = alphaCurve.Evaluate(currentTime) * mAlphaTint;
			float s = scaleCurve.Evaluate(time - ent.time);
			if (s < 0.001f)
			{
				s = 0.001f;
			}
			ent.label.transform.localScale = new Vector3(s, s, s);
			if (currentTime > totalEnd)
			{
				Delete(ent);
			}
			else
			{
				ent.label.enabled = true;
			}
		}
		float offset = 0f;
		for (int i = mList.Count; i > 0;)
		{
			Entry ent = mList[--i];
			offset = Mathf.Max(offset, ent.offset);
			ent.label.transform.localPosition = new Vector3(0f, offset, 0f);
			offset += Mathf.Round(ent.label.transform.localScale.y * ent.label.fontSize);
		}
	}
}
