/*
 * Drives two fading glow effects on a UI element: a glow sprite whose intensity decays over 0.3
 * seconds, and a pulse that widens a frame and FX sprite over 0.4 seconds. IncreaseGlowTo starts
 * both. Update decays them with unscaled time, independent of Time.timeScale. Warning mode tints
 * the frame and FX red until the pulse reaches zero. Glows can also fire on enable and on a random
 * timer that reschedules itself.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Common.UI.Elements
{
	public class GlowFX : MonoBehaviour, IGlowableUIElement
	{
		public	UISprite		glowSprite;
				float 	_curIntensity;
		public	UIClippedSprite	glowFrame;
		public	UIClippedSprite	glowFX;
		public	UIWidget		glowFXSize;

		public int minFrameWidth = 40;
		public int maxFrameWidth = 120;
		public int minGlowFXWidth = 80;
		public int maxGlowFXWidth = 180;

		public bool playRandom;
		public bool playOnEnable;
		public float onEnableDelay;
		public float minRandomTime = 1f;
		public float maxRandomTime = 5f;
		
		public float currentGlowModifier = 2f;
		public float alphaModifier = 1f;

		float _currentPulseIntensity;
		bool _warningMode;

		IEnumerator _randomGlow;
		
		void Start()
		{
			glowFX.SnapToPixel();
		}
	
		public void ToggleRandomGlow( bool activate )
		{
			// Stopping the previous coroutine first keeps at most one random-glow chain running.
			if( _randomGlow != null )
				StopCoroutine( _randomGlow );

			if( activate )
			{
				_randomGlow = RandomGlow();
				StartCoroutine( _randomGlow );
			}
		}

		public void Glow()
		{
			IncreaseGlowTo( 1f );
		}

		void OnEnable()
		{
			if( playOnEnable )
			{
				if( onEnableDelay == 0 )
					Glow();
				else
					Invoker.Invoke( Glow, onEnableDelay );
			}
			if( playRandom )
				ToggleRandomGlow( true );
		}

		void OnDisable()
		{
			if( playRandom )
				ToggleRandomGlow( false );
		}

		IEnumerator RandomGlow()
		{
			yield return new WaitForSeconds( UnityEngine.Random.Range( minRandomTime, maxRandomTime ) );
			Glow();
			// The chain restarts itself and stores the new enumerator, so ToggleRandomGlow(false)
			// stops the live link.
			_randomGlow = RandomGlow();
			StartCoroutine( _randomGlow );
		}

		void Update () 
		{
			if( _curIntensity != 0 )
			{		
				_curIntensity -= Time.unscaledDeltaTime / 0.3f;
				if( _curIntensity < 0f )
				{
					glowSprite.enabled = false;
					_curIntensity = 0;
				}
				// Alpha is intensity times currentGlowModifier. With the default of 2, a full glow
				// keeps alpha at 1 or more for the first 0.15 seconds.
				glowSprite.alpha = _curIntensity * currentGlowModifier;
			}

			_currentPulseIntensity = Mathf.Clamp01( _currentPulseIntensity - Time.unscaledDeltaTime / 0.4f );
			if( _currentPulseIntensity == 0 )
			{	
				_warningMode = false;
				UpdateGlowColor();
			}
			// The square root makes t rise fast early, so a pulse of 0.75 gives t 0.5. Both
			// sprites are hidden at the two ends, t 0 and t 1.
			float t = Mathf.Pow( 1f - _currentPulseIntensity, 0.5f );
			if( t == 0 || t == 1 )
			{
				glowFrame.enabled = false;
				glowFX.enabled = false;
			}
			else
			{
				glowFrame.enabled = true;
				UIUtil.LerpClamped( t, glowFrame.localSize.x, minFrameWidth, maxFrameWidth, glowFrame );
				glowFX.enabled = true;
				UIUtil.LerpClamped( t, glowFXSize.localSize.x, minGlowFXWidth, maxGlowFXWidth, glowFX );

				if( alphaModifier != 1 )
				{
					glowFrame.alpha *= alphaModifier;
					glowFX.alpha *= alphaModifier;
				}
			}
		}
		
		protected void UpdateGlowColor()
		{
			var color = Color.red;
			if( glowSprite != null )
				glowSprite.color = Color.white;

			if( glowFX != null )
				glowFX.color = _warningMode ? color : Color.white;

			if( glowFrame != null )
				glowFrame.color = _warningMode ? color : Color.white;
		}
		
		public void IncreaseGlowTo( float intensity, bool warningMode = false )
		{
			// Unity's overloaded == treats a destroyed component as null, so calls made after
			// destruction return here.
			if( this == null || gameObject == null )
				return;

			intensity = Mathf.Clamp01( intensity );
			
			// Intensity only moves up, so a weaker call never cuts a brighter glow short; the
			// pulse and warning tint start only at full intensity.
			if( _curIntensity < intensity )
			{
				_curIntensity = intensity;
				glowSprite.enabled = true;
				glowSprite.alpha = _curIntensity * currentGlowModifier;
			}

			if( intensity == 1 )
			{
				_warningMode = warningMode;
				_currentPulseIntensity = 1f;
			}

			UpdateGlowColor();
		}
	}
}
