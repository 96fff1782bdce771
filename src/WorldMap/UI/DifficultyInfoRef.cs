using UnityEngine;
using System.Collections.Generic;
using Common.Dungeon;
using Common;
using Common.Util;
using Common.FiniteStateMachine;
using Common.Quest;
using Common.ObjectManager;
using Common.UI.Elements;

using Common.EventManagement;
using Game.Audio;

namespace WorldMap.UI
{
	/// <summary>
	/// Script used to prefabs of the same name. Here is a sample hierarchy that uses this reference class.
	/// 
	///   DifficultyInfo
	///     Background
	///     Collapse Button
	///     LockedState
	///       CurrencyIconBig
	///         CurrencyAmount
	///     UnlockedState
	///     ExpandedState
	///       Header
	///       Body
	///       ExpandStarRatings
	/// 
	/// </summary>
	public class DifficultyInfoRef : MonoBehaviour
	{
		// Once reference of the DifficultyInfoRef
		// fsm is only initialized once.
		private FiniteStateMachine<DifficultyInfoRef, DungeonState> difficultyInfoFSM;
		/// <summary>
		/// Guards InitFsm so the state machine is built on the first SetData only; later calls
		/// reuse it and only transition.
		/// </summary>
		private bool isFSMInitialized = false;

		private int dungeonID;
		private DungeonDifficultyLevel difficultyLevel = null;
		private DungeonHighscoreLoader highscoreLoader;
		private DungeonInstance dungeonInstance;

		/// <summary>
		/// Used to collapse the Header of the Difficulty info widget.
		/// </summary>
		public UIButton collapseButton;

		/// <summary>
		/// The icon to display for the difficulty.
		/// </summary>
		public List<UISprite> difficultyIcons;

		/// <summary>
		/// The UI entity to stuff the Data into.
		/// If Common.UI.Elements.QuantityFacade under the same gameObject as the UILabel, the class is updated continously.
		/// </summary>
		public UILabel currencyAmount;

		/// <summary>
		/// List of GameObjects to activate based on the DungeonState.
		/// </summary>
		public StateObjectBinding[] gameObjectBindings;


		/// <summary>
		/// List used to show Friend's HighScore Entries.
		/// </summary>
		public Common.UI.NGUI.List.GenericList friends;

		/// <summary>
		/// List used to show Global's HighScore Entries.
		/// </summary>
		public Common.UI.NGUI.List.GenericList global;

		/// <summary>
		/// List used to show Expanded HighScore Entries.
		/// </summary>
		public Common.UI.NGUI.List.GenericList expanded;

		/// <summary>
		/// Font to use for number fields (the big numbers on screen).
		/// </summary>
		public UIFont numberFont;

		/// <summary>
		/// Quantity meter that is used to display legacy points.
		/// </summary>
		public Common.UI.Elements.QuantityMeter legacyPoints;

		/// <summary>
		/// The difficulty name.
		/// </summary>
		public GameObject header;

		public Common.UI.Elements.StarRatingDisplay starRating;
		public UILabel scoreLabel;
		public GameObject body;
		public UIButton expandStarRatingButton;
		public GameObject wingsRoot;

		public SoundEffectType clickEffectType;

		/// <summary>
		/// Handlers are wired once here, so SetData can be called repeatedly for different
		/// difficulties without stacking subscriptions.
		/// </summary>
		void Awake() {
			
			EventDelegate.Add(expandStarRatingButton.onClick, ExpandStarRating);

			EventDelegate.Add(collapseButton.onClick, Collapse);

			friends.OnFormatLabel += OnListLabelFormat;
			global.OnFormatLabel += OnListLabelFormat;
			expanded.OnFormatLabel += OnListLabelFormat;
			friends.OnExpand += OnExpand;
			global.OnExpand += OnExpand;

			Events.Instance.AddListener<DungeonEvent>(OnUpdatedDungeonScore);
			Common.ObjectManager.ObjectManagerHub.Instance.StarRatings.Dispatcher.AddListener<StarRatingsEvent>(OnStarRating);		

			// Turn off wings
			for(int i = 0; i < wingsRoot.transform.childCount; ++i) {
				wingsRoot.transform.GetChild(i).gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Sets up the DifficultyInfoView to display Highscore and quantity tallys to the user of the slected difficulty.
		/// </summary>
		/// <param name="dungeonId"></param>
		/// <param name="difficulty"></param>
		/// <param name="dungeonInstance"></param>
		public void SetData(int dungeonId, DungeonDifficultyLevel difficulty, DungeonInstance dungeonInstance) {
			expanded.gameObject.SetActive(false);

			// The ID is stored before the null check, so a null difficulty leaves the new dungeon
			// ID with the previous difficulty and state.
			this.dungeonID = dungeonId;
			difficultyLevel = difficulty;
			if (difficultyLevel == null) return;
			
			// Called before dungeonInstance is stored; the field still points at the previous
			// instance until the next line.
			UpdateHighscores(dungeonInstance);

			this.dungeonInstance = dungeonInstance;
			UpdateData();
			// A pending request for the previous difficulty is cancelled so its late callback
			// cannot fill the lists with stale scores.
			if (highscoreLoader != null) highscoreLoader.CancelRequest();
			// Empty lists clear the old entries right away; TrimAndFillData pads them to
			// maxEntries while the new request is in flight.
			HighscoreLoadFinished(new List<HighscoreEntry>(), new List<HighscoreEntry>());
			LoadHighscores();
			UpdateQuantitiesView();
			UpdateWingStars(dungeonInstance);
		}

		// Updates the "wings" of the six trials
		private void UpdateWingStars(DungeonInstance dungeonInstance) {
			for (int i = 0; i < wingsRoot.transform.childCount; ++i) {
				// Children past the trial count are hidden, so a dungeon with 4 trials and 6 wing
				// children shows wings 0 to 3 only.
				if (i < dungeonInstance.GetTrialCount()) {
					Transform childTransform = wingsRoot.transform.GetChild(i);
					GameObject trialRoot = childTransform.gameObject;
					trialRoot.SetActive(true);

					// Only the first StarRatingDisplay and first UILabel under each wing are
					// written, so the display and reward label must come first in the hierarchy.
					StarRatingDisplay[] starRatingDisplays = trialRoot.GetComponentsInChildren<StarRatingDisplay>(true);
					if (starRatingDisplays.Length > 0) {
						int stars = dungeonInstance.GetStars(i);
						starRatingDisplays[0].Set(stars);
					}

					UILabel[] rewardLabels = trialRoot.GetComponentsInChildren<UILabel>(true);
					if (rewardLabels.Length > 0) {
						string rewardText = DungeonUtil.GetMaxRewardQuantityString(dungeonID, i);
						rewardLabels[0].text = rewardText;
					}
				}
				else {
					Transform childTransform = wingsRoot.transform.GetChild(i);
					GameObject trialRoot = childTransform.gameObject;
					trialRoot.SetActive(false);
				}
			}			
		}

		// Invoked when we set a new highscore
		void OnUpdatedDungeonScore(DungeonEvent e) {
			// Events for other dungeons are ignored; only the dungeon ID is compared, not the
			// difficulty.
			if (dungeonID == e.GetInstance().GetId()) {
				if (e.EventType == DungeonEventType.HighscoreUpdated) {
					UpdateHighscores(e.GetInstance());
				}
			}
		}

		// Invoked when a new star rating has been detected
		void OnStarRating(StarRatingsEvent e) {
			if (e.EventType == StarRatingsEventType.StarRatingsUpdated) {
				if (dungeonInstance != null) {
					UpdateHighscores(dungeonInstance);
					UpdateWingStars(dungeonInstance);
				}
			}
		}

		// Updates the highscore amount, as well as star ratings for each dungeon
		private void UpdateHighscores(DungeonInstance dungeonInstance) {
			// Without a personal best the score label and stars are reset to zero.
			if (!dungeonInstance.HasHighScore()) {
				scoreLabel.text = TextUtil.GetDungeonScoreText(0);
				starRating.Set(0);
				return;
			}

			scoreLabel.text = TextUtil.GetDungeonScoreText(dungeonInstance.personalBest.GetScore());
			starRating.Set(dungeonInstance.GetNumberOfStars());
		}

		/// <summary>
		/// Updates the quantity display for the number of legacy points one requires to unlock this difficulty.
		/// </summary>
		private void UpdateQuantitiesView() {
			// set the amount needed for legacy points
			legacyPoints.quantity = new Common.UI.Elements.QuantityFacade(Common.UI.Elements.QuantityFacade.Type.Legacy_Points,
				difficultyLevel.unlockScore, difficultyLevel.unlockScore);
			// Refresh, default look and layout run in this order after assigning the new facade so
			// the meter redraws with the new amount.
			legacyPoints.RefreshValues();
			legacyPoints.SetDefaultLookForQuantity();
			legacyPoints.DoLayout();
		}

		/// <summary>
		/// Called by the generic lists when their entries should be shown expanded.
		/// Copies the entries into the expanded list and shows it.
		/// </summary>
		/// <param name='list'>
		/// List whose entries should be expanded.
		/// </param>
		private void OnExpand(Common.UI.NGUI.List.GenericList list) {
			list.CopyDataToList(expanded);
			// Expanded is pushed as a new state, so Collapse can revert to whichever state was
			// active before.
			difficultyInfoFSM.ChangeState(DungeonState.Expanded);
			PlayClickSound();
		}

		/// <summary>
		/// Callback to collapse the Generic List that is displaying
		/// the entries for a particular dungeon.
		/// </summary>
		private void Collapse() {
			difficultyInfoFSM.RevertToPrevious();
			PlayClickSound();
		}

		// toggles active on and off to view all 6 star rating displays
		private void ExpandStarRating() {
			// The same button toggles: entering the star view pushes the state, pressing again
			// reverts to the previous one.
			if(difficultyInfoFSM.GetCurrentState() != DungeonState.ExpandedStarRating) {
				difficultyInfoFSM.ChangeState(DungeonState.ExpandedStarRating);
			}
			else {
				difficultyInfoFSM.RevertToPrevious();
			}
			PlayClickSound();
		}

		/// <summary>
		/// Gets the cost associated with this difficulty.
		/// </summary>
		/// <returns>
		/// The cost.
		/// </returns>
		public int GetCost() {
			return difficultyLevel.unlockScore;
		}

		/// <summary>
		/// Diuglculty Int Value
		/// </summary>
		/// <returns>The difficulty.</returns>
		public int GetDifficulty() {
			return difficultyLevel.id;
		}


		/// <summary>
		/// Updates the display of the UI.
		/// </summary>
		private void UpdateData() {
			if (!isFSMInitialized) {
				InitFsm();
			}
			UpdateState();	
		}

		/// <summary>
		/// Attempts to highscore data from server.
		/// </summary>
		private void LoadHighscores() {
			highscoreLoader = new DungeonHighscoreLoader(dungeonID, difficultyLevel.id);
			// Requests entries 0 to 20; each list then trims the result to its own maxEntries.
			highscoreLoader.Load(HighscoreLoadFinished, 0, 20);
		}

		/// <summary>
		/// Callback method that is invoked when Highscore object has received data from the Server.
		/// </summary>
		/// <param name='globalHighscores'>
		/// Global highscores from the server.
		/// </param>
		/// <param name='friendHighscores'>
		/// Friend highscores from the server.
		/// </param>
		private void HighscoreLoadFinished(List<HighscoreEntry> globalHighscores, List<HighscoreEntry> friendHighscores) {
			AddHighscoresToList(friends, friendHighscores, "GUI_HIGHSCORES_FRIENDS_HEADER_L1");
			AddHighscoresToList(global, globalHighscores, "GUI_HIGHSCORES_GLOBAL_HEADER_L1");
			// Clearing the loader marks no request as pending, so OnDestroy and SetData skip
			// cancelling it.
			highscoreLoader = null;
		}

		private void AddHighscoresToList(Common.UI.NGUI.List.GenericList list, List<HighscoreEntry> scores, string locaKey) {
			list.SetHeaderData(HighscoreUtil.CreatePlayerRow(locaKey));
			list.SetData(HighscoreUtil.TrimAndFillData(scores, list.maxEntries));
		}

		/// <summary>
		/// Callback method that will change the look of the UILabel.
		/// </summary>
		private void OnListLabelFormat (int index, int key, int state, UILabel label, string name) {
			
			// Index is the column of a highscore row; state 1 highlights the row in yellow.
			switch (index) {
			case 0: // ranking
				
				label.color = ColorUtil.NGUI_GOLD;
				label.fontSize = 18;
				label.maxLineCount = 1;
				label.overflowMethod = UILabel.Overflow.ClampContent;
				break;
			case 2: // score
				
				label.bitmapFont = numberFont;
				label.effectStyle = UILabel.Effect.Shadow;
				label.effectDistance = Vector2.one;
				
				label.color = (state == 1)
					? ColorUtil.NGUI_YELLOW
						: Color.white;
				break;
			default: // player
				
				label.color = (state == 1)
					? ColorUtil.NGUI_YELLOW
						: Color.white;
				break;
			}
		}

		/// <summary>
		/// Updates the state of the difficulty icon.
		/// </summary>
		private void UpdateState() {
			
			if (Common.ObjectManager.ObjectManagerHub.Instance.DungeonManager.IsUnlockedDifficulty(dungeonID, difficultyLevel)) {
				difficultyInfoFSM.ChangeState(DungeonState.Unlocked);
			} else {
				difficultyInfoFSM.ChangeState(DungeonState.Locked);
			}
		}



		#region Finiite State Machine Implementation
		
		/// <summary>
		/// Initializes the fsm.
		/// </summary>
		private void InitFsm() {
			// The initial state is Locked; UpdateState transitions right after, so an unlocked
			// difficulty passes through Locked first.
			difficultyInfoFSM = new FiniteStateMachine<DifficultyInfoRef, DungeonState> (this);
			
			FSMState<DifficultyInfoRef, DungeonState> locked = difficultyInfoFSM.AddState (new LockedState());
			FSMState<DifficultyInfoRef, DungeonState> unlocked = difficultyInfoFSM.AddState (new UnlockedState());
			FSMState<DifficultyInfoRef, DungeonState> expanded = difficultyInfoFSM.AddState (new ExpandedState());
			FSMState<DifficultyInfoRef, DungeonState> expandedStarRatings = difficultyInfoFSM.AddState (new ExpandedStarRatings());
			
			difficultyInfoFSM.SetInitialState (DungeonState.Locked);
			isFSMInitialized = true;
		}
		#endregion


		
		/// <summary>
		/// Destroy object, remove all the delegates.
		/// </summary>
		void OnDestroy() {
			if (highscoreLoader != null) {
				highscoreLoader.CancelRequest();
			}
			// OnFormatLabel and the button delegates stay attached; they share this object's
			// lifetime.
			friends.OnExpand -= OnExpand;
			global.OnExpand -= OnExpand;

			Events.Instance.RemoveListener<DungeonEvent>(OnUpdatedDungeonScore);
			Common.ObjectManager.ObjectManagerHub.Instance.StarRatings.Dispatcher.RemoveListener<StarRatingsEvent>(OnStarRating);
		}

		private void PlayClickSound() {
			AudioSource audio = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(clickEffectType, Vector3.zero, SoundChannelType.UI);
		}
	}
}
