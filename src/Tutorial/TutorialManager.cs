/*
 * Runs a tutorial as a set of registered actions that are switched on or off by which action keys
 * are currently active. Keys change through AddActiveKey, RemoveActiveKey and ClearActiveKeys, or
 * through dialog events, and each change reaches UpdateActiveActions. UpdateActiveActions toggles
 * every registered action, then locks input, or pauses the game behind a vignette, when an active
 * action asks for it. Dialog trigger actions check and write TutorialValues and queue keys to
 * start or end. Key changes take effect only after SetActive(true), and LoadFromJson must run
 * first because it creates the TutorialValues that the condition checks read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Tutorial {

public class TutorialManager {

	/// <summary>
	/// While false, key changes are ignored and registering an action does not re-apply state.
	/// </summary>
	private bool mIsActive = false;
	private TutorialValues mTutorialValues;
	/// <summary>
	/// True only between the pause issued here for a freezeTime action and its matching resume, so
	/// the game is neither paused twice nor resumed from a pause this class did not start.
	/// </summary>
	private bool mIsInterfaceFrozen = false;
	private VignetteFade mTutorialVignette;
	/// <summary>
	/// Registered actions, grouped in one list per key, taken from each action's own key.
	/// </summary>
	private Dictionary<ActionKey, List<TutorialAction>> mActions = new Dictionary<ActionKey, List<TutorialAction>>();
	/// <summary>
	/// Kept free of duplicates by AddActiveKey; a missing flag in mFlags reads as false.
	/// </summary>
	private List<ActionKey> mActiveActions = new List<ActionKey>();
	private Dictionary<Flag, bool> mFlags = new Dictionary<Flag, bool>();

	public TutorialManager() {
	}

	/// <summary>
	/// Replaces any earlier values with a new TutorialValues, then sets pContent to true when
	/// TutorialDungeon reads 0.
	/// </summary>
	public void LoadFromJson( JObject jsonData ) {

		this.mTutorialValues = new TutorialValues();

		int tutorialDungeon = this.mTutorialValues.GetValue( TutorialValue.TutorialDungeon );

		if ( tutorialDungeon == 0 ) {
			Common.ObjectManager.ObjectManagerHub.Instance.pContent.SetValue( true );
		}
	}

	/// <summary>
	/// Acts only on a real change: activating sorts each list, sets up the hint UI, subscribes to
	/// dialog events and applies the current keys, while deactivating unsubscribes and clears the
	/// keys.
	/// </summary>
	public void SetActive( bool p_active ) {

		if ( this.mIsActive != p_active ) {

			if ( p_active ) {
	
				foreach ( ActionKey key in this.mActions.Keys ) {
					List<TutorialAction> actionMap = this.GetActionMap( key );
					this.SortActions( actionMap );
				}
		
				UnityEngine.GameObject obj = HintStatementUI.SetupAsCached( true );

				Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<Common.EventManagement.DialogEvent>( DialogEventHandler );
	
				this.UpdateActiveActions();
			} else {
		
				Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<Common.EventManagement.DialogEvent>( DialogEventHandler );
				
				// mIsActive is still true here because it is assigned afterwards, so
				// ClearActiveKeys really runs: the actions are toggled off and any tutorial pause
				// is lifted.
				this.ClearActiveKeys();
			}

			this.mIsActive = p_active;
		}
	}

	public bool cIsActive {
		get { return this.mIsActive; }
	}

	/// <summary>
	/// Puts the active actions back in force after the game resumed (their controls lock, pause).
	/// </summary>
	public void Restore() {
		this.UpdateActiveActions();
	}

	/// <summary>
	/// Creates the list for a new key and ignores an instance that is already registered; only an
	/// actual addition while active triggers a re-sort and a full re-apply.
	/// </summary>
	public void RegisterAction( TutorialAction p_action ) {

		List<TutorialAction> actionMap = this.GetActionMap( p_action.key );

		bool changed = false;

		if ( actionMap == null ) {
			actionMap = new List<TutorialAction>();
			actionMap.Add( p_action );
			this.mActions[ p_action.key ] = actionMap;
			changed = true;
		} else if ( !actionMap.Contains( p_action ) ) {
			actionMap.Add( p_action );
			changed = true;
		}

		if ( changed && this.mIsActive ) {
			this.SortActions( actionMap );
			this.UpdateActiveActions();
		}
	}

	/// <summary>
	/// Does nothing if the key has no list or the action is not in it.
	/// </summary>
	public void UnregisterAction( TutorialAction p_action ) {
		List<TutorialAction> actionMap = this.GetActionMap( p_action.key );

		if ( actionMap != null ) {
			if ( actionMap.Remove( p_action ) ) {
				if ( this.mIsActive ) {
					this.UpdateActiveActions();
				}
			}
		}
	}

	private void SortActions( List<TutorialAction> p_actions ) {
		p_actions.Sort( ( a, b ) => a.key.CompareTo( a.key ) );
	}

	/// <summary>
	/// While inactive the key is dropped, not queued, and a key already active causes no update.
	/// </summary>
	public void AddActiveKey( ActionKey p_actionKey ) {

		this.TutorialDebugLog( "[Tutorial] DispatchAction: " + p_actionKey );

		if ( this.mIsActive ) {
			if ( !this.mActiveActions.Contains( p_actionKey ) ) {
				this.mActiveActions.Add( p_actionKey );
				this.UpdateActiveActions();
			}
		}

		this.LogActiveActions();
	}

	/// <summary>
	/// Runs UpdateActiveActions only if keys existed, so clearing an empty list leaves pause and
	/// input state alone.
	/// </summary>
	public void ClearActiveKeys() {

		this.TutorialDebugLog( "[Tutorial] ResetActions" );

		if ( this.mIsActive ) {
			bool hadAction = this.mActiveActions.Count > 0;

			while ( this.mActiveActions.Count > 0 ) {
				this.mActiveActions.RemoveAt( 0 );
			}

			if ( hadAction ) {
				this.UpdateActiveActions();
			}
		}
	}

	public void RemoveActiveKey( ActionKey p_actionKey ) {

		this.TutorialDebugLog( "[Tutorial] EndAction: " + p_actionKey );

		if ( this.mIsActive ) {
			if ( this.mActiveActions.Remove( p_actionKey ) ) {
				this.UpdateActiveActions();
			}
		}

		this.LogActiveActions();
	}

	/// <summary>
	/// Recomputes everything from scratch. Each registered action is toggled by whether its key is
	/// active, and any active action with lockControls or freezeTime sets that flag. Example:
	/// active keys {A}, with A1 having freezeTime and B1 having lockControls, turns A1 on and B1
	/// off, leaves input unlocked and pauses the game.
	/// </summary>
	private void UpdateActiveActions() {

		bool lockControls = false;
		bool freezeGameplay = false;
		
		foreach ( ActionKey key in this.mActions.Keys ) {
			List<TutorialAction> actionMap = this.GetActionMap( key );
			
			foreach ( TutorialAction action in actionMap ) {
				bool actionKeyActive = ( this.mActiveActions.IndexOf( action.key ) > -1 );

				action.Toggle( actionKeyActive );

				if ( actionKeyActive ) {
					if ( action.lockControls ) {
						lockControls = true;
					}
				}

				if ( actionKeyActive && action.freezeTime ) {
					freezeGameplay = true;
				}
			}
		}

		// With no game manager, the toggles still apply but input and pause are left untouched.
		Game.Core.GameManagerBase gameManager = Game.Core.GameManagerBase.GetInstance();

		if ( gameManager != null ) {

			gameManager.InputManager.SetTutorialPause( lockControls );

			if ( freezeGameplay && !this.mIsInterfaceFrozen ) {
				mIsInterfaceFrozen = true;
				gameManager.Pause( true );
 
				GameObject obj = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ShowDialog( DIALOG_TYPE.VIGNETTE, gameManager.gameObject, true, string.Empty, false );
				// Kept so the vignette can be faded out when the tutorial resumes the game.
				mTutorialVignette = obj.GetComponent<VignetteFade>();

			} else if ( gameManager.GamePaused() && this.mIsInterfaceFrozen && !freezeGameplay ) {
				mIsInterfaceFrozen = false;
				gameManager.Resume( true, false );
				if ( mTutorialVignette != null ) {
					mTutorialVignette.FadeOutAndClose();
				}
			}
		}
	}

	/// <summary>
	/// Returns null, not an empty list, for an unknown key, so callers check for null.
	/// </summary>
	private List<TutorialAction> GetActionMap( ActionKey p_actionKey ) {
		if ( this.mActions.ContainsKey( p_actionKey ) ) {
			return this.mActions[ p_actionKey ];
		}
		return null;
	}

	/// <summary>
	/// Start and end keys are only collected while looping, because AddActiveKey and
	/// RemoveActiveKey change mActiveActions, which is being enumerated. Ends are applied before
	/// starts, so a key queued both ways ends up active.
	/// </summary>
	private void DialogEventHandler( Common.EventManagement.DialogEvent p_event ) {

		List<ActionKey> actionKeysToStart = new List<ActionKey>();
		List<ActionKey> actionKeysToEnd = new List<ActionKey>();
		
		List<TutorialAction> tutorialVillageActionsToUpdate = new List<TutorialAction>();
		
		foreach ( ActionKey activeActionKey in this.mActiveActions ) {
			List<TutorialAction> actions = this.GetActionMap( activeActionKey );
			if ( actions != null ) {
				foreach ( TutorialAction action in actions ) {
					this.CheckActionForDialogCondition( action, p_event, actionKeysToStart, actionKeysToEnd, tutorialVillageActionsToUpdate );
				}
			}
		}

		foreach ( ActionKey actionKey in actionKeysToEnd ) {
			this.RemoveActiveKey( actionKey );
		}

		foreach ( ActionKey actionKey in actionKeysToStart ) {
			this.AddActiveKey( actionKey );
		}

		if ( tutorialVillageActionsToUpdate.Count > 0 ) {

			// just run the first one instead of the individual village control handle actions.
			tutorialVillageActionsToUpdate[0].tutorialVillageControl.TriggerAppropriateTutorialActions();
		}
	}

	/// <summary>
	/// Only triggers whose dialog type and event type both match the event are considered. Building
	/// overview and upgrade dialogs get an extra check when spawned, then the conditions decide
	/// whether values are written and keys are queued.
	/// </summary>
	private void CheckActionForDialogCondition( TutorialAction p_action, Common.EventManagement.DialogEvent p_event, List<ActionKey> p_actionKeysToStart,
		List<ActionKey> p_actionKeysToEnd, List<TutorialAction> p_tutorialVillageControlTriggers ) {

		if ( p_action.dialogTriggerActions != null && p_action.dialogTriggerActions.Length > 0 ) {
			foreach ( TutorialAction.DialogTriggerAction dialogTriggerAction in p_action.dialogTriggerActions ) {

				if ( dialogTriggerAction.dialogType == p_event.GetDialogType() && dialogTriggerAction.eventType == p_event.EventType ) {
	
					this.TutorialDebugLog( "AddingDialogTriggerAction:actionKey:" + p_action.key + " - " + p_event.EventType + " - " + p_event.GetDialogType() );
						
					bool passedDialogCheck = true;
	
					if ( p_event.GetDialogType() == DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG ) {
						if ( p_event.EventType == Common.EventManagement.DialogEventType.Spawned ) {
							GameObject dialog = p_event.GetDialogObject();
	
							Village.UI.BuildingOverviewDataRef bodr = dialog.GetComponent<Village.UI.BuildingOverviewDataRef>();
	
							Village.UI.BuildingOverviewDataRef data = bodr;
	
							// When followDialog is set and button data exists, this passes only if
							// some button opens followDialog; otherwise it stays passed.
							if ( dialogTriggerAction.followDialog != DIALOG_TYPE.NONE && data.data != null && data.data.buttonData != null ) {
								passedDialogCheck = false;
	
								foreach ( Village.UI.ButtonData button in data.data.buttonData ) {
									if ( button.dialog == dialogTriggerAction.followDialog ) {
										passedDialogCheck = true;
										break;
									}
								}
							}
						}
					}
					
					if ( p_event.GetDialogType() == DIALOG_TYPE.UPGRADE_DIALOG ) {
						if ( p_event.EventType == Common.EventManagement.DialogEventType.Spawned ) {
							GameObject dialog = p_event.GetDialogObject();
							Village.Buildings.Building building = dialog.GetInterface<Common.UI.Manager.IData<Village.Buildings.Building>>().GetData();
	
							Village.UI.BuildingOverviewData data = Village.Util.BuildingUtil.GetOverviewData( building );

							if ( data != null ) {
								if ( data.buttonData != null ) {
									// Only the first button is compared with followDialog.
									Village.UI.ButtonData button = data.buttonData[0];

									passedDialogCheck = ( button.dialog == dialogTriggerAction.followDialog );
								}
							}
						}
					}
		
					if ( passedDialogCheck ) {
					
						// Values are written at once, so triggers checked later for this same
						// event see the new values.
						bool result = this.mTutorialValues.CheckConditions( dialogTriggerAction.conditions );
						
						if ( result ) {
							
							if ( dialogTriggerAction.resultSets != null && dialogTriggerAction.resultSets.Length > 0 ) {
								foreach ( TutorialValueSet resultSet in dialogTriggerAction.resultSets ) {
									this.mTutorialValues.SetValue( resultSet );
								}
							}
							
							foreach ( ActionKey key in dialogTriggerAction.resultActions ) {
								// None entries are skipped, and each key is queued at most once.
								if ( key != ActionKey.None ) {
									bool contains = p_actionKeysToStart.Contains( key );
									
									if ( !contains ) {
										p_actionKeysToStart.Add( key );
									}
								}
							}
							
							foreach ( ActionKey key in dialogTriggerAction.deactivateActions ) {
								if ( key != ActionKey.None ) {
									bool contains = p_actionKeysToEnd.Contains( key );
									
									if ( !contains ) {
										p_actionKeysToEnd.Add( key );
									}
								}
							}
							
							if ( dialogTriggerAction.updateVillageTutorial ) {
								p_tutorialVillageControlTriggers.Add( p_action );
							}
							
							if ( dialogTriggerAction.destroyStatementUI ) {
								// Closes right away, during evaluation, before the queued keys are
								// applied.
								Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.CloseDialog( DIALOG_TYPE.TUTORIAL_STATEMENT, string.Empty );
							}						
						}
					}
				}
			}
		}
	}

	public TutorialValues pTutorialValues {
		get{ return this.mTutorialValues; }
	}

	private void LogActiveActions() {
		string activeActions = "Active actions: ";
		
		foreach ( ActionKey actionKey in this.mActiveActions ) {
			activeActions += ( " - " + actionKey.ToString() );
		}

		this.TutorialDebugLog( activeActions );
	}

	private void TutorialDebugLog( string p_userDebugMessage )
	{
	}

	/// <summary>
	/// Only validations whose key is active are checked; the first failing condition is logged with
	/// its onFailString and returns false, and no active or matching keys gives true.
	/// </summary>
	public bool ValidateActions( TutorialActionValidation[] p_validations ) {
		foreach ( ActionKey activeActionKey in this.mActiveActions ) {
			foreach ( TutorialActionValidation validation in p_validations ) {
				if ( validation.actionKey == activeActionKey ) {
					bool result = this.mTutorialValues.CheckCondition( validation.condition );

					if ( !result ) {
						string p = "Condition failed: ";
						string m = p + validation.onFailString;
						Common.Util.Logger.Log( m, Common.Util.LoggerCategory.NO_CATEGORY );
						return false;
					}
				}
			}
		}

		return true;
	}

	public List<ActionKey> GetActiveKeys() {
		// Returns the internal list itself, so changes made by the caller alter the active keys.
		return this.mActiveActions;
	}

	public bool IsKeyActive( ActionKey p_action ) {
		return this.mActiveActions.Contains( p_action );
	}

	public bool IsDialogPaused() {
		return this.mIsInterfaceFrozen;
	}

	public void TrackFunnelEvent( Common.Tracking.Funnel p_funnel, Common.Tracking.FunnelEvent p_event ) {
		( (Common.Tracking.ITrackerBase)Common.ObjectManager.ObjectManagerHub.Instance.MetricsTracker ).TrackFunnelStep( p_funnel, p_event, string.Empty );
	}

	/// <summary>
	/// True only in the village scene while the cleanup flag on the hub's TutorialManager is unset.
	/// </summary>
	public static bool ShouldCleanupTutorial() {

		if ( Application.loadedLevelName.Equals( Common.ObjectManager.ObjectManagerHub.VillageScene ) ) {
			return !Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.GetFlag( Flag.TutorialCleanupTriggered );
		}

		return false;
	}

	/// <summary>
	/// Compares IntroTutorial against 160: a value of 159 gives false and 160 gives true.
	/// </summary>
	public bool IsIntroCompleted() {
		int introValue = this.mTutorialValues.GetValue( TutorialValue.IntroTutorial );
		return ( introValue >= 160 );
	}

	public void SetFlag( Flag p_flag, bool p_value ) {
		this.mFlags[ p_flag ] = p_value;
	}

	public bool GetFlag( Flag p_flag ) {
		if ( this.mFlags.ContainsKey( p_flag ) ) {
			return this.mFlags[ p_flag ];
		}
		return false;
	}

	/// <summary>
	/// Clears the flags and then deactivates, which unsubscribes from dialog events and clears the
	/// keys.
	/// </summary>
	public void ResetFlags() {
		this.mFlags.Clear();
		this.SetActive( false );
	}
}
}
