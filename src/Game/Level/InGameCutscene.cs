/*
 * Runs a one-off camera tour through a list of scene points, showing localized text at each stop,
 * then hands control back to the player. It starts once any preloader dialog has been destroyed
 * and only if the engage condition holds. Each step tweens the camera to the front node, removes
 * that node when the tween ends, shows its text and schedules the next step after the node's wait.
 * While it runs, the joystick is disabled, the game UI and hero HUD are kept hidden, and a
 * cutscene UI is shown.
 */
using UnityEngine;
using System.Collections.Generic;

using Game.UI;
using Game.UI.HUDElements;

using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;

using Game.Util;

using UIManagement;

namespace Game.Level {
		
	public class InGameCutscene : MonoBehaviour {
		public float startDelay = 3.0f;
		/// <summary>
		/// Consumed from the front; Engage appends the player's transform, so the tour always ends
		/// back at the player.
		/// </summary>
		public List<AnimationNode> nodes = new List<AnimationNode>();
		public TweenTransform camTweener;
		public float camSpeed = 30.0f;
		public float textShowTime = 1.5f;
		public GameObject textOverlayPrefab;
		
		EventDelegate tweenerEventDelegate;
		TouchJoystick joystick;
		bool m_controlsActive;
		CutsceneUI ui;
		
		public enum EngageCondition {
			Always,
			TeleporterWingTutorialNotShown,
		};
		public EngageCondition engageCondition;
	
		public enum SpecialTextDisplay {
			None,
			TeleporterWingText,
		};
		
		[System.Serializable]
		public class AnimationNode {
			public Transform transform;
			public float waitSecs;
			public string locaKey;
			public SpecialTextDisplay specialTextDisplay;
		}
		
		void Start () {
			if ( OM.UI.IsDialogInStack(DIALOG_TYPE.PRELOADER) )
			{
				// The check is deferred until the preloader's Destroyed event arrives.
				OM.UI.Dispatcher.AddListener<DialogEvent>(CheckForPreloaderClose);
			}
			else
			{
				CheckEngage();
			}
		}

		void CheckForPreloaderClose( DialogEvent e )
		{
			if ( e.type == DIALOG_TYPE.PRELOADER && e.message == DialogEventType.Destroyed )
			{
				OM.UI.Dispatcher.RemoveListener<DialogEvent>(CheckForPreloaderClose);
				CheckEngage();
			}
		}

		void CheckEngage()
		{
			if ( IsTriggerConditionValid() )
			{
				Engage();
			}
		}

		void Engage () {
			// The player's node has zero wait and no text, and marks the end of the tour.
			nodes.Add(CreateNode(PlayerExtension.GetPlayerGo(this).transform, 0.0f));
			transform.position = PlayerExtension.GetPlayerGo(this).transform.position;
			
			OM.CameraControl.alternateTarget = this.transform;
			SetControlsActive(false);
			
			// Seeds the tween's target so the first MoveToNextNode starts from the player.
			camTweener.to = PlayerExtension.GetPlayerGo(this).transform;
			
			Invoker.Invoke(this.MoveToNextNode, startDelay);
		}

		void SetControlsActive( bool active )
		{
			UIManager uiManager = OM.UI;
			m_controlsActive = active;
			// The null call runs the hide step at once instead of waiting for a dialog event.
			OnDialogEvent();
			if ( active )
			{
				OM.LevelControl.SpawnJoystick();
				
				uiManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
				OM.LevelControl.Joystick.Enable(true);
				ui.FadeOutAndDestroy();
				
				OM.UI.RestoreHeroButton.Restore();
			}
			else
			{
				OM.LevelControl.CheckRoomLockAction(Tutorial.ActionKey.StartRoomLock);
				OM.LevelControl.Joystick.Enable(false);
				ui = CutsceneUI.Spawn(this.gameObject);

				uiManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
				
				OM.UI.RestoreHeroButton.Hide();
			}
		}
		
		/// <summary>
		/// While controls are inactive, this hides GAME_UI and HERO_HUD again after dialog events,
		/// except Deactivated ones. When controls are active it changes nothing.
		/// </summary>
		void OnDialogEvent( DialogEvent e = null ){
			bool controlsActive = false;
			if ( e != null )
			{
				// && binds tighter than ||, so this is true for Activated while active, or
				// Deactivated while inactive.
				controlsActive = m_controlsActive && e.message == DialogEventType.Activated || !m_controlsActive && e.message == DialogEventType.Deactivated;
			}
			if ( e == null || !controlsActive )
			{
				UIManager uiManager = OM.UI;
				if ( !m_controlsActive )
				{
					bool suc2 = uiManager.SetDialogVisibility(DIALOG_TYPE.GAME_UI, m_controlsActive);
					bool suc3 = uiManager.SetDialogVisibility(DIALOG_TYPE.HERO_HUD, m_controlsActive);
				}
			}
		}
		
		AnimationNode CreateNode (Transform trans, float waitSecs) {
			return new AnimationNode {
				transform = trans,
				waitSecs = waitSecs
			};
		}
		
		void MoveToNextNode () {
			camTweener.from = camTweener.to;
			camTweener.to = nodes[0].transform;
			// Consecutive nodes with the same transform skip the tween and finish at once.
			if ( camTweener.from != camTweener.to )
			{
				Vector3 diff = camTweener.to.position - camTweener.from.position;
				// Constant speed: for nodes 60 units apart with camSpeed 30, the tween lasts 2
				// seconds.
				camTweener.duration = diff.magnitude / camSpeed;
				
				camTweener.ResetToBeginning();
				camTweener.PlayForward();
				// The handle is kept so TweenFinished can detach it and it does not fire again on
				// later tweens.
				tweenerEventDelegate = EventUtil.AddDelegate(camTweener.onFinished, this, "TweenFinished");
			}
			else
			{
				TweenFinished();
			}
		}
		
		void TweenFinished () {
			EventUtil.RemoveDelegate(camTweener.onFinished, tweenerEventDelegate);
			AnimationNode node = nodes[0];
			nodes.RemoveAt(0);
			
			// Special text takes precedence, and locaKey is ignored for such nodes.
			if ( node.specialTextDisplay != SpecialTextDisplay.None )
			{
				DisplaySpecialText(node);
			}
			else if ( node.locaKey != null && node.locaKey != string.Empty )
			{
				ShowText(node.locaKey);
			}
			
			if ( nodes.Count > 0 )
			{
				// Only the node just reached sets the pause before the camera moves on.
				Invoker.Invoke(this.WaitFinished, node.waitSecs);
			}
			else
			{
				// Empty list means the player node was reached: controls are restored, the camera
				// follow is released, and scene idle is announced.
				if ( OM.ProfileOps.HasValidProfile() )
				{
					SettingsUtil.CheckTeleporterWingProgress(OM.ProfileOps.Profile.GetLastPlayedDungeonIndex());
				}
				
				SetControlsActive(true);
				OM.CameraControl.alternateTarget = null;
				Logger.Log("TweenFinished", LoggerCategory.BANNER);
				Events.Instance.Dispatch(new SceneEvent(SCENE_EVENT_TYPE.SCENE_IDLE, true));
			}
		}

		void ShowText( string locaKey )
		{
			TextOverlayBase overlay = TextOverlayBase.CreateOverlay(TextOverlayType.LevelIntro, LocaUtil.Get(locaKey), true);
			overlay.GetComponent<TextOverlayLevelIntro>().stayDuration = textShowTime;
		}

		void WaitFinished () {
			MoveToNextNode();
		}
		
		/// <summary>
		/// Stops pending steps and listeners if the object is destroyed mid-tour.
		/// </summary>
		void OnDestroy () {
			Invoker.CancelInvoke(this.WaitFinished);
			Invoker.CancelInvoke(this.MoveToNextNode);
			OM.UI.Dispatcher.RemoveListener<DialogEvent>(CheckForPreloaderClose);
			OM.UI.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
		}
		
		bool IsTriggerConditionValid () {
			switch( engageCondition ) {
			case EngageCondition.TeleporterWingTutorialNotShown:
				{
					int progressValue = OM.LevelControl.TutorialController.GetProgressValue(Tutorial.TutorialValue.IntroTutorial);
					// The cutscene engages only when the tutorial progress equals exactly this
					// value.
					return progressValue == 159;
				}
			default:
				return true;
			}
		}
		
		void DisplaySpecialText ( AnimationNode node ) {
			switch ( node.specialTextDisplay ) {
			case SpecialTextDisplay.TeleporterWingText:
				// Stays -1 without a valid profile, and that value ends up in the unlock loca key.
				int dungeonNumber = -1;
				if ( OM.ProfileOps.HasValidProfile() )
				{
					dungeonNumber = OM.ProfileOps.Profile.GetLastPlayedDungeonIndex();
				}

				// The node's transform must be a child of an object carrying StartRoomTeleporter.
				StartRoomTeleporter teleporter = node.transform.parent.GetComponent<StartRoomTeleporter>();
				ShowWingText(dungeonNumber, teleporter.wingIndex);
				break;
			}
		}

		void ShowWingText( int dungeonId, int wingId )
		{
			string baseLocaKey = "TUTORIAL_TELEPORTER_WING";
			string[] baseParams = new string[2];
			baseParams[0] = "TUTORIAL_ICON_PINK_KEY";
			// Shown 1-based: wingIndex 0 displays as "1".
			baseParams[1] = (wingId + 1).ToString();
			string baseText = LocaUtil.Get(baseLocaKey, baseParams);

			// For example, dungeon 2 and wing 1 look up "mission_2_wing_1".
			string unlockText = LocaUtil.Get("mission_" + dungeonId + "_wing_" + wingId);
			string finalString = baseText + " " + unlockText;

			TextOverlayBase overlay = TextOverlayBase.CreateOverlay(TextOverlayType.LevelIntro, finalString, true);
			overlay.GetComponent<TextOverlayLevelIntro>().stayDuration = textShowTime;
		}
	}
}
