/*
 * Drives the village camera: dragging on empty screen space rotates it, and ZoomTo flies it along
 * an animation curve to a named child of cameraPositions, preferring that child's
 * CameraPositionUpgrade child when present. Update advances the flight each frame. On arrival it
 * disables dialogs, re-enables the village triggers, and calls FinishedReverseAnimation when the
 * target is the main state, otherwise FinishedAnimation. Those methods toggle the zoom colliders,
 * reactivate heroes or info labels, and store the rotation that a drag end snaps back to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Config;
using Common.ObjectManager;
using Common.UI;
using Common.EventManagement;
using Common.Banner;
using UIManagement;
using Game.UI;
using Game.Core;
using Tutorial;
using Village;

public class VillageCamera : MonoBehaviour
{
	/// <summary>
	/// Seconds of flight per unit of distance when zooming in; ZoomTo multiplies it by the distance
	/// and raises the result to at least minInTime.
	/// </summary>
	public float zoomInTimeModifier = 1f;
	public float zoomOutTimeModifier = 0.5f;
	public float minInTime = 0.4f;
	public float minOutTime = 0.4f;

	public delegate void VillageCameraEvent(GameObject go);

	static VillageCamera I = null;
	public static string AnimationStateMain;

	public static VillageCamera GetInstance () { return I; }

	public static string GetLastAnimationState()
	{
		return lastAnimationState;
	}

	/// <summary>
	/// Name passed to the latest ZoomTo call; starts as the localized main-state name set in Awake.
	/// </summary>
	static string lastAnimationState;

	bool drag = false;
	Vector2 lastPosition = new Vector2();
	/// <summary>
	/// Presses are recorded by touch id and removed on release; a drag starts only while one entry
	/// is held.
	/// </summary>
	Dictionary<int, Vector2> touchStart = new Dictionary<int, Vector2>(); // Touch position at start

	public HeroSelection heroSelection;
	public List<Collider> boxColliderToDisableOnZoom;
	public GameObject cameraPositions;
	public AnimationCurve animationCurve;

	bool cameraFlight = false;
	GameObject target;
	GameObject sliderTarget;
	float time = 0;
	Vector3 startPos;
	Quaternion startRot;
	Vector3 lastRotation;
	bool cameraSlider = false;
	Light light;
	public TutorialVillageControl tutorialControl;		
	public GameObject villageTriggers;
	/// <summary>
	/// Used in two ways: as a per-second blend rate for the slider, and as the flight duration in
	/// seconds.
	/// </summary>
	float zoomSpeed = 1f;
	
	public event Action EventZoomComplete;
	public event VillageCameraEvent EventZoomStart;

	void Awake()
	{
		I = this;
		lastAnimationState = Common.Util.LocaUtil.Get(Global.LOCALIZE_ANIMATIONSTATEMAIN);
		light = GetComponentInChildren<Light>();
	}

	void Start()
	{
		lastRotation = transform.rotation.eulerAngles;

		UICamera.onPress += OnPress;
		UICamera.onDrag += OnDrag;
		UICamera.onDragEnd += OnDragEnd;

		GetComponent<AmplifyColorEffect>().enabled = QualityManager.qualityLevel >= QualityManager.QualityLevel.MediumQuality ? true : false;
	}

	void Update()
	{
		if (cameraSlider)
		{
			Transform anchor = sliderTarget.transform;
			
			if (Vector3.Distance(transform.position, anchor.position) > 0.1f)
			{
				// The growing time is the lerp factor from the current pose, so motion eases in
				// and snaps once within 0.1 units.
				transform.position = Vector3.Lerp(transform.position, anchor.position, time);
				transform.rotation = Quaternion.Lerp(transform.rotation, anchor.rotation, time);
				time += Time.deltaTime * zoomSpeed;
			}
			else
			{
				transform.position = anchor.position;
				transform.rotation = anchor.rotation;
				cameraSlider = false;
			}
		}

		if (cameraFlight)
		{
			Transform anchor = target.transform;			
						
			time += Time.deltaTime;
			
			// Normalizes elapsed time, e.g. time 0.2 with zoomSpeed 0.4 samples the curve at 0.5;
			// the flight ends once the curve output reaches 1.
			float t = animationCurve.Evaluate(time / zoomSpeed);

			if (t < 1)
			{
				transform.position = Vector3.Lerp(startPos, anchor.position, t);
				transform.rotation = Quaternion.Lerp(startRot, anchor.rotation, t);
			}
			else
			{
				transform.position = anchor.position;
				transform.rotation = anchor.rotation;	

				ObjectManagerHub.Instance.DialogManager.SetDialogsEnabled(false);

				villageTriggers.SetActive(true);
				
				// Arriving at the object named after the main state counts as zooming back out.
				if (target.name == Common.Util.LocaUtil.Get(Global.LOCALIZE_ANIMATIONSTATEMAIN))
					FinishedReverseAnimation();
				else 
					FinishedAnimation();	
				
				cameraFlight = false;
				time = 0;
			}
		}
	}
	
	void OnPress(GameObject go, bool pressed)
	{
		if (pressed) 
		{
			// Only presses on nothing or on layer 0 start a drag, so presses on other objects
			// don't rotate the camera.
			if (!drag && (go == null || go.layer == 0))
			{			
				touchStart[UICamera.currentTouchID] = UICamera.currentTouch.pos;
				if (touchStart.Count < 2)			
				{
					ProcessMousePosition(UICamera.currentTouch.pos, true);
					drag = true;
				}
			}
		}
		if (!pressed)
		{
			drag = false;
			touchStart.Remove(UICamera.currentTouchID);
		}
	}

	void OnDrag(GameObject go, Vector2 delta)
	{
		if (!drag)
			return;
		
		ProcessMousePosition(UICamera.currentTouch.pos, false);
	}

	void OnDragEnd(GameObject go)
	{
		if (!drag)
			return;

		// Drag rotation is only a preview; on release the camera returns to the rotation saved at
		// Start or the last finished zoom.
		transform.rotation = Quaternion.Euler(lastRotation);
	}

	private void ProcessMousePosition(Vector2 pos, bool buttonDown) 
	{
		if (buttonDown)
		{
			lastPosition = pos;
			return;
		}

		// lastPosition is not updated while this blocks, so the next delta spans the skipped
		// movement.
		if (UIDialogTrigger.animating)
			return;

		Vector3 delta = -(pos - lastPosition);

		lastPosition = pos;
		
		// Swaps axes so vertical movement becomes pitch (Euler x) and horizontal movement becomes
		// yaw (Euler y).
		float x = delta.x;
		delta.x = delta.y * -1;
		delta.y = x;
		
		// Scaled by 0.025 and capped at 1 degree, e.g. a 20-pixel move turns 0.5 degrees and a
		// 100-pixel move 1 rather than 2.5.
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + Vector3.ClampMagnitude(delta * 0.025f, 1));
	}

	public void FinishedAnimation()
	{		
		if (EventZoomComplete != null)
			EventZoomComplete();
		
		BoxColliderEnable(false);
		// True only when ZoomTo was given the main state but flew to a differently named object,
		// such as its CameraPositionUpgrade child.
		if (lastAnimationState == Common.Util.LocaUtil.Get(Global.LOCALIZE_ANIMATIONSTATEMAIN))
		{
			heroSelection.ActivateHeroes();
		}
		
		lastRotation = transform.rotation.eulerAngles; // save last angle
	}

	public void FinishedReverseAnimation()
	{
		BoxColliderEnable(true);
		lastRotation = transform.rotation.eulerAngles; // save last angle
		if (tutorialControl != null)
		{
			tutorialControl.TriggerAppropriateTutorialActions();
		}
		
		EnableVillageInfoLabels(true);
	}

	private void BoxColliderEnable(bool enabled)
	{
		foreach(var boxCollider in boxColliderToDisableOnZoom) 
		{
			boxCollider.enabled = enabled;
		}
	}

	/*
	 *  Called when a new animation has to be played
	 * */
	public void ZoomTo(string name, LightConfig lightConfig = null, bool useUpgradePosIfAvailable = true)
	{
		if (ObjectManagerHub.Instance.TutorialManager.cIsActive)
		{
			SpeechBubbleController[] speechBubbleController = UnityEngine.Object.FindObjectsOfType<SpeechBubbleController>();
			
			for (int i = 0; i < speechBubbleController.Length; i++)
			{
				speechBubbleController[i].Clear();
			}
		}
		
		
		Transform t = cameraPositions.transform;
		// The target is looked up by name among the direct children of cameraPositions.
		Transform cameraPositionTransform = t.FindChild(name);
		
		GameObject cameraPositionGameObject = cameraPositionTransform.gameObject;
		
		// Use upgradePosition instead of original Position (if available)
		if (useUpgradePosIfAvailable) 
		{
			Transform upgradeCameraPositionTransform = cameraPositionGameObject.transform.FindChild("CameraPositionUpgrade"); 
			if (upgradeCameraPositionTransform)
			{
				GameObject upgradeCameraPositionGameObject = upgradeCameraPositionTransform.gameObject;
				
				// assign upgrade position
				cameraPositionGameObject = upgradeCameraPositionGameObject;
			}		
		}
		
		if (cameraPositionGameObject) 
		{
			lastAnimationState = name;
			if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG))
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG, string.Empty);
			}
			
			if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.HERO_VILLAGE_DIALOG))
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.HERO_VILLAGE_DIALOG, string.Empty);
			}
			
			// Stops any slider motion and captures the start pose that the flight interpolates
			// from.
			cameraSlider = false;
			startPos = transform.position;
			startRot = transform.rotation;

			cameraFlight = true;
			target = cameraPositionGameObject;
			time = 0;

			heroSelection.DeactivateHeroes();

			// Duration scales with distance: zooming in over 2 units with modifier 1 takes 2
			// seconds, while 0.3 units is raised to minInTime 0.4.
			bool zoomingOut = name == Common.Util.LocaUtil.Get(Global.LOCALIZE_ANIMATIONSTATEMAIN);
			zoomSpeed = zoomingOut ? zoomOutTimeModifier : zoomInTimeModifier;
			zoomSpeed *= Vector3.Distance(startPos, target.transform.position);
			zoomSpeed = Mathf.Max(zoomSpeed, zoomingOut ? minOutTime : minInTime);

			if (lightConfig != null)
			{ 
				//set new light
				light.enabled = true;
				light.spotAngle = lightConfig.angle;
				light.intensity = lightConfig.intensity;
				light.color = lightConfig.color;
				light.range = lightConfig.range;
			} 
			else
			{
				light.enabled = false;
			}
			
			// Update reverses the first two on arrival; FinishedReverseAnimation brings the info
			// labels back.
			ObjectManagerHub.Instance.DialogManager.SetDialogsEnabled(true);
			villageTriggers.SetActive(false);
			EnableVillageInfoLabels(false);
			
			if (EventZoomStart != null)
				EventZoomStart(cameraPositionGameObject);
		}
	}
	
	private static void EnableVillageInfoLabels(bool enable)
	{
		ObjectManagerHub.Instance.DialogManager.SetHudLayerActive(HUD_LAYERS.INFO, enable);
	}

	void OnDestroy() {
		UICamera.onPress -= OnPress;
		UICamera.onDrag -= OnDrag;
		UICamera.onDragEnd -= OnDragEnd;
	}
}
