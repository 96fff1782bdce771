/*
 * Places the camera each frame behind the player, or an alternate target, and drives a death
 * colour-grading fade and a timed camera shake. LateUpdate runs first any pending blend step, then
 * positions and aims the camera; a fixed transform overrides everything else. Zoom, orbit angle
 * and offset are shared state that the public helpers change and LateUpdate reads. Awake must find
 * an AmplifyColorEffect on the same GameObject, because the blend methods dereference it.
 */
using System.Collections;
using UnityEngine;

namespace Game.Core {

	public class CameraControl : MonoBehaviour {

		public Vector3 vOffset;
		public Vector3 vViewOffset;
		public float fZoomFactor = 1f;
		static float fHackZoom = 0f;

		bool shakeWatch;
		float maxShake = 0.3f;

		public bool bRotate;
		float curAngle;
		public float fRotationSpeed = 5f;
		public Vector3 vRotationOffset;
		private Vector3 velocity = Vector3.zero;

		public float smoothTime = 0.3F;
		
		public Transform alternateTarget;
		public Transform alternateFixedTransform;

		/// <summary>The rig's layer that in-game cutscenes steer.</summary>
		public CameraBehaviour.CutSceneCameraBehaviour cutSceneLayer;

		// Color grading effect
		private AmplifyColorEffect colorGradingEffect = null;
		/// <summary>
		/// Current grading weight in [0, 1]; UpdateBlend moves it toward destBlend.
		/// </summary>
		private float blend = 0.0f;
		private float destBlend = 0.0f;

		public AmplifyColorEffect ColorGradingEffect {
			get { return colorGradingEffect; }
		}

		/// <summary>
		/// With animated false the blend snaps to 1, so the UpdateBlend call returns at once;
		/// otherwise LateUpdate carries the fade.
		/// </summary>
		public void EnableDeathColorGrading(bool animated) {
			destBlend = 1f;
			if (!animated) {
				blend = destBlend;
				colorGradingEffect.BlendAmount = blend;
			}
			UpdateBlend();
		}

		public void DisableDeathColorGrading(bool animated) {
			destBlend = 0f;
			if (!animated) {
				blend = destBlend;
				colorGradingEffect.BlendAmount = blend;
			}
			UpdateBlend();
		}

		/// <summary>
		/// Steps one frame by unscaledDeltaTime, so a full 0→1 fade lasts about one real second
		/// even when time is paused; at 60 fps each step is about 0.0167.
		/// </summary>
		private void UpdateBlend() {
			if (blend == destBlend) {
				return;
			}

			blend = blend + Mathf.Sign(destBlend - blend) * Time.unscaledDeltaTime;
			blend = Mathf.Clamp01(blend);
			if (colorGradingEffect.BlendAmount != blend) {
				colorGradingEffect.BlendAmount = blend;
			}
		}

		void Awake() {
			colorGradingEffect = gameObject.GetComponent<AmplifyColorEffect>();
			colorGradingEffect.BlendAmount = 0.0f;
		}

		void Start() {
			// Example: 16:9 gives ratio 1.778 and delta 0.444, so a zoom of 1 becomes 0.889. At
			// 4:3, or anything narrower, delta is below 0.01 and is zeroed.
			float ratio = Screen.width / (float)Screen.height;
			float ratioDelta = ratio - 1.3333334f;
			if (ratioDelta < 0.01)
				ratioDelta = 0;

			fZoomFactor -= ratioDelta * 0.25f;
			// Floor reached once delta is 1.2 or more from the default of 1.
			fZoomFactor = Mathf.Max(0.7f, fZoomFactor);
		}
		
		void OnDestroy () {
			GL.SetRevertBackfacing(false);
		}
		
		/// <summary>
		/// Drops the alternate target, and the fixed transform too when asked.
		/// </summary>
		public void ClearAll(bool clearFixedTransform) {
			alternateTarget = null;
			if (clearFixedTransform) {
				alternateFixedTransform = null;
			}
		}

		public void StartRotate() {
			bRotate = true;
		}
		
		public void StopRotate() {
			bRotate = false;
		}
		
		/// <summary>
		/// Adds to the current factor; the result always stays within 0.5 to 2.0.
		/// </summary>
		public void Zoom (float deltaZ) {
			fZoomFactor += deltaZ;
			fZoomFactor = Mathf.Clamp (fZoomFactor, 0.5f, 2.0f);
		}

		/// <summary>
		/// Sets the zoom factor itself, within the same bounds as Zoom.
		/// </summary>
		public void ZoomTo (float zoom) {
			fZoomFactor = Mathf.Clamp (zoom, 0.5f, 2.0f);
		}
		
		public void Rotate(float deltaR) {
			curAngle += deltaR;
		}

		public void LateUpdate() {
			UpdateBlend();
			
			// A fixed transform wins over everything, including shake.
			if (null != alternateFixedTransform) {
				transform.position = alternateFixedTransform.position;
				transform.rotation = alternateFixedTransform.rotation;
				return;
			}
			
			Transform target = null;
			GameObject player = this.GetPlayerObject();
			// An alternate target takes precedence over the player; with neither, the camera is
			// left where it is.
			if (null != alternateTarget) {
				target = alternateTarget;
			} else if (null != player) {
				target = player.transform;
			} else {
				return;
			}

			float zoomFactor = fZoomFactor;
			if (bRotate == false)
				transform.position = CalculateTargetPosition (target, zoomFactor);
			else {
				// Orbit mode ignores zoom and smoothing, and advances the angle by fRotationSpeed
				// degrees per second. curAngle is kept after StopRotate, so the follow offset
				// stays turned.
				transform.position = target.position + Quaternion.Euler (0, curAngle, 0) * vRotationOffset;
				curAngle = curAngle + Time.deltaTime * fRotationSpeed;
			}

			// Aiming uses the position just set, so it matches this frame's placement.
			transform.rotation = CalculateTargetRotation (target, transform);

			if (shakeWatch == true) {
				// Added after aiming, so the camera jitters without re-aiming; the shaken position
				// is where the next SmoothDamp starts.
				transform.position += Random.Range(0f, maxShake)*Random.insideUnitSphere;
			}
		}
		
		public Vector3 CalculateTargetPosition (Transform target, float zoomFactor)
		{
			// Moves toward target plus the offset turned by curAngle and scaled by zoom; velocity
			// persists between calls for SmoothDamp.
			return Vector3.SmoothDamp(transform.position, target.position + (Quaternion.Euler(0, curAngle, 0)*vOffset)*zoomFactor, ref velocity, smoothTime);
		}
		
		public Quaternion CalculateTargetRotation (Transform target, Transform lookFrom)
		{
			return Quaternion.LookRotation(target.position - lookFrom.position + vViewOffset);
		}
		
		public void Tilt(float f) {
			// Rotates the follow offset by f degrees about the camera's current right axis.
			vOffset = Quaternion.AngleAxis(f, transform.right) * vOffset;
		}

		public void ChangeDistance(float f) {
			// Scales the offset: f = 0.1 makes it 10% longer, and f = -1 collapses it to zero.
			vOffset = vOffset * (1 + f);
		}

		public void CameraShake(float duration, float magnitude) {
			maxShake = magnitude;
			shakeWatch = true;
			// A new shake cancels the pending stop, so the latest duration wins.
			if (shakeCoroutine != null)
				StopCoroutine(shakeCoroutine);
			shakeCoroutine = DisableCameraShake(duration);
			Coroutine coroutine = StartCoroutine(shakeCoroutine);
		}

		private IEnumerator shakeCoroutine = null;
		private IEnumerator DisableCameraShake(float waitTime) {
			yield return new WaitForSeconds(waitTime);
			shakeWatch = false;
			shakeCoroutine = null;
		}

		/// <summary>
		/// Waits delay seconds, then starts a normal shake; the wait itself is not tracked and
		/// cannot be cancelled.
		/// </summary>
		public void CameraShake(float duration, float magnitude, float delay) {
			Coroutine coroutine = StartCoroutine (DelayedShake (duration, magnitude, delay));
		}

		IEnumerator DelayedShake(float duration, float magnitude, float delay){
			yield return new WaitForSeconds (delay);
			CameraShake (duration, magnitude);
		}

	}

}
