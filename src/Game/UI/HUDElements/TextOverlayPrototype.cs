/*
 * Drives a timed on-screen text banner through a four-stage state machine (Intro, Stay, Outro,
 * Dead) that advances once per frame in Update. The stages slide the child "Widget" along x and
 * reveal or hide the popup labels through their Progress value. They also fade the
 * "Messages_frame" brackets and sweep the "Glow" sprite during the hold. Awake caches the child
 * objects, Start resets the stage and timers, and ApplyText copies the base-class text into every
 * label. When the outro completes, OnFinished is called and the widget stops being moved.
 */
using UnityEngine;

using Common.UI.Elements;

namespace Game.UI.HUDElements
{
	public class TextOverlayPrototype : TextOverlayBase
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

		public AnimationCurve glowPosCurve;

		public AnimationCurve glowPosAlpha;

		/// <summary>
		/// Hold time in seconds for the Stay stage; it also sets how long the glow sweep takes to
		/// run from 0 to 1.
		/// </summary>
		public float stayDuration = 1f;

		#endregion

		#region private variables

		UILabelWithPopupFX[] popupText;

		State state;
		float currentTime = 0f;

		Transform animationTransform;
		Transform glowTransform;

		UISprite glowSprite;
		UISprite brackets;

		/// <summary>
		/// Bracket alpha read from the scene on the first Start; every later fade and pulse is
		/// scaled against it.
		/// </summary>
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

			// Start sets the brackets to 0 just below, so reading them only while this is still 0
			// keeps a repeated Start from recording 0 as the target alpha.
			if (brOriginalAlpha == 0f)
				brOriginalAlpha = brackets.alpha;

			brackets.alpha = 0;

			glowTime = 0f;
			bracketsTime = 0f;
		}

		void Update ()
		{
			float x = 0;

			string s = popupText[0].text;

			int charCount = s.Length;

			// Intro length grows with the first label's text length: 10 characters give 1 second.
			float introDuration = charCount * 0.1f;
			float outroDuration = 0.25f;

			//____ START: don't allow linear titles
			glowSprite.alpha = 0f;
			// Each frame starts with the glow hidden and the labels opaque; only the Stay and
			// Outro cases below change these again.
			foreach(UILabelWithPopupFX label in popupText)
			{
				label.alpha = 1f;
			}
			//____ END

			switch (state)
			{
				case State.Intro:
					// Normalised 0–1 progress; Clamp01 lands exactly on 1, so the equality test
					// below is reached.
					currentTime = Mathf.Clamp01(currentTime + Time.deltaTime / introDuration);

					foreach (UILabelWithPopupFX labelPopup in popupText)
					{
						labelPopup.Progress = currentTime;
					}

					x = 1f - introPosX.Evaluate(currentTime);

					brackets.alpha = currentTime * brOriginalAlpha;

					if (currentTime == 1f)
					{
						state = State.Stay;
						currentTime = 0;
					}
					break;

				case State.Stay:
					// Counted in plain seconds here, unlike the normalised timers of Intro and
					// Outro.
					currentTime += Time.deltaTime;

					// glowTime is reset only in Start, not when Stay begins.
					glowTime = Mathf.Clamp01(glowTime + Time.deltaTime / stayDuration);

					glowSprite.alpha = glowPosAlpha.Evaluate(glowTime);
					// The glow slides up to 300 local units along x as its curve runs from 0 to 1.
					glowTransform.localPosition = new Vector3(300f * glowPosCurve.Evaluate(glowTime), 0f, 0f);

					brackets.alpha = brOriginalAlpha;

					if (currentTime >= stayDuration)
					{
						state = State.Outro;
						currentTime = 0;
					}
					break;

				case State.Outro:
					currentTime = Mathf.Clamp01(currentTime + Time.deltaTime / outroDuration);

					x = -outroPosX.Evaluate(currentTime);

					foreach (UILabelWithPopupFX labelPopup in popupText)
					{
						// A square-root fade keeps text visible longer: at t = 0.75 the alpha is
						// still 0.5.
						labelPopup.alpha = Mathf.Pow(1 - currentTime, 0.5f);
						labelPopup.Progress = 1 - currentTime;
					}

					brackets.alpha = (1-currentTime) * brOriginalAlpha;

					if (currentTime == 1f)
					{
						state = State.Dead;
						currentTime = 0;

						OnFinished();
					}
					break;
			}

			if (state != State.Dead)
			{
				// A curve value of 1 becomes a 100-unit offset; once Dead, the widget keeps its
				// last position.
				animationTransform.transform.localPosition = new Vector3(x * 100f, 0f, 0f);
			}

			// brackets pulse

			bracketsTime += Time.deltaTime * 35f;

			// Scales the alpha by 0.8 to 1 with a sine advancing 35 radians per second, about one
			// pulse every 0.18 s.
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
