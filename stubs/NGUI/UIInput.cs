// Working replacement for NGUI's UIInput (Unity UI plug-in): a text field whose value is validated, shown on its label and runs onChange; Submit runs onSubmit. There is no keyboard.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;

	public static UIInput selection;

	public UILabel label;

	public int characterLimit;

	public bool selectAllTextOnFocus = true;

	public OnValidate onValidate;

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	protected string mValue = "";

	protected string mDefaultText = "";

	protected bool mDoInit = true;

	/// <summary>Setting it validates the text, shows it on the label and runs onChange when it changed.</summary>
	public string value
	{
		get
		{
			if (mDoInit)
			{
				Init();
			}
			return mValue;
		}
		set
		{
			if (mDoInit)
			{
				Init();
			}
			value = Validate(value);
			if (mValue != value)
			{
				mValue = value;
				UpdateLabel();
				ExecuteOnChange();
			}
		}
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (!value)
			{
				if (isSelected)
				{
					UICamera.selectedObject = null;
				}
			}
			else
			{
				UICamera.selectedObject = gameObject;
			}
		}
	}

	/// <summary>The label's text at the start is what it shows while the value is empty and the input is not selected.</summary>
	protected void Init()
	{
		if (mDoInit && label != null)
		{
			mDoInit = false;
			mDefaultText = label.text;
		}
	}

	protected virtual void Start()
	{
		Init();
		if (!string.IsNullOrEmpty(mValue))
		{
			UpdateLabel();
		}
	}

	protected virtual void OnSelect(bool isSelected)
	{
		if (isSelected)
		{
			selection = this;
		}
		else if (selection == this)
		{
			selection = null;
		}
		UpdateLabel();
	}

	protected virtual void OnDisable()
	{
		if (selection == this)
		{
			selection = null;
		}
	}

	/// <summary>Each character passes onValidate (a 0 result drops it); the result is cut to characterLimit.</summary>
	public string Validate(string val)
	{
		if (string.IsNullOrEmpty(val))
		{
			return "";
		}
		StringBuilder sb = new StringBuilder(val.Length);
		for (int i = 0; i < val.Length; i++)
		{
			char c = val[i];
			if (onValidate != null)
			{
				c = onValidate(sb.ToString(), sb.Length, c);
			}
			if (c != 0)
			{
				sb.Append(c);
			}
		}
		if (characterLimit > 0 && sb.Length > characterLimit)
		{
			return sb.ToString(0, characterLimit);
		}
		return sb.ToString();
	}

	public void Submit()
	{
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onSubmit);
			}
			finally
			{
				current = null;
			}
		}
	}

	public void UpdateLabel()
	{
		if (label == null)
		{
			return;
		}
		if (mDoInit)
		{
			Init();
		}
		label.text = string.IsNullOrEmpty(mValue) && !isSelected ? mDefaultText : mValue;
	}

	protected void ExecuteOnChange()
	{
		if (current == null)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = null;
			}
		}
	}
}
