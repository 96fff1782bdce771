/*
 * Runs a scripted camera sequence when the object is enabled, first waiting until no preloader or
 * death dialog is open. StartCutscene hides the nav arrow and game UI, spawns the cutscene UI and
 * schedules timed texts and state triggers. FadeFromPlayer tweens the camera from the player, or
 * from a dummy at the camera's current pose, to cameraTarget. FollowTarget then holds on that
 * target, and FadeToPlayer tweens back. Each step is chained through the tween's onFinished list
 * or Invoker delays. StopAnimation restores the camera and UI, applies the onFinished states and
 * deactivates the object, which OnDisable also triggers if the sequence is cut short.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.ObjectManager;
using Common.EventManagement;
using Common.Util;
using Game.Core;
using Game.Core.CameraBehaviour;
using Game.Audio;
using Game.UI.HUDElements;
using Tutorial;

namespace Game.Gameplay
{
	public class InGameCutscene : MonoBehaviour
	{
		[System.Serializable]
		public class FrameFreeze
		{
			public float freezeFrameDelay;
			public float freezeFrameDuration;
			public AnimationCurve curve;
		}

		[System.Serializable]
		public class TextTrigger
		{
			public float textDelay;
			public TextOverlayType type;
			public string locaKey;
			public float yOffset = -150;
		}

		[System.Serializable]
		public class DelayedTrigger
		{
			public float triggerDelay;
			public BehaviourMapping mapping;
		}
		
		#region config
		
		/// <summary>
		/// Compared against a squared distance: 1.0 stops the player within 1 unit of playerTarget,
		/// and 4.0 stops it within 2 units.
		/// </summary>
		public float stopPlayerDiffSqr = 1.0f;
		public float delayTime = 1.0f;
		public AnimationCurve fromPlayerCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		public float fromPlayerTime = 1.0f;
		public AnimationCurve toPlayerCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		public float toPlayerTime = 1.0f;
		public float camTargetTime = 2.0f;
		public bool fixedTransform;

		public Transform playerTarget;
		public TweenTransform tween;
		public Transform cameraTarget;
		public Animation camTargetAnimation;
		public List<TextTrigger> textTriggers; 
		public List<DelayedTrigger> delayedTriggers;
		public BehaviourMapping[] onFinished;
		#endregion
		
		private PlayerController pc;
		private CutsceneUI ui;
		private CutSceneCameraBehaviour cam;
		private GameObject navArrow;
		private GameObject uiObject;
		private bool playerReached;
		private bool stopping;

		private bool HasBlockerDialogs()
		{
			return ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER) || ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.DIE_DIALOG);
		}
		
		/// <summary>
		/// If a blocking dialog is open, the start waits for dialog Destroyed events until both
		/// blocking dialogs are gone.
		/// </summary>
		private void OnEnable()
		{
			if (HasBlockerDialogs()) {
				ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogDestroyed);
			} else {
				StartCutscene();
			}
		}

		private void OnDialogDestroyed(DialogEvent e)
		{
			if (e.EventType == DialogEventType.Destroyed) {
				if (!HasBlockerDialogs()) {
					ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogDestroyed);
					StartCutscene();
				}
			}
		}
		private void OnDisable()
		{
			// Clears every pending tween callback so that a tween finishing after disable cannot
			// call FollowTarget or StopAnimation.
			while(tween.onFinished.Count>0)
			{
				tween.onFinished.RemoveAt(0);
			}
			Invoker.CancelInvoke(FadeFromPlayer);
			Invoker.CancelInvoke(FadeToPlayer);
			ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogDestroyed);
			// StopAnimation sets stopping while it deactivates the object, which calls OnDisable
			// straight away; this check keeps that call from running the cleanup twice.
			if (!stopping) {
				StopAnimation();
			}

		}

		private void StartCutscene()
		{
			// Callbacks left over from an earlier run would otherwise fire alongside the new
			// chain.
			while(tween.onFinished.Count>0)
			{
				tween.onFinished.RemoveAt(0);
			}
			pc = this.GetPlayerObject().GetComponent<PlayerController>();
			navArrow = pc.GetComponentInChildren<Game.UI.NavArrow>().gameObject;
			navArrow.SetActive(false);
			var hadGM = ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.GAME_UI,false);
			ui = CutsceneUI.Spawn(gameObject,false);

			cam = ObjectManagerHub.Instance.CameraControl.cutSceneLayer;
			// In fixed mode a dummy object keeps the camera's current position and rotation, so
			// the camera does not follow the player.
			if(fixedTransform)
			{
				uiObject = new GameObject(StaticStringMap.GetString("factory/ingameCutscene_dummy"));
				uiObject.transform.position = (ObjectManagerHub.Instance.CameraControl.camera).transform.position;
				uiObject.transform.rotation = (ObjectManagerHub.Instance.CameraControl.camera).transform.rotation;
			}
			cam.Target = (fixedTransform) ? uiObject.transform : this.GetPlayerObject().transform;
			Invoker.Invoke(FadeFromPlayer,delayTime);

			if(textTriggers!=null)
			foreach(TextTrigger trigger in textTriggers)
			{
				Invoker.Invoke(TriggerText,trigger.textDelay);
			}
			if(delayedTriggers!=null)
			foreach(DelayedTrigger trigger in delayedTriggers)
			{
				Invoker.Invoke(TriggerDelayed,trigger.triggerDelay);
			}
		}

		/// <summary>
		/// Each call takes the front entry whichever delay fired it, so texts appear in list order
		/// at the sorted delays. With delays 3 and 1, the first entry's text shows at 1s and the
		/// second's at 3s.
		/// </summary>
		private void TriggerText()
		{
			TextTrigger current = textTriggers[0];
			textTriggers.RemoveAt(0);
			var overlay = TextOverlayBase.CreateOverlay(current.type,LocaUtil.GetText(current.locaKey),true);
			overlay.transform.localPosition = new Vector3(0,current.yOffset,0);
			AudioSource src = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.UIJingleBossAppears,Vector3.zero, SoundChannelType.UI, false);
		}
		/// <summary>
		/// Consumes entries from the front just as TriggerText does, so states are applied in list
		/// order at the sorted delay times.
		/// </summary>
		private void TriggerDelayed()
		{
			var current = delayedTriggers[0];
			delayedTriggers.RemoveAt(0);
			current.mapping.obj.ApplyState(current.mapping.state);
		}
		/// <summary>
		/// Places this object at the start pose and points the camera at it before the tween moves
		/// it toward cameraTarget.
		/// </summary>
		private void FadeFromPlayer()
		{
			if(fixedTransform)
			{
				transform.position = uiObject.transform.position;
				cam.FixedTransform = transform;
			}
			else
			{
				transform.position = this.GetPlayerObject().transform.position;
				cam.Target = transform;
			}
			tween.ResetToBeginning();
			tween.from = (fixedTransform)? uiObject.transform:this.GetPlayerObject().transform;
			tween.to = cameraTarget;
			tween.duration = fromPlayerTime;
			tween.animationCurve = fromPlayerCurve;
			EventDelegate.Add(tween.onFinished, FollowTarget);
			tween.PlayForward();
		}

		/// <summary>
		/// The hold lasts whichever is longer, the clip or camTargetTime. With camTargetTime 2 and
		/// a clip of 3.5s, FadeToPlayer runs after 3.5s.
		/// </summary>
		private void FollowTarget()
		{
			float cTime = camTargetTime;
			if(camTargetAnimation)
			{
				if(fixedTransform)
				{
					cam.FixedTransform = camTargetAnimation.transform;
				}
				else
				{
					cam.Target = camTargetAnimation.transform;
				}
				camTargetAnimation.Play();
				cTime = Mathf.Max(camTargetAnimation.clip.length,cTime);
			}
			Invoker.Invoke(FadeToPlayer, cTime);
		}

		private void FadeToPlayer()
		{
			if(camTargetAnimation)
			{
				transform.position = camTargetAnimation.transform.position;
				if(fixedTransform)
				{
					cam.FixedTransform = transform;
				}
				else
				{
					cam.Target = transform;
				}
			} 
			tween.ResetToBeginning();
			tween.from = cameraTarget;
			if(fixedTransform)
			{
				// The return tween ends at the player position plus the camera control's vOffset
				// rather than at the pose stored at the start.
				uiObject.transform.position = this.GetPlayerObject().transform.position + ObjectManagerHub.Instance.CameraControl.vOffset;
				tween.to = uiObject.transform;
			}
			else{
				tween.to = this.GetPlayerObject().transform;
			}
			tween.duration = toPlayerTime;
			tween.animationCurve = toPlayerCurve;
			// Swapping FollowTarget for StopAnimation makes the end of this second tween finish
			// the cutscene instead of starting another hold.
			var f = EventDelegate.Remove(tween.onFinished, FollowTarget);
			EventDelegate.Add(tween.onFinished, StopAnimation);
			tween.PlayForward();
		}
		
		private void StopAnimation()
		{
			if(uiObject)
			{
				Destroy(uiObject);
				uiObject = null;
			}
			var f = tween.onFinished.Remove(new EventDelegate(StopAnimation));
			if(navArrow)
			{
				navArrow.SetActive(true);
			}
			if(cam)
			{
				// Both the fixed transform and the follow target are reset to the camera's default
				// fixed transform.
				cam.FixedTransform = ((BaseCameraBehaviour)cam).DefaultFixedTransform;
				cam.Target =((BaseCameraBehaviour)cam).DefaultFixedTransform;
			}
			pc = null;
			if(ui)
			{
				ui.FadeOutAndDestroy();
			}
			foreach(var mapping in onFinished)
			{
				mapping.obj.ApplyState(mapping.state);
			}
			stopping = true;
			gameObject.SetActive(false);
			stopping = false;
		}

		/// <summary>
		/// Each frame the player is steered toward playerTarget until inside the stop radius. It
		/// then takes the target's rotation, and playerReached stays set for the rest of this
		/// component's life.
		/// </summary>
		private void Update()
		{
			if(!playerReached)
			{
				if(playerTarget)
				{
					if(pc)
					{
						var vToTarget = playerTarget.position - pc.transform.position;
						if(vToTarget.sqrMagnitude>stopPlayerDiffSqr)
						{
							pc.MoveRelative(vToTarget);
						}
						else
						{
							this.GetPlayerObject().transform.rotation = playerTarget.rotation;
							playerReached = true;
						}
						
					}
				}
			}
		}
	}
}
