using Common.EventManagement;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A meter in a frame: an icon, a fill for the shown value, a second fill ahead of it for the
	/// value it is moving to, a label and an optional plus button. A new value is animated in over
	/// animationTime; the plus button asks for the shop with a UIMeterEvent on the meter's
	/// dispatcher.
	/// </summary>
	public class FramedMeter : MonoBehaviourWithDispatcher
	{
		public enum Alignment
		{
			Left,
			Right
		}

		public Alignment alignment;

		public UISprite icon;
		public UILabel label;
		public UISprite fill;
		public UISprite fillPrevious;
		public UISprite plus;

		public Color mainColor = Color.white;
		public Color activeColor = Color.white;
		public Color prevValueColor = Color.white;

		public int maxValue = 1;

		/// <summary>The label shows the value out of the maximum.</summary>
		public bool showMaxValue;

		/// <summary>Seconds a change of the value takes to show.</summary>
		public float animationTime = 0.5f;

		protected bool showPlusButton;

		/// <summary>The value the meter moves to.</summary>
		protected int currentValue;

		/// <summary>The value the meter shows now.</summary>
		protected int currentValueInternal;

		private int animationStart;
		private float animationProgress = 1f;

		/// <summary>
		/// The value, set at once without animation.
		/// </summary>
		public int Value
		{
			get { return currentValue; }
			set
			{
				currentValue = currentValueInternal = value;
				animationProgress = 1f;
				DoLayout();
			}
		}

		protected virtual void Awake()
		{
		}

		/// <summary>
		/// Moves the meter to the value over animationTime.
		/// </summary>
		public virtual void AnimateValueTo(int value)
		{
			currentValue = value;
			animationStart = currentValueInternal;
			animationProgress = 0f;
			DoLayout();
		}

		/// <summary>
		/// The meter shows the value it moves to.
		/// </summary>
		public bool IsAnimationComplete()
		{
			return currentValueInternal == currentValue;
		}

		protected virtual void Update()
		{
			if (currentValueInternal == currentValue)
				return;
			animationProgress = Mathf.Clamp01(animationProgress + Time.unscaledDeltaTime / animationTime);
			currentValueInternal = Mathf.RoundToInt(Mathf.Lerp(animationStart, currentValue, animationProgress));
			DoLayout();
		}

		/// <summary>
		/// Shows the plus button, the fills with their colours and the label for the current values.
		/// </summary>
		public virtual void DoLayout()
		{
			if (plus != null)
				plus.gameObject.SetActive(showPlusButton);
			float max = Mathf.Max(1, maxValue);
			if (fill != null)
			{
				fill.fillAmount = Mathf.Clamp01(currentValueInternal / max);
				fill.color = currentValueInternal != currentValue ? activeColor : mainColor;
			}
			if (fillPrevious != null)
			{
				fillPrevious.fillAmount = Mathf.Clamp01(Mathf.Max(currentValue, currentValueInternal) / max);
				fillPrevious.color = prevValueColor;
			}
			if (label != null)
				FormatLabelText();
		}

		protected virtual void FormatLabelText()
		{
			label.text = showMaxValue && maxValue != int.MaxValue ? string.Format("{0}/{1}", currentValueInternal, maxValue) : currentValueInternal.ToString();
		}

		/// <summary>
		/// Asks for the shop of the meter's quantity.
		/// </summary>
		public void OnPlusClicked()
		{
			Dispatcher.Dispatch(new UIMeterEvent(UIMeterEventType.ShopRequested, gameObject));
		}
	}
}
