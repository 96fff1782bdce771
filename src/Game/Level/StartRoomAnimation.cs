/*
 * Plays a one-time camera tour of a dungeon start room the first time a level is seen, after any
 * preloader dialog is gone. Engage queues AnimationNode stops in a fixed order: each teleporter,
 * the boss gate, the vendor, the exit and finally the player. MoveToNextNode tweens camTweener
 * toward the head of that queue while the camera follows this object. TweenFinished pops the stop,
 * shows its overlay text and waits its waitSecs before the next move. Controls and game UI stay
 * off meanwhile; once the queue empties, the level is stored as seen, controls return and the
 * intro tutorial may start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.Dungeon;
using Common.ObjectManager;
using Game.Core;
using Common.Tracking;
using Common.Util;
using Common.Settings;
using Common;
using Common.EventManagement;
using Game.UI;
using UIManagement;
using Game.Util;
using Tutorial;
using Game.UI.HUDElements;

namespace Game.Level {
	public class StartRoomAnimation : MonoBehaviour {

		/// <summary>
		/// Seconds between Engage and the first camera move.
		/// </summary>
		public float startDelay = 3f;
		public float waitTeleporterSecs = 3f;
		/// <summary>
		/// Pause after the boss gate stop; teleporter, vendor and exit stops use waitTeleporterSecs
		/// instead.
		/// </summary>
		public float waitBossGateSecs = 4f;

		public Transform startRoomTeleporter;
		public Transform bossGateTarget;
		public Transform dungeonVendor;
		public Transform exitTarget;

		/// <summary>
		/// Delegate returned by EventUtil.AddDelegate, kept so TweenFinished can remove it before
		/// the next move registers another one.
		/// </summary>
		private EventDelegate tweenFinishedDelegate;

		public TweenTransform camTweener;
		/// <summary>
		/// Units per second; MoveToNextNode sets duration to distance divided by this, so 60 units
		/// at 30 takes 2 seconds.
		/// </summary>
		public float camSpeed = 30f;
		private TouchJoystick joystick;
		public float textShowTime = 1.5f;

		public GameObject textOverlayPrefab;
		[Serializable]
		public class AnimationNode {
			public Transform transform;
			public float waitSecs;
			public int wingId = -1;
		}

		/// <summary>
		/// Queue consumed from index 0; its order is set entirely by the AddNode calls in Engage.
		/// </summary>
		List<AnimationNode> nodes = new List<AnimationNode>();

		/// <summary>
		/// False while the tour locks controls, true once they are restored; OnDialogEvent re-hides
		/// the HUD only while it is false.
		/// </summary>
		bool useAlternateInputHandling = false;
		CutsceneUI cutsceneUI;

		public bool checkTutorial;
		public Transform tutEnter;
		public Transform tutExit;
		public SpeechBubbleFeeder vendorSpeechBubbleFeeder;
		public SphereCollider tutorialScaleCollider;
		public float tutorialScaleColliderDelay;

		private void Start()
		{
			// When the preloader is open, engaging waits for its Destroyed event so the tour does
			// not play under it.
			if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER)) {
				Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(CheckForPreloaderClose);
			} else {
				CheckEngage ();
			}
		}

		private void CheckEngage()
		{
			if (Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon()) {
				List<int> currentLevels = SettingsUtil.GetSeenLevels();
				// Seen levels are keyed by CurrentLevel; a level already in the list skips the
				// tour but still runs the tutorial check and scene idle event.
				if(!currentLevels.Contains(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.CurrentLevel())) {
					Engage();
				} else {
					CheckForTutorial();
					Logger.Log("Startroom is not engaged. Dungeon is already visited before.",LoggerCategory.BANNER);
					Common.EventManagement.Events.Instance.Dispatch(new SceneEvent(SCENE_EVENT_TYPE.SCENE_IDLE, true));
				}
			} else {
				Logger.Log("Startroom is not engaged. Dungeon is not started yet.",LoggerCategory.NO_CATEGORY);
			}
		}

		private void CheckForPreloaderClose(DialogEvent e)
		{
			if(e.GetDialogType() == DIALOG_TYPE.PRELOADER) {
				// The listener is removed before CheckEngage so a later Destroyed event cannot
				// start a second tour.
				if(e.EventType == DialogEventType.Destroyed) {
					Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(CheckForPreloaderClose);
					CheckEngage();
				}
			}
		}

		private void Engage()
		{
			// Teleporters come first in child order, then boss gate, vendor and exit; the player
			// stop is last with 0 wait and returns the view to the player.
			StartRoomTeleporter[] teleporters = startRoomTeleporter.GetComponentsInChildren<StartRoomTeleporter>();
			foreach(StartRoomTeleporter t in teleporters) {
				AddNode(t.teleporter, waitTeleporterSecs, t.wingIndex);
			}
			AddNode(bossGateTarget, waitBossGateSecs);
			AddNode(dungeonVendor, waitTeleporterSecs);
			AddNode(exitTarget, waitTeleporterSecs);

			var player = this.GetPlayerObject();
			AddNode(player.transform, 0);
			// This object starts at the player and becomes the camera target, so the view does not
			// jump when the tour begins.
			transform.position = player.transform.position;
			Common.ObjectManager.ObjectManagerHub.Instance.CameraControl.alternateTarget = this.transform;

			SetControlsActive(false);
			Invoker.Invoke(MoveToNextNode, startDelay);

			if(checkTutorial)
			{
				TutorialValues tutorialValues = Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues;
				int introState = (int)tutorialValues.GetValue(TutorialValue.IntroTutorial);
				// Below 100 the intro tutorial counts as unfinished, and the trigger collider is
				// widened after tutorialScaleColliderDelay.
				if(introState < 100)
				{
					Invoker.Invoke(ScaleTutorialCollider, tutorialScaleColliderDelay);
				}
			}
		}

		private void ScaleTutorialCollider()
		{
			tutorialScaleCollider.radius = 20f;
		}

		/// <summary>
		/// Calling with false spawns cutsceneUI and calling with true destroys it, so the false
		/// call must come first.
		/// </summary>
		private void SetControlsActive(bool active)
		{
			UIManager ui = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager;

			useAlternateInputHandling = active;
			// Called with null to apply the new state at once; while locked this hides GAME_UI and
			// HERO_HUD.
			OnDialogEvent(null);

			if(active) {
				Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.StartRoomLock);
				ui.Dispatcher.RemoveListener<DialogEvent> (OnDialogEvent);
				Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.Restore();
				cutsceneUI.FadeOutAndDestroy();
				Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.GAME_UI, true);
			} else {
				Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.StartRoomLock);
				GameManagerBase.GetInstance().InputManager.SetTutorialPause(true);
				cutsceneUI = CutsceneUI.Spawn(gameObject);

				ui.Dispatcher.AddListener<DialogEvent> (OnDialogEvent);

				Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.SetDialogActive (DIALOG_TYPE.GAME_UI, false);
				vendorSpeechBubbleFeeder.controller.Clear();
			}
		}

		private void OnDialogEvent(DialogEvent e = null){
			bool isHUDClose = false;
			if (e != null) {
				// While locked, a Deactivated event is skipped and any other dialog event hides
				// both HUDs again; once unlocked the body makes no change.
				isHUDClose = (useAlternateInputHandling && e.EventType == DialogEventType.Activated) || (!useAlternateInputHandling && e.EventType == DialogEventType.Deactivated);
			}
			if (e == null || !isHUDClose) {
				UIManager UIManager = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager;
				if(!useAlternateInputHandling) {
					bool success = UIManager.SetDialogActive (DIALOG_TYPE.GAME_UI, useAlternateInputHandling);
					success = UIManager.SetDialogActive(DIALOG_TYPE.HERO_HUD, useAlternateInputHandling);
				}
			}
		}

		private void AddNode(Transform t, float waitSecs, int wingId = -1)
		{
			AnimationNode an = new AnimationNode();
			an.transform = t;
			an.waitSecs = waitSecs;
			an.wingId = wingId;
			nodes.Add(an);
		}

		private void MoveToNextNode()
		{
			// from is null only on the first move, so the tour starts at the player; later moves
			// start from the previous destination.
			if(camTweener.from == null) {
				// if we're passing through the first element
				camTweener.from = this.GetPlayerObject().transform;
			} else {
				camTweener.from = camTweener.to;
			}
			camTweener.to = nodes[0].transform;
			Vector3 distDiff = camTweener.to.position - camTweener.from.position;
			// For example 45 units at camSpeed 30 gives 1.5 seconds; a target at the same spot
			// gives 0.
			camTweener.duration = distDiff.magnitude / camSpeed;

			camTweener.ResetToBeginning();
			camTweener.PlayForward();

			// Hooked by method name, so renaming TweenFinished breaks the callback.
			tweenFinishedDelegate = EventUtil.AddDelegate(camTweener.onFinished, this, "TweenFinished");
		}

		private void TweenFinished()
		{
			// Removed first so the next MoveToNextNode does not leave two callbacks firing per
			// tween.
			EventUtil.RemoveDelegate(camTweener.onFinished, tweenFinishedDelegate);
			AnimationNode n = nodes[0];

			nodes.RemoveAt(0);

			// Checks run in this order; the player stop matches none and shows no text.
			if(n.transform == bossGateTarget) {
				ShowBossGateText();
			} else if(n.transform == exitTarget) {
				ShowExitText();
			} else if(n.wingId != -1) {
				ShowWingText(n.wingId);
			} else if(n.transform == dungeonVendor) {
				ShowVendorText();
			}
			// The stop's waitSecs runs before the next move; an empty queue ends the tour at once.
			if(nodes.Count > 0) {
				Invoker.Invoke(WaitFinished, n.waitSecs);
			} else {
				// handle end state
				if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon()) {
					// Recording the level here makes CheckEngage skip the tour on the next load.
					SettingsUtil.SetSeenLevel(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.CurrentLevel());
				}

				SetControlsActive(true);
				// Clearing the alternate target hands the camera back to its usual target.
				Common.ObjectManager.ObjectManagerHub.Instance.CameraControl.alternateTarget = null;

				// Start tutorial here
				CheckForTutorial();

				Logger.Log("Startroom is completed",LoggerCategory.BANNER);
				Common.EventManagement.Events.Instance.Dispatch (new SceneEvent(SCENE_EVENT_TYPE.SCENE_IDLE, true));
			}
		}

		private void ShowBossGateText()
		{
			int world = -1;
			int level = -1;
			if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon()) {
				world = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.CurrentLevel();
				level = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.CurrentSubLevel();
			}
			string upper = LocaUtil.GetText(LocaKeys.ui.START_ROOM_NP);
			// For world 2 sub-level 1 the key is BOSS_GATES_NAME_LOCATION_2_1; both parts are -1
			// when there is no dungeon.
			string lower = LocaUtil.GetText("BOSS_GATES_NAME_LOCATION_" + world + "_" + level);
			ShowText(upper, lower, 0);
		}

		private void ShowWingText(int wingId)
		{
			int world = -1;
			if(Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon()) {
				world = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.CurrentLevel();
			}
			// Shown wing number is one-based, so wingId 0 displays 1, while the lore key keeps the
			// zero-based id.
			string upper = LocaUtil.GetText(LocaKeys.ui.START_ROOM_WING_NAME, new string[] { "%NUMBER%", (wingId + 1).ToString() });
			string lower = LocaUtil.GetText("INTRO_WING_LORE_" + world + "_" + wingId);
			ShowText(upper, lower, 0);
		}

		private void ShowExitText()
		{
			ShowLocaText(LocaKeys.ui.START_ROOM_EXIT, 0);
		}

		private void ShowVendorText()
		{
			ShowLocaText(LocaKeys.ui.START_ROOM_VENDOR, 0);
		}

		private void ShowLocaText(string locaKey, int offset = 0, string[] repl = null) {
			string s;
			if(repl == null) {
				s = LocaUtil.GetText(locaKey);
			} else {
				s = LocaUtil.GetText(locaKey, repl);
			}
			ShowText(s, offset);
		}

		private void ShowText(string upperText, string lowerText, int offset) {
			ShowText(upperText + LocaUtil.NEW_LINE + lowerText, offset);
		}

		private void ShowText(string text, int offset) {
			TextOverlayBase t = TextOverlayBase.CreateOverlayWithTopOffset(TextOverlayType.LevelIntro, text, offset);
			// Every overlay stays for textShowTime rather than its own default.
			t.GetComponent<TextOverlayPrototype>().stayDuration = textShowTime;
		}

		/// <summary>
		/// Kept as its own method so OnDestroy can cancel a pending wait separately from a pending
		/// first move.
		/// </summary>
		private void WaitFinished()
		{
			MoveToNextNode();
		}

		private void CheckForTutorial()
		{
			if(checkTutorial)
			{
				TutorialValues tutorialValues = Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues;

				int introState = (int)tutorialValues.GetValue(TutorialValue.IntroTutorial);
				// Below 100 the tutorial is turned on and the nav arrow points to tutEnter until
				// the first-time reward is received, then to tutExit.
				if(introState < 100)
				{
					Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.SetActive(true);
					Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.WorldmapDungeon1Dialogs);
					
					NavArrow navArrow = this.GetPlayerObject().GetComponentInChildren<NavArrow>();

					if(!TutorialUtil.HasDungeonFirstTimeReward())
					{
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.WorldmapDungeon1EnterWing);
						navArrow.levelExit = tutEnter;
					}
					else
					{
						Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.WorldmapDungeon1ExitDungeon);
						navArrow.levelExit = tutExit;
					}

					vendorSpeechBubbleFeeder.controller.Clear();

					Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.First_Dungeon, FunnelEvent.load_dungeon_1_completed);
				}
			}
		}

		private void OnDestroy()
		{
			// Pending invokes and both dialog listeners are dropped so no callback reaches this
			// destroyed object.
			Invoker.CancelInvoke(WaitFinished);
			Invoker.CancelInvoke(MoveToNextNode);
			Invoker.CancelInvoke(ScaleTutorialCollider);
			Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(CheckForPreloaderClose);
			Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
		}
	}
}
