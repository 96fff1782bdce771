// Working replacement for NGUI's UILabel (Unity UI plug-in): keeps text, font, font size, colour, overflow and effect settings; the printed size is estimated (half the font size per character), and so is the link at a point; no drawing.
using System;
using System.Text;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow
	}

	public enum Overflow
	{
		ShrinkContent,
		ClampContent,
		ResizeFreely,
		ResizeHeight
	}

	[SerializeField]
	string mText = "";

	[SerializeField]
	UIFont mFont;

	[SerializeField]
	int mFontSize = 16;

	[SerializeField]
	Overflow mOverflow = Overflow.ShrinkContent;

	[SerializeField]
	Effect mEffectStyle = Effect.None;

	[SerializeField]
	Vector2 mEffectDistance = Vector2.one;

	[SerializeField]
	int mMaxLineCount;

	bool mShouldBeProcessed = true;

	public string text
	{
		get { return mText; }
		set
		{
			if (value == null)
			{
				value = "";
			}
			if (mText == value)
			{
				return;
			}
			mText = value;
			Changed();
			if (autoResizeBoxCollider)
			{
				ResizeCollider();
			}
		}
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set
		{
			if (mFont != value)
			{
				mFont = value;
				Changed();
			}
		}
	}

	public int fontSize
	{
		get { return mFontSize; }
		set
		{
			value = Mathf.Clamp(value, 0, 256);
			if (mFontSize != value)
			{
				mFontSize = value;
				Changed();
			}
		}
	}

	public Overflow overflowMethod
	{
		get { return mOverflow; }
		set
		{
			if (mOverflow != value)
			{
				mOverflow = value;
				Changed();
			}
		}
	}

	public Effect effectStyle
	{
		get { return mEffectStyle; }
		set
		{
			if (mEffectStyle != value)
			{
				mEffectStyle = value;
				MarkAsChanged();
			}
		}
	}

	public Vector2 effectDistance
	{
		get { return mEffectDistance; }
		set
		{
			if (mEffectDistance != value)
			{
				mEffectDistance = value;
				MarkAsChanged();
			}
		}
	}

	public int maxLineCount
	{
		get { return mMaxLineCount; }
		set
		{
			if (mMaxLineCount != value)
			{
				mMaxLineCount = Mathf.Max(value, 0);
				Changed();
			}
		}
	}

	public override Vector2 localSize
	{
		get
		{
			if (mShouldBeProcessed)
			{
				ProcessText();
			}
			return base.localSize;
		}
	}

	void Changed()
	{
		mShouldBeProcessed = true;
		MarkAsChanged();
		ProcessText();
	}

	/// <summary>Estimates the printed size (half the font size per character, one font size per
	/// line) and, for the resizing overflow methods, sets the widget's size from it.</summary>
	public void ProcessText()
	{
		mShouldBeProcessed = false;
		int perLine = CharsPerLine(out float charWidth);
		string[] lines = StripSymbols(mText).Split('\n');
		int lineCount = 0;
		int longest = 0;
		foreach (string line in lines)
		{
			int length = line.Length;
			int wrapped = length == 0 ? 1 : 1 + (length - 1) / perLine;
			lineCount += wrapped;
			longest = Math.Max(longest, Math.Min(length, perLine));
		}
		if (mMaxLineCount > 0 && lineCount > mMaxLineCount)
		{
			lineCount = mMaxLineCount;
		}
		Vector2 printed = new Vector2(longest * charWidth, mText.Length == 0 ? 0f : lineCount * mFontSize);
		if (mOverflow == Overflow.ResizeFreely)
		{
			SetDimensions(Mathf.Max(minWidth, Mathf.CeilToInt(printed.x)), Mathf.Max(minHeight, Mathf.CeilToInt(printed.y)));
		}
		else if (mOverflow == Overflow.ResizeHeight)
		{
			SetDimensions(mWidth, Mathf.Max(minHeight, Mathf.CeilToInt(printed.y)));
		}
	}

	/// <summary>The characters a printed line holds by the estimate of ProcessText, and the width
	/// of one (half the font size).</summary>
	int CharsPerLine(out float charWidth)
	{
		charWidth = mFontSize * 0.5f;
		return mOverflow == Overflow.ResizeFreely || charWidth <= 0f ? int.MaxValue : Math.Max(1, Mathf.FloorToInt(mWidth / charWidth));
	}

	/// <summary>The link ([url=...]) printed at the point by the estimate of ProcessText (half the
	/// font size per character, one font size per line, from the top left corner), or null.</summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		int perLine = CharsPerLine(out float charWidth);
		Vector3 point = transform.InverseTransformPoint(worldPos) - localCorners[1];
		int column = Mathf.FloorToInt(point.x / charWidth);
		int line = Mathf.FloorToInt(-point.y / mFontSize);
		string url = null;
		int row = 0;
		int col = 0;
		for (int i = 0; i < mText.Length; i++)
		{
			int end = mText[i] == '[' ? mText.IndexOf(']', i) : -1;
			if (end > i && IsSymbol(mText.Substring(i + 1, end - i - 1)))
			{
				string code = mText.Substring(i + 1, end - i - 1);
				url = code.StartsWith("url=") ? code.Substring(4) : code == "/url" ? null : url;
				i = end;
			}
			else if (mText[i] == '\n')
			{
				row++;
				col = 0;
			}
			else
			{
				if (col == perLine)
				{
					row++;
					col = 0;
				}
				if (row == line && col == column)
				{
					return url;
				}
				col++;
			}
		}
		return null;
	}

	/// <summary>The text without NGUI's colour and style codes ([ff0000], [-], [b]...).</summary>
	static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text) || text.IndexOf('[') < 0)
		{
			return text ?? "";
		}
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			if (text[i] == '[')
			{
				int end = text.IndexOf(']', i);
				if (end > i && IsSymbol(text.Substring(i + 1, end - i - 1)))
				{
					i = end;
					continue;
				}
			}
			sb.Append(text[i]);
		}
		return sb.ToString();
	}

	static bool IsSymbol(string code)
	{
		switch (code)
		{
			case "-":
			case "b":
			case "/b":
			case "i":
			case "/i":
			case "u":
			case "/u":
			case "s":
			case "/s":
			case "sub":
			case "/sub":
			case "sup":
			case "/sup":
			case "c":
			case "/c":
			case "/url":
				return true;
		}
		if (code.StartsWith("url="))
		{
			return true;
		}
		if (code.Length != 6 && code.Length != 8)
		{
			return false;
		}
		foreach (char ch in code)
		{
			if (!Uri.IsHexDigit(ch))
			{
				return false;
			}
		}
		return true;
	}
}
