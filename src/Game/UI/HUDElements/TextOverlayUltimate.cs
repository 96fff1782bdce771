/*
 * Runs the same Intro, Stay, Outro, Dead banner sequence, with a faster per-character intro and a
 * glow that scales rather than slides. The intro step is factored into ApplyIntroParams. Start
 * places the overlay 70 units up, hides the brackets and glow, and runs one intro step at once.
 * Update then repeats that step each frame while in Intro and uses its returned value as the
 * "Widget" x offset. Stay scales the "Glow" sprite over stayDuration, Outro slides and fades the
 * labels and brackets, and the end of Outro calls OnFinished.
 */
using UnityEngine;

using Common.UI.Elements;

namespace Game.UI.HUDElements
{
	public class TextOverlayUltimate : TextOverlayBase
	{
		enum State
		{
			Intro,
			Stay,
			Outro,
			Dead
		}

		#region public variables

		public AnimationCurve introPosX;

		public AnimationCurve outroPosX;

		public AnimationCurve glowScaleX;
		public AnimationCurve glowScaleY;
		public AnimationCurve glowPosAlpha;

		public float stayDuration = 1f;

		#endregion

		#region private variables

		UILabelWithPopupFX[] popupText;

		State state;
		/// <summary>
		/// Shared timer: normalised 0–1 in Intro and Outro, seconds in Stay, and set back to 0 at
		/// each stage change.
		/// </summary>
		float timeCounter = 0f;

		Transform animationTransform;
		Transform glowTransform;

		UISprite glowSprite;
		UISprite brackets;

		float brOriginalAlpha;

		float glowTime;
		float bracketsTime;

		#endregion

		#region external properties

		public override UILabel mainTextLabel
		{
			get
			{
				return popupText[0];
			}
		}

		#endregion

		#region monobehaviour functions

		void Awake()
		{
			popupText = GetComponentsInChildren<UILabelWithPopupFX>();

			animationTransform = transform.Find("Widget");

			glowTransform = transform.Find("Glow");
			glowSprite = glowTransform.GetComponent<UISprite>();

			brackets = transform.Find("Messages_frame").GetComponent<UISprite>();
		}

		public override void Start()
		{
			base.Start();

			state = State.Intro;

			// Start zeroes the brackets below, so reading only while this is 0 stops a repeated
			// Start from recording 0 as the target alpha.
			if (brOriginalAlpha == 0f)
				brOriginalAlpha = brackets.alpha;

			brackets.alpha = 0;

			glowTime = 0f;
			bracketsTime = 0f;

			// Moves the overlay itself; the per-stage slide acts on the child "Widget" instead.
			transform.localPosition = new Vector3(0, 70, 0);
			glowSprite.alpha = 0f;

			float f = ApplyIntroParams();
		}

		/// <summary>
		/// Advances the intro by one frame's deltaTime and returns the widget x factor. Once
		/// progress reaches 1, it switches to Stay and resets the timer itself, so callers need not
		/// check for completion.
		/// </summary>
		float ApplyIntroParams()
		{
			//____ START: compute progress
			string s = popupText[0].text;

			int charCount = s.Length;

			// Four times quicker per character than the prototype overlay: 10 characters give 0.25
			// seconds.
			float introDuration = charCount * 0.025f;
			//____ END

			timeCounter = Mathf.Clamp01(timeCounter + Time.deltaTime / introDuration);

			foreach (UILabelWithPopupFX labelPopup in popupText)
			{
				labelPopup.Progress = timeCounter;
			}

			float x = 1f - introPosX.Evaluate(timeCounter);

			brackets.alpha = timeCounter * brOriginalAlpha;

			// Clamp01 pins progress at exactly 1, so this equality is reached.
			if (timeCounter == 1f)
			{
				state = State.Stay;
				timeCounter = 0;
			}

			return x;
		}

		void Update ()
		{
			float x = 0;

			float outroDuration = 0.25f;

			//____ START: kill lineal animation params
			glowSprite.alpha = 0f;
			// Every frame resets the glow to hidden and the labels to opaque before the stage
			// logic; only Stay and Outro set them again.
			foreach(UILabelWithPopupFX label in popupText)
			{
				label.alpha = 1f;
			}
			//____ END

			switch (state)
			{
				case State.Intro:
					float a = ApplyIntroParams();
					x = a;
					break;

				case State.Stay:
					timeCounter += Time.deltaTime;

					// glowTime is reset only in Start, so it starts from 0 on the first Stay.
					glowTime = Mathf.Clamp01(glowTime + Time.deltaTime / stayDuration);

					glowSprite.alpha = glowPosAlpha.Evaluate(glowTime);
					// The x curve is stretched tenfold while the y curve is used as is; z stays 1.
					glowTransform.localScale = new Vector3(glowScaleX.Evaluate(glowTime) * 10f, glowScaleY.Evaluate(glowTime), 1);

					brackets.alpha = brOriginalAlpha;

					if (timeCounter >= stayDuration)
					{
						state = State.Outro;
						timeCounter = 0;
					}
					break;

				case State.Outro:
					timeCounter = Mathf.Clamp01(timeCounter + Time.deltaTime / outroDuration);

					x = -outroPosX.Evaluate(timeCounter);

					foreach (UILabelWithPopupFX labelPopup in popupText)
					{
						// Square-root fade: at t = 0.75 the labels are still at alpha 0.5.
						labelPopup.alpha = Mathf.Pow(1 - timeCounter, 0.5f);
						labelPopup.Progress = 1 - timeCounter;
					}

					brackets.alpha = (1-timeCounter) * brOriginalAlpha;

					if (timeCounter == 1f)
					{
						state = State.Dead;
						timeCounter = 0;

						OnFinished();
					}
					break;
			}

			if (state != State.Dead)
			{
				// x of 1 means 100 units; in Dead the widget keeps its last position.
				animationTransform.transform.localPosition = new Vector3(x * 100f, 0f, 0f);
			}

			// brackets pulse

			bracketsTime += Time.deltaTime * 35f;

			// Pulses the alpha between 80% and 100% of its value with a sine running at 35 radians
			// per second, about 0.18 s per cycle.
			brackets.alpha *= Mathf.Lerp(0.8f, 1f, Mathf.Sin(bracketsTime) * 0.5f + 0.5f);
		}

		#endregion

		protected override void ApplyText()
		{
			foreach (UILabelWithPopupFX labelPopup in popupText)
			{
				labelPopup.text = text;
			}
		}
	}
}
