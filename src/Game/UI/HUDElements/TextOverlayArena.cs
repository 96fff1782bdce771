/*
 * Runs an arena text popup as a per-frame state machine: the intro reveals every child popup label
 * over a time set by text length, the hold scales the container along a curve, and the outro fades
 * and reverses the reveal. When the outro ends, OnFinished from the base class removes the overlay
 * and advances the shared queue.
 */
using UnityEngine;
using Game.Audio;

namespace Game.UI.HUDElements
{
	public class TextOverlayArena: TextOverlayBase {
        private Common.UI.Elements.UILabelWithPopupFX[] mLabels;
		private enum State {
		    Intro,
		    Stay,
		    Outro,
		    Dead,
		}
		private State mState;
		private float mTimer;
		private Transform mTextContainerXform;
		public AnimationCurve scaleCurve;
		public float stayDuration = 1;
		
		public override UILabel mainTextLabel {
		    get { return mLabels[0]; }
		}
		
		protected override void ApplyText() {
		    foreach (var label in mLabels)
		        label.text = text;
		}

		void Awake()
		{
		    mLabels = GetComponentsInChildren<Common.UI.Elements.UILabelWithPopupFX>();
		    // The container's scale and position are set every frame, and Update uses it without a
		    // null check, so the prefab needs a child with this name.
		    mTextContainerXform = transform.Find("TextPopup");
		}

	    public override void Start() {
		    base.Start();
            
		    mState = State.Intro;
		    transform.localPosition = new Vector3(0, 70, 0);
            
		    ApplyIntroParams();
	    }

	    void ApplyIntroParams()
	    {
	        string str = mLabels[0].text;
	        var letterCount = str.Length;
	        // The reveal takes 25 ms per character, so a 40-letter text takes 1 second.
	        var duration = letterCount * 0.025f;
	        mTimer = Mathf.Clamp01(mTimer + Time.deltaTime / duration);
	        foreach (var label in mLabels)
	            label.Progress = mTimer;
	        // Clamp01 makes exactly 1 reachable, so this equality check is what ends the intro.
	        if (mTimer == 1)
	        {
	            mState = State.Stay;
	            mTimer = 0;
	        }
	    }

		void Update()
		{
		    float xMotion = 0;
            float outroDuration = 0.25f;
		    
		    foreach (var label in mLabels)
                label.alpha = 1;

		    switch (mState)
		    {
		        case State.Intro:
		           ApplyIntroParams();
		            break;
		        case State.Stay:
                    mTimer += Time.deltaTime;
                    float xScaleCurve = scaleCurve.Evaluate(mTimer / stayDuration);
                    float yScaleCurve = scaleCurve.Evaluate(mTimer / stayDuration);
                    Vector3 scale = new Vector3(xScaleCurve, yScaleCurve, 1);
                    mTextContainerXform.localScale = scale;
		            if (mTimer >= stayDuration)
		            {
		                mState = State.Outro;
		                mTimer = 0;
		            }
		            break;
		        case State.Outro:
		            mTimer = Mathf.Clamp01(mTimer + Time.deltaTime / outroDuration);
		            foreach (var label in mLabels)
		            {
		                // The square root keeps the text visible for longer: at t = 0.75, alpha is
		                // 0.5.
		                label.alpha = Mathf.Pow(1 - mTimer, 0.5f);
		                label.Progress = 1 - mTimer;
		            }
		            if (mTimer == 1)
		            {
		                mState = State.Dead;
		                mTimer = 0;
		                OnFinished();
		            }
		            break;
		    }
		    // xMotion is 0 here, so this holds the container at its local origin.
		    if (mState != State.Dead)
		    {
		        Transform t = mTextContainerXform.transform;
		        t.localPosition = new Vector3(xMotion * 100, 0, 0);
		    }
		}
	}
}
