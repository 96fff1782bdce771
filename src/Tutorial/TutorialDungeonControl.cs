/*
 * Runs the tutorial dungeon's opening sequence, from loading through hero choice to handing
 * control to the player. Start locks gameplay with tutorial action keys, hides the regular HUD and
 * shows a curtain. Once the preloader reports warm-up, LateUpdate opens the intro dialog. From
 * there, each dialog's Destroyed event on the UI dispatcher starts the next step: intro speech
 * with the two heroes, hero selection, intro cutscene animation, then a camera tween.
 * EnableControls is the shared end point, reached when the tween finishes or straight from the
 * skip button; it unlocks input, points billboards at the gameplay camera and brings back the HUD.
 * After that, LateUpdate waits for the hero's first move to retire the joystick hint.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Core;
using Game.Core.CameraBehaviour;
using Game.FX;
using Common.Hero;
using Common.Item;
using Common.ObjectManager;
using Common.UI;
using Common.UI.NGUI;
using Game.Gameplay;
using Game.NPC;
using Common.EventManagement;
using Game.Audio;
using UIManagement;
using Game.UI;
using Common.UI.Dialogs;
using Common.Util;
using Common.Tracking;
using Blueprint.Factory;
using StringKeys = Loca.StringKeys;
using LocaUtil = Common.Util.LocaUtil;
using Vector3 = UnityEngine.Vector3;
using Game.UI.HUDElements;

namespace Tutorial
{
	public class TutorialDungeonControl : MonoBehaviour
	{
		public float tweenTime = 2f;

		/// <summary>
		/// Prefab whose PlayerController.model is copied twice by CreateHeroModel, once for each
		/// hero spot.
		/// </summary>
		public GameObject heroModel;

		public GameObject introCutscene;
		public GameObject tweenCamera;
		public GameObject monsterCamera;
	
		/// <summary>
		/// Do this only once for our current billboards implementation. Replace with once per character per level loaded if necessary. This
		/// is needed because we need to connect to the exact camera the billboards are using on all platforms since they are all different.
		/// </summary>
		public bool saveBillboards = false;
		/// <summary>
		/// Billboards whose camera SetBillboardCamera swaps: to the tween or monster camera during
		/// the intro, then to the gameplay camera in EnableMainCamera.
		/// </summary>
		public Billboard[] billboards;
		
		public AnimationCurve camCurve;
		
		/// <summary>
		/// Local position of the player's chat-bubble anchor during the intro; SetupPlayerModels
		/// saves the real one in originalLabelAnchorPos and StartIntroCutScene puts it back.
		/// </summary>
		public Vector3 tempLabelAnchorPos;
		Vector3 originalLabelAnchorPos;

		public SoundTriggers helloSound;
		public SoundEffectType playerWonderingClip;
		public SoundEffectType playerSadClip;
		public SoundEffectType playerSelectedClip;
		public SoundEffectType letsGoEffect;
		
		/// <summary>
		/// Bubble offset HeroSays uses when it is called with normalOffset false.
		/// </summary>
		public Vector2 lowBubbleOffset;

		public GameObject femaleSpot;
		public Texture femaleFaceTexture;
		
		public GameObject maleSpot;
		public Texture maleFaceTexture;

		public ModelSwitchControl modelSwitchControl;

		public TutorialIntroSpeeches tutorialIntroSpeeches;

		/// <summary>
		/// Curtain colour set in Start while loading; curtainClear replaces it in SpawnIntroMovie.
		/// </summary>
		public Color curtainInit;
		public Color curtainClear;

		private GameObject playerModel;
		private Hero hero;
		private Hero femaleHero;
		private Hero currentHero;
		private GameObject femaleModel;
		private GameObject maleModel;
		private GameObject heroModelInstance;
		private SfxManager sfxManager;
	
		private SpeechBubbleController currentSpeech;

		/// <summary>
		/// Substituted for the PlayerAdress placeholder in HeroSays texts; it stays empty unless
		/// SetPlayerAdress is called.
		/// </summary>
		private string playerName = string.Empty;
		private Vector2 originalSpeechBubbleOffset = Vector2.zero;

		private TutorialManager tutorialManager;
		/// <summary>
		/// Makes the warm-up block in LateUpdate run a single time.
		/// </summary>
		private bool playerSpawned;
		/// <summary>
		/// When true, closing the intro speech doesn't go on to hero selection in
		/// IntroSpeechDestroyed.
		/// </summary>
		public bool introSpeechSkipped = false;
	
		private TouchJoystick touchJoystick;
		/// <summary>
		/// Set by ResetJoyStick; once true, LateUpdate stops checking for the first move.
		/// </summary>
		private bool joyStickFinishedChecking;
	
		private string lowBubbleAnchorName = "Anchor - ChatBubble";
		/// <summary>
		/// World distance the player must get from the start spot before the first-move step in
		/// LateUpdate runs.
		/// </summary>
		public float joystickDiff = 10f;
		private Transform playerTransform;
		public Transform levelExit;

		/// <summary>
		/// Pixel offsets from the HUD slot that EnableControls pins the joystick widget to.
		/// </summary>
		public Vector2 joystickPos = new Vector2(160f, 160f);
		private InputManager inputManager;
		public AnimationClip turnLeftAnimation;
		public AnimationClip turnRightAnimation;

		public float leftTurnDelay;
		public float rightTurnDelay;

		/// <summary>
		/// NPCs found when warm-up finishes; EnableControls hands them to the nav arrow.
		/// </summary>
		private List<Transform> monsterTransforms = new List<Transform>();

		public BehaviourStateObject classFlagsAnimation;
		public AudioClip cheerFemale;
		public AudioClip cheerMale;

		private bool preloadingWarmupFinished;
		private bool introMoviePlayed;
		private GameObject currentTweenCamera;
		/// <summary>
		/// Set by Skip so the selection cheers and the delayed HeroSaysNo line are left out.
		/// </summary>
		private bool blockTweenSounds;

		private void Awake()
		{
			// Runs in Awake so the flag is set before any Start in the scene.
			ObjectManagerHub.Instance.pContent.SetValue(true);
		}

		public GameObject orkMover;

		private void Start()
		{
			// SkipFloorFunctions reaches this instance through its static field.
			SkipFloorFunctions.curTutControl = this;
			SoundTriggers.delayOnReducedTimeScale = true;
		
			TutorialManager tutorialManager = ObjectManagerHub.Instance.TutorialManager;
			this.tutorialManager = tutorialManager;
			tutorialManager.SetActive(true);
			// These keys block or hide parts of gameplay; in this class EnableControls later
			// removes only the intro lock, settings hide and stick hide, so the rest stay set.
			tutorialManager.AddActiveKey(ActionKey.TutorialIntroLock);
			tutorialManager.AddActiveKey(ActionKey.TutorialBlockMainSkill);
			tutorialManager.AddActiveKey(ActionKey.TutorialBlockOtherSkills);
			tutorialManager.AddActiveKey(ActionKey.TutorialBlockDodge);
			tutorialManager.AddActiveKey(ActionKey.TutorialBlockAttack);
			tutorialManager.AddActiveKey(ActionKey.TutorialHideDodge);
			tutorialManager.AddActiveKey(ActionKey.TutorialSettingsButtonHide);
		
			tutorialManager.AddActiveKey(ActionKey.TutorialHideSellButton);
			tutorialManager.AddActiveKey(ActionKey.TutorialLockInventory);

			InputManager inputManager = GameManagerBase.GetInstance().InputManager;
			this.inputManager = inputManager;
		
			SfxManager sfxManager = ObjectManagerHub.Instance.SFXM;
			this.sfxManager = sfxManager;

			// Needs at least two alive heroes; see SetupPlayerModels.
			SetupPlayerModels();
		
			// The curtain dialog's sprite is driven through introCutscene's colour proxy, so the
			// cutscene can animate it.
			GameObject imageDialog = UIExtension.ShowDialog(this,
				DIALOG_TYPE.TUTORIAL_INTRO_CURTAIN, gameObject);
			introCutscene.GetComponent<SpriteColorProxy>().sprite = imageDialog.GetComponentInChildren<UISprite>();
			introCutscene.GetComponent<SpriteColorProxy>().color = curtainInit;
		
			// Both listeners get every dialog event and filter by type themselves.
			UIManager().Dispatcher.AddListener<DialogEvent>(
					new Events.EventDelegate<DialogEvent>(OnIntroDialogDestroyed));
			UIManager().Dispatcher.AddListener<DialogEvent>(
					new Events.EventDelegate<DialogEvent>(OnSideMenuDialogEvent));
		
			UIManager().CloseDialog(DIALOG_TYPE.GAME_UI, string.Empty);
			UIManager().CloseDialog(DIALOG_TYPE.HERO_HUD, string.Empty);
			ObjectManagerHub.Instance.TutorialManager
				.AddActiveKey(ActionKey.TutorialStickHide);

			// Gathers distinct NPC blueprint ids from both spawner kinds; the set drops repeats,
			// so three spawners of one NPC give one id.
			HashSet<int> npcIDs = new HashSet<int>();
		
			NPCSpawner[] npcSpawners = UnityEngine.Object.FindObjectsOfType<NPCSpawner>();

			foreach (var npcSpawner in npcSpawners)
			{
				BlueprintBase blueprint = ObjectManagerHub.Instance.Static.
					NPCFactory.GetBlueprint(npcSpawner.NPCToSpawn);
				npcIDs.Add(blueprint.id);
			}
		
			EnemySpawn[] enemySpawns = UnityEngine.Object.FindObjectsOfType<EnemySpawn>();

			foreach (var npcSpawn in enemySpawns)
			{
				npcIDs.Add(ObjectManagerHub.Instance.Static.NPCFactory.GetBlueprint(npcSpawn.NPCToSpawn).
					id);
			}
			
			DungeonMaster.EnumerateNpcIds(npcIDs);

			// The colour effect runs only at high quality or above.
			tweenCamera.GetComponent<AmplifyColorEffect>().enabled = QualityManager.qualityLevel >= QualityManager.QualityLevel.HighQuality;
			monsterCamera.GetComponent<AmplifyColorEffect>().enabled = QualityManager.qualityLevel >= QualityManager.QualityLevel.HighQuality;
		
			Camera camera = tweenCamera.GetComponent<Camera>();
			QualityManager.ApplyCullingMask(camera);
			
			Events.Instance.AddListener<PreloaderEvent>(
				new Events.EventDelegate<PreloaderEvent>(OnPreloadingWarmupFinished));

			ObjectManagerHub.Instance.SFXM.LoadMonsterPack(
				MonsterSoundGroup.SwampBoss);

			UIManager m = UIManager();
			GameObject parentGameObject = gameObject;
			// The statement dialog is closed again in OnDestroy.
			var dialog = m.ShowDialog(DIALOG_TYPE.TUTORIAL_STATEMENT, parentGameObject, true, string.Empty, false);
		}
	
		
		/// <summary>
		/// Registered from Start until EnableControls: a full-size side menu is forced to
		/// settings-only, a small one back to no state.
		/// </summary>
		void OnSideMenuDialogEvent(DialogEvent e)
		{
			if (e.GetDialogType() == DIALOG_TYPE.SIDE_MENU_DIALOG)
			{
				if (e.EventType == DialogEventType.FullSize)
				{
					SideMenuController.ForceState(SideMenuController.State.SettingsOnly);
				}

				if (e.EventType == DialogEventType.SmallSize)
				{
					SideMenuController.ForceState(SideMenuController.State.None);
				}
			}
		}
		
		/// <summary>
		/// Only the intro dialog's Destroyed event goes on, and the listener removes itself so this
		/// runs once. It opens the hero speech, starts ambient and tutorial music at 0.4 volume,
		/// and shows the skip and cutscene dialogs.
		/// </summary>
		private void OnIntroDialogDestroyed(DialogEvent dialogEvent)
		{
			if (dialogEvent.GetDialogType() == DIALOG_TYPE.INTRO_DIALOG)
			{
				if (dialogEvent.EventType == DialogEventType.Destroyed)
				{
					UIManager().Dispatcher.RemoveListener<DialogEvent>(
						new Events.EventDelegate<DialogEvent>(OnIntroDialogDestroyed));
					
					tutorialManager.TrackFunnelEvent(Funnel.Tutorial_Intro,
						FunnelEvent.intro_completed);
					HeroDialogBegins();
					
					if (GameManagerBase.GetInstance() != null)
					{
						GameManagerBase.GetInstance().floorParams.SetupAmbient(
							ObjectManagerHub.Instance.CameraControl.gameObject);
					}
					ActivateBgMusic();
					SetMusicVolume(0.4f);
					
					tutorialManager.TrackFunnelEvent(Funnel.Tutorial_Intro,
						FunnelEvent.hero_cutscene_start);

					var skipObj = UIManager().ShowDialog(
						DIALOG_TYPE.TUTORIAL_SKIP, gameObject, true, string.Empty, false);
					UIAdvancedButton skipButton = skipObj.GetComponentInChildren<UIAdvancedButton>();
					// Skip can end the intro at any point from here on.
					EventDelegate.Add(skipButton.onClick, Skip);
					
					var cutSceneObj = UIManager().ShowDialog(
						DIALOG_TYPE.TUT_CUTSCENE_UI, gameObject, true, string.Empty, false);
					// Kept so EnableControls can fade it out before loading the HUD.
					cutSceneUI = cutSceneObj.GetComponent<CutsceneUI>();
				}
			}
		}
	
		/// <summary>
		/// Touches only sources playing tutorial music. A value of 0 fades over 4 seconds through
		/// FadeIn(false); any other value, such as 0.4, is written straight to the volume.
		/// </summary>
		void SetMusicVolume(float value)
		{
			SoundChannel soundChannel =
				ObjectManagerHub.Instance.SFXM.GetChannel(
					SoundChannelType.Music);
			foreach (var source in soundChannel.sources)
			{
				var audioSourceControl = source.GetComponent<AudioSourceControl>();
				if (audioSourceControl.bgMusicType == SoundEffectType.MusicTutorial)
				{
					if (value == 0)
					{
						audioSourceControl.fadeSecs = 4.0f;
						audioSourceControl.FadeIn(false);
					}
					else
					{
						source.volume = value;
					}
				}

			}
		}
	
		/// <summary>
		/// Hides both spots, hides the real player object and keeps it from dying, then builds one
		/// display model per hero and queues their turn tweens.
		/// </summary>
		private void SetupPlayerModels()
		{
			femaleSpot.SetActive(false);
			maleSpot.SetActive(false);
		
			playerModel = PlayerExtension.GetPlayerObject(this);
			playerModel.SetActive(false);
		
			playerModel.GetComponent<CombatController>().stayAlive = true;
			
			originalLabelAnchorPos = GetLabelAnchor().localPosition;
			
			GetLabelAnchor().localPosition = tempLabelAnchorPos;
		
			List<Hero> heroList = ObjectManagerHub.Instance.HeroManager.GetAliveHeroes();
		
			// Index 0 becomes the male hero and index 1 the female; a list with fewer than two
			// alive heroes throws here.
			hero = heroList[0];
			femaleHero = heroList[1];

			ObjectManagerHub.Instance.SFXM.ApplyHeroCurrentVoice(femaleHero.GetGender(), femaleHero.GetVoice());
		
			// Each model gets the copied hero prefab with that hero's look applied, placed on its
			// spot.
			maleModel = CreateHeroModel(hero, maleSpot);
			femaleModel = CreateHeroModel(femaleHero, femaleSpot);
			
			SetupTween(maleModel, -70, "SetToMale", turnLeftAnimation, leftTurnDelay);
			SetupTween(femaleModel, 70, "SetToFemale", turnRightAnimation, rightTurnDelay);
		}

		/// <summary>
		/// Turns the model away by rotY now and queues a tween back to its spot pose. Example: spot
		/// yaw 180 and rotY -70 give a start yaw of 250 and a target of 180; rotY 70 starts at 110.
		/// </summary>
		void SetupTween(GameObject model, float rotY, string triggerFunction, AnimationClip turnClip, float delay)
		{
			// The startup pose is reversed because we're thinking about it from the player's perspective.
			Vector3 tempRot = model.transform.rotation.eulerAngles;
			tempRot.y -= rotY;
			model.transform.rotation = Quaternion.Euler(tempRot);
		
			// Both tweens and RotateHero helpers start when the fourth speech (index 3) is shown
			// by NextSpeech.
			TutorialIntroSpeeches.IntroSpeech introSpeech = tutorialIntroSpeeches.speeches[3];
			
			TweenRotation tweenRotation = model.AddComponent<TweenRotation>();
			tweenRotation.enabled = false;
			// The tween lasts as long as the turn clip, so the rotation matches the animation.
			tweenRotation.duration = turnClip.length;
			tweenRotation.delay = delay;
			tweenRotation.from = model.transform.rotation.eulerAngles;
			tweenRotation.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
			Vector3 targetRot = model.transform.rotation.eulerAngles;
			targetRot.y += rotY;
			tweenRotation.to = targetRot;
			introSpeech.enableBehaviours.Add(tweenRotation);
		
			RotateHero rotateHero = model.AddComponent<RotateHero>();
			rotateHero.enabled = false;
			rotateHero.delay = delay;
			rotateHero.triggerFunction = triggerFunction;
			introSpeech.enableBehaviours.Add(rotateHero);
		}
	
		/// <summary>
		/// The copy goes to layer 17 and uses the animator controller from modelSwitchControl.
		/// </summary>
		private GameObject CreateHeroModel(Hero h, GameObject spot)
		{
			GameObject m = Object.Instantiate(heroModel.GetComponent<PlayerController>().model) as GameObject;
			m.name = h.GetName();
			h.UpdateModel(m);

			MeshUtil.SetLayerRecursively(m.transform, 17);
		
			m.GetComponent<Animator>().runtimeAnimatorController = modelSwitchControl.animatorController;
	
			m.transform.position = spot.transform.position;
			m.transform.rotation = spot.transform.rotation;
			
			return m;
		}
	
		/// <summary>
		/// Looked up by name each time; Transform.Find returns null if the child is missing.
		/// </summary>
		private Transform GetLabelAnchor()
		{
			return playerModel.transform.Find(lowBubbleAnchorName);
		}
	
		/// <summary>
		/// Three separate jobs each frame: the one-time start after warm-up, the first-move check,
		/// and keeping billboards on the active intro camera.
		/// </summary>
		private void LateUpdate()
		{
			if (!playerSpawned)
			{
				if (preloadingWarmupFinished)
				{
					// Disable the gameplay camera, so we dont hear the gameplay ost play
					CameraControl gameplayCamera = ObjectManagerHub.Instance.CameraControl;
					// The gameplay camera stays off until EnableMainCamera.
					gameplayCamera.camera.enabled = false;
					SpawnIntroMovie();

					var npcCombatControllers = FindObjectsOfType<NPCCombatController>();
					foreach (var npcCombatController in npcCombatControllers)
					{
						monsterTransforms.Add(npcCombatController.transform);
					}
					
					playerSpawned = true;
				}
			}

			if (touchJoystick == null)
			{
				// Fetched lazily because the joystick may not exist yet when Start runs.
				touchJoystick = inputManager.GetTouchJoystick();
			}
			else if (!joyStickFinishedChecking)
			{
				// playerTransform is only set in EnableControls, so this check waits until
				// controls are on.
				if (playerTransform != null)
				{
					if (playerModel != null)
					{
						// Distance between the start spot and the player now; above joystickDiff
						// (10 by default) counts as the first move.
						Vector3 sub = playerTransform.position - playerModel.transform.position;
						if (sub.magnitude > joystickDiff)
						{
							tutorialManager.TrackFunnelEvent(Funnel.Tutorial_Dungeon,
								FunnelEvent.hero_moved);
							// ResetJoyStick sets joyStickFinishedChecking, so this block runs at
							// most once.
							ResetJoyStick();
							HintStatementUI.FadeOutDialog();
							// 0 makes SetMusicVolume fade the tutorial music out.
							SetMusicVolume(0f);
							
							Hero heroCopy = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
							EquipableItem[] wornEquipment = heroCopy.GetEquippedItems();
							// If equipment index 9 holds an item, it is moved into the right-hand
							// slot in place of what was there.
							EquipableItem currentLeftItem = wornEquipment[9];
							if (currentLeftItem != null)
							{
								Common.Item.EquipableItem previousMainHandItem = heroCopy.Unequip(
									Common.Hero.ITEM_SLOT.RIGHTHAND, true, false);
								heroCopy.Equip(currentLeftItem, Common.Hero.ITEM_SLOT.RIGHTHAND, true);
							}
						}
					}
				}
			}

			// Until the main camera takes over, billboards follow whichever intro camera is
			// active; tweenCamera wins when both are on.
			if (!introMoviePlayed)
			{
				if (tweenCamera.activeSelf && currentTweenCamera != tweenCamera)
				{
					currentTweenCamera = tweenCamera;
					SetBillboardCamera(currentTweenCamera);
				}
				else if (monsterCamera.activeSelf && currentTweenCamera != monsterCamera)
				{
					currentTweenCamera = monsterCamera;
					SetBillboardCamera(currentTweenCamera);
				}
			}
		}

		/// <summary>
		/// Expects billboards to be filled; see OnDrawGizmos.
		/// </summary>
		private void SetBillboardCamera(GameObject camera)
		{
			foreach (var billboard in billboards)
			{
				billboard.cameraTransform = camera.transform;
			}
		}
	
		/// <summary>
		/// Joystick can get reset from multiple places
		/// </summary>
		private void ResetJoyStick()
		{
			// Sets the flag even when there is no joystick yet, so later checks stop either way.
			joyStickFinishedChecking = true;
			if (touchJoystick != null)
			{
				touchJoystick.SetHintEnabled(false);
				touchJoystick.GetComponent<UIWidget>().enabled = false;
			}
		}
	
		/// <summary>
		/// The intro dialog's destruction is what OnIntroDialogDestroyed waits for.
		/// </summary>
		private void SpawnIntroMovie()
		{
			GameObject hud = UIExtension.ShowDialog(this,
				DIALOG_TYPE.INTRO_DIALOG, gameObject);
			introCutscene.GetComponent<SpriteColorProxy>().color = curtainClear;
			
			tutorialManager.TrackFunnelEvent(Funnel.Tutorial_Intro,
				FunnelEvent.intro_start);
		}

	
		/// <summary>
		/// Ends the intro at once: clears speech, closes intro dialogs, stops the cutscene and ork
		/// mover, then jumps to EnableControls without the camera tween.
		/// </summary>
		void Skip()
		{
			blockTweenSounds = true;
		
			PlayerExtension.GetSpeechBubbleController(this).Clear();
		
			tutorialIntroSpeeches.Clear();
			
			UIManager().CloseDialog(DIALOG_TYPE.TUTORIAL_INTRO_SPEECH, string.Empty);
		
			UIManager().CloseDialog(DIALOG_TYPE.TUTORIAL_INTRO_CURTAIN, string.Empty);

			introCutscene.animation.Stop();
			orkMover.SetActive(false);
			AutoDestruct.ClearAll();
			
			if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(
					DIALOG_TYPE.TUTORIAL_START))
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.TUTORIAL_START, string.Empty);
			}
			
			if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(
					DIALOG_TYPE.TUTORIAL_SELECTHERO))
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.TUTORIAL_SELECTHERO, string.Empty);
			}
		
			EnableControls();
		}
	
		/// <summary>
		/// Removes itself after the speech dialog's Destroyed event; unless introSpeechSkipped is
		/// set, it refreshes alive heroes and always picks the male hero.
		/// </summary>
		private void IntroSpeechDestroyed(DialogEvent dialogEvent)
		{
			if (dialogEvent.GetDialogType() == DIALOG_TYPE.TUTORIAL_INTRO_SPEECH)
			{
				if (dialogEvent.EventType == DialogEventType.Destroyed)
				{
					UIManager().Dispatcher.RemoveListener<DialogEvent>(
						new Events.EventDelegate<DialogEvent>(IntroSpeechDestroyed));
					
					if (!introSpeechSkipped)
					{
						ObjectManagerHub.Instance.HeroManager.UpdateAliveHeroes();
						MaleSelect();
					}
				}
			}
		}
		
		/// <summary>
		/// Index of the next speech whose behaviours NextSpeech will enable.
		/// </summary>
		private int speechIndex;

		/// <summary>
		/// The hero dialog: the two heroes step forward and the intro speech opens over them. Each
		/// tap goes on to the next speech, whose behaviours start (the heroes turn); after the last
		/// one, or at its skip, the speech closes and IntroSpeechDestroyed selects the hero.
		/// </summary>
		private void HeroDialogBegins()
		{
			maleSpot.SetActive(true);
			femaleSpot.SetActive(true);
			UIManager().Dispatcher.AddListener<DialogEvent>(
				new Events.EventDelegate<DialogEvent>(IntroSpeechDestroyed));
			GameObject speech = UIManager().ShowDialog(DIALOG_TYPE.TUTORIAL_INTRO_SPEECH, gameObject, true, string.Empty, false);
			TutorialSpeechUI speechUI = speech.GetComponent<TutorialSpeechUI>();
			speechUI.speeches = tutorialIntroSpeeches;
			EventDelegate.Add(speechUI.tapToContinue.onClick, NextSpeech);
			EventDelegate.Add(speechUI.skip.onClick, CloseSpeech);
			speechIndex = 0;
			NextSpeech();
		}

		/// <summary>
		/// With N speeches, the call from HeroDialogBegins enables speech 0; each tap enables the
		/// next, and the Nth tap finds speechIndex equal to N and closes the dialog.
		/// </summary>
		private void NextSpeech()
		{
			if (speechIndex >= tutorialIntroSpeeches.speeches.Count)
			{
				CloseSpeech();
				return;
			}
			foreach (Behaviour behaviour in tutorialIntroSpeeches.speeches[speechIndex++].enableBehaviours)
			{
				behaviour.enabled = true;
			}
		}

		/// <summary>
		/// Closing fires the Destroyed event that IntroSpeechDestroyed handles.
		/// </summary>
		private void CloseSpeech()
		{
			UIManager().CloseDialog(DIALOG_TYPE.TUTORIAL_INTRO_SPEECH, string.Empty);
		}

		private void SetPlayerAdress(string value)
		{
			playerName = value;
		}
		
		void FemaleSelect()
		{
			currentHero = femaleHero;
			HeroSelected(femaleModel);
		}
	
		void MaleSelect()
		{
			currentHero = hero;
			HeroSelected(maleModel);
		}

		/// <summary>
		/// Plays both cheers from the male spot unless Skip ran, sets the chosen hero's voice,
		/// places the player model and goes on to the cutscene.
		/// </summary>
		private void HeroSelected(GameObject model)
		{
			if (!blockTweenSounds)
			{					
				AudioSource source = sfxManager.PlayManagedSound(
					cheerFemale, maleSpot.transform.position, SoundChannelType.UI);
				AudioSource source1 = sfxManager.PlayManagedSound(
					cheerMale, maleSpot.transform.position, SoundChannelType.UI);
			}
			sfxManager.ApplyHeroCurrentVoice(currentHero.GetGender(), currentHero.GetVoice());

			SetupPlayerModel(model, currentHero.GetID());
		
			OnSelectButtonClicked();
		}
	
		void SetupPlayerModel(GameObject genderModel, int newHeroId)
		{
			modelSwitchControl.femaleModel = femaleModel;
			modelSwitchControl.maleModel = maleModel;
			modelSwitchControl.selectedModel = genderModel;
			modelSwitchControl.newHeroId = newHeroId;
			
			maleModel.GetComponent<Animator>().SetTrigger("Dance");
			femaleModel.GetComponent<Animator>().SetTrigger("Dance");

			// Whichever hero doesn't match newHeroId is treated as unselected; its voice is
			// applied, and HeroSaysNo sets the current hero's voice again before speaking.
			Hero unselectedHero = femaleHero.GetID() == newHeroId
				? hero
				: femaleHero;
			sfxManager.ApplyHeroCurrentVoice(unselectedHero.GetGender(), unselectedHero.GetVoice());
			
			// The real player object takes the chosen model's pose so the later switch lines up.
			playerModel.transform.position = genderModel.transform.position;
			playerModel.transform.rotation = genderModel.transform.rotation;
		}
	
		void OnSelectButtonClicked()
		{
			if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(
					DIALOG_TYPE.TUTORIAL_SELECTHERO))
			{
				ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.TUTORIAL_SELECTHERO, string.Empty);
			}
		
			// ClearSpeech does nothing if no HeroSays bubble is showing.
			ClearSpeech();
		
			// From here the speech bubble tracks the gameplay camera instead of the intro one.
			BubbleTarget().gameCamera = ObjectManagerHub.Instance.CameraControl.camera;
		
			StartIntroCutScene();
		}
	
		private void StartIntroCutScene()
		{
			// The bubble anchor goes back to its saved position before the cutscene plays.
			GetLabelAnchor().localPosition = originalLabelAnchorPos;
		
			introCutscene.animation.Play();

			// Notifications stay blocked until EnableControls.
			StartCoroutine(WaitForAnimation(base.animation));
			
			ObjectManagerHub.Instance.notificationManager.BlockNotifications(true);
		}
	
		/// <summary>
		/// Polls introCutscene's Animation once per frame and starts the camera tween when it
		/// stops.
		/// </summary>
		IEnumerator WaitForAnimation(Animation anim)
		{
			while (introCutscene.animation.isPlaying)
			{
				yield return null;
			}
		
			TweenToGameCamera();
		}
	
		private void TweenToGameCamera()
		{
			// Tweens the intro camera onto the gameplay camera's transform; when it finishes it
			// calls EnableControls.
			TweenTransform tween = tweenCamera.GetComponent<TweenTransform>();
			tween.from = tweenCamera.transform;
			tween.to = ObjectManagerHub.Instance.CameraControl.camera.transform;
			tween.AddOnFinished(EnableControls);
			tween.enabled = true;
			
			if (!blockTweenSounds)
			{
				// The hero line comes 1.5 seconds into the tween; OnDestroy cancels it if the
				// object goes first.
				Invoker.Invoke(HeroSaysNo, 1.5f);
			}
		}

		void HeroSaysNo()
		{
			sfxManager.ApplyHeroCurrentVoice(currentHero.GetGender(), currentHero.GetVoice());
			HeroSays(StringKeys.Tutorial_NotForMeStandard, 4f, playerSadClip, true);
		}
	
		/// <summary>
		/// Marks the intro over, which stops LateUpdate from swapping billboard cameras back.
		/// </summary>
		private void EnableMainCamera()
		{
			introMoviePlayed = true;
			
			SetBillboardCamera(ObjectManagerHub.Instance.CameraControl.camera.gameObject);
			ObjectManagerHub.Instance.CameraControl.camera.enabled = true;
		}
		
		/// <summary>
		/// Shared end of the intro, from the tween or from Skip. Needs touchJoystick already
		/// fetched by LateUpdate and the monsters collected at warm-up.
		/// </summary>
		public void EnableControls()
		{
			tutorialManager.AddActiveKey(ActionKey.TutorialDungeonElementsHide);
			
			UIManager().CloseDialog(DIALOG_TYPE.TUTORIAL_SKIP, string.Empty);
			
			UIManager().Dispatcher.RemoveListener<DialogEvent>(
					new Events.EventDelegate<DialogEvent>(OnSideMenuDialogEvent));
			// The side-menu listener is removed first so it can't undo this forced state.
			SideMenuController.ForceState(SideMenuController.State.SettingsOnly);
			
			tutorialManager.AddActiveKey(ActionKey.TutorialShowSkipButton);
			
			tutorialManager.TrackFunnelEvent(Funnel.Tutorial_Intro,
				FunnelEvent.hero_cutscene_completed);

			modelSwitchControl.DestroyOtherModel();
			modelSwitchControl.ActivateHero();
		
			// The intro camera is turned off before the gameplay camera is turned on.
			tweenCamera.SetActive(false);
	
			EnableMainCamera();
			
			QualityManager.ApplyCullingMask(ObjectManagerHub.Instance.CameraControl.camera);
			
			tutorialManager.RemoveActiveKey(ActionKey.TutorialIntroLock);
			tutorialManager.RemoveActiveKey(ActionKey.TutorialSettingsButtonHide);
		
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.TutorialStickHide);
		
			touchJoystick.SetHintEnabled(true);
			// The start spot is the reference point for the first-move distance in LateUpdate.
			playerTransform = modelSwitchControl.startSpot.transform;
		
			Transform anchor = UIManager().GetHudSlotOne().transform;
			UIWidget joystickWidget = touchJoystick.GetComponent<UIWidget>();
			// All four edges use the same offsets, so the widget sits at joystickPos (160, 160 by
			// default) from the HUD slot's lower-left corner.
			joystickWidget.leftAnchor.Set(anchor, 0f, joystickPos.x);
			joystickWidget.rightAnchor.Set(anchor, 0f, joystickPos.x);
			joystickWidget.bottomAnchor.Set(anchor, 0f, joystickPos.y);
			joystickWidget.topAnchor.Set(anchor, 0f, joystickPos.y);
			joystickWidget.enabled = true;

			// The nav arrow gets the NPCs found at warm-up and the level exit.
			NavArrow navArrow = playerModel.GetComponentInChildren<NavArrow>();
			foreach (Transform t in monsterTransforms)
			{
				navArrow.ManuallyAddNPCTransform(t);
			}
			navArrow.ManuallyAddLevelExit(levelExit);
		
			ObjectManagerHub.Instance.notificationManager.BlockNotifications(false);
		
			inputManager.Resume();
		
			// Catches the side menu that comes with the HUD so it opens in settings-only state.
			UIManager().Dispatcher.AddListener<DialogEvent>(
				new Events.EventDelegate<DialogEvent>(OnChatUISpawned));
			// With a cutscene UI, the HUD waits until it has faded and been destroyed; with none,
			// the HUD loads at once.
			if (cutSceneUI != null)
			{
				UIManager().Dispatcher.AddListener<DialogEvent>(
					new Events.EventDelegate<DialogEvent>(OnCutsceneUIDialogEvent));
				cutSceneUI.FadeOutAndDestroy();
			}
			else
			{
				LoadAdditionalAssets();
			}
		}

		void OnCutsceneUIDialogEvent(DialogEvent e)
		{
			if (e.GetDialogType() == DIALOG_TYPE.TUT_CUTSCENE_UI)
			{
				if (e.EventType == DialogEventType.Destroyed)
				{
					UIManager().Dispatcher.RemoveListener<DialogEvent>(
						new Events.EventDelegate<DialogEvent>(OnCutsceneUIDialogEvent));
					LoadAdditionalAssets();
				}
			}
		}

		/// <summary>
		/// Brings back the HUD closed in Start and shows the door hint with no delay.
		/// </summary>
		void LoadAdditionalAssets()
		{
			UIExtension.ShowDialog(this,
				DIALOG_TYPE.GAME_UI, gameObject);
			UIExtension.ShowDialog(this,
				DIALOG_TYPE.HERO_HUD, gameObject);
			HintStatementUI.TriggerDialog(StringKeys.Tutorial_ClickEnterDoor, gameObject, 0f);
		}
		
		/// <summary>
		/// Acts only on the first side-menu event and then removes itself.
		/// </summary>
		void OnChatUISpawned(DialogEvent dialogEvent)
		{
			if (dialogEvent.GetDialogType() == DIALOG_TYPE.SIDE_MENU_DIALOG)
			{
				UIManager().Dispatcher.RemoveListener<DialogEvent>(
					new Events.EventDelegate<DialogEvent>(OnChatUISpawned));
				SideMenuController.ForceState(SideMenuController.State.SettingsOnly);
			}
		}
	
		/// <summary>
		/// Switches the gameplay camera's background music to the tutorial track.
		/// </summary>
		private void ActivateBgMusic()
		{
			BackgroundMusic bgMusic = ObjectManagerHub.Instance.CameraControl.camera.gameObject.GetComponent<BackgroundMusic>();
			bgMusic.soundEffectType= SoundEffectType.MusicTutorial;
			bgMusic.ActivateMusic();
		}

		private CutsceneUI cutSceneUI;

		/// <summary>
		/// All dialog calls in this class go through the hub's dialog manager.
		/// </summary>
		UIManager UIManager()
		{
			return ObjectManagerHub.Instance.DialogManager;
		}
	
		// Speech
		private void ClearSpeech()
		{
			if (currentSpeech == null)
			{
				return;
			}

			currentSpeech.Clear();
		
			// Reset
			BubbleTarget().offset = originalSpeechBubbleOffset;

			currentSpeech = null;
		}

		private UIFollowTargetWithOffset BubbleTarget()
		{
			return PlayerExtension.GetSpeechBubbleController(this).SpeechBubbleGameObject.GetComponent<UIFollowTargetWithOffset>();
		}
	
		/// <summary>
		/// Hero isnt the right term, should say "Catapult" or whatever other decoy model that appears on screen to say something
		/// </summary>
		private void HeroSays(string idString, float secs, SoundEffectType soundEffectType, bool normalOffset = true)
		{			
			// Only one HeroSays bubble shows at a time.
			ClearSpeech();
		
			// change string key with player name,
			string sentence = LocaUtil.GetText(idString, "PlayerAdress",
				playerName);
		
			// vo line
			sfxManager.PlayRandomLibrarySound(soundEffectType, PlayerExtension.GetPlayerObject(this).transform.position, SoundChannelType.NPCVoice);
		
			// Word bubble popup
			currentSpeech = PlayerExtension.GetSpeechBubbleController(this);
		
			// Lower particular speech
			UIFollowTargetWithOffset followTargetWithOffset = BubbleTarget();
		
			// The default offset is captured on the first call, before any low offset is written.
			if (originalSpeechBubbleOffset == Vector2.zero)
			{
				originalSpeechBubbleOffset = followTargetWithOffset.offset;
			}
			followTargetWithOffset.offset = normalOffset ? originalSpeechBubbleOffset : lowBubbleOffset;
		
			currentSpeech.AddText(sentence, secs);
		}
		
		/// <summary>
		/// Only WarmUpFinished sets the flag that LateUpdate waits for.
		/// </summary>
		void OnPreloadingWarmupFinished(PreloaderEvent e)
		{
			if (e.EventType == PreloaderEventType.WarmUpFinished)
			{
				preloadingWarmupFinished = true;
			}
		}

		/// <summary>
		/// Cancels pending delayed calls and removes listeners still registered, so nothing calls
		/// into a destroyed object.
		/// </summary>
		private void OnDestroy()
		{
			Invoker.CancelInvoke(SpawnIntroMovie);
			Invoker.CancelInvoke(HeroSaysNo);

			UIManager().Dispatcher.RemoveListener<DialogEvent>(
				new Events.EventDelegate<DialogEvent>(OnSideMenuDialogEvent));
			
			UIManager().CloseDialog(DIALOG_TYPE.TUTORIAL_STATEMENT, string.Empty);
			
			ResetJoyStick();
			
			UIManager().Dispatcher.RemoveListener<DialogEvent>(
				new Events.EventDelegate<DialogEvent>(OnChatUISpawned));
			
			Events.Instance.RemoveListener<PreloaderEvent>(
				new Events.EventDelegate<PreloaderEvent>(OnPreloadingWarmupFinished));
		}
		
		/// <summary>
		/// When saveBillboards is on, the editor's gizmo pass refills billboards with every
		/// billboard in the scene.
		/// </summary>
		void OnDrawGizmos()
		{
			if (saveBillboards)
			{
				billboards = FindObjectsOfType<Billboard>();
			}
		}

		/// <summary>
		/// Turns the player after 0.5 seconds and starts the cheer at 2 seconds.
		/// </summary>
		public void PlayHeroCheerAnimation()
		{
			Invoker.Invoke(DelayedTurnPlayer, 0.5f);
			Invoker.Invoke(DelayedCheerAnimation, 2f);
		}
		
		/// <summary>
		/// Passes MoveRelative the unit vector from the player toward the camera.
		/// </summary>
		private void DelayedTurnPlayer()
		{
			Vector3 cameraToPlayerDir = ObjectManagerHub.Instance.CameraControl.camera.transform.position -
			                            PlayerExtension.GetPlayerObject(this).transform.position;
			cameraToPlayerDir.Normalize();
			PlayerExtension.GetPlayerObject(this).GetComponent<PlayerController>().MoveRelative(cameraToPlayerDir);
		}

		/// <summary>
		/// Plays a random cheer at the camera and triggers the player model's Dance animation.
		/// </summary>
		private void DelayedCheerAnimation()
		{
			AudioSource cheerSfx = ObjectManagerHub.Instance.SFXM.
				PlayRandomLibrarySound(SoundEffectType.HeroCurrentCheeringSuccess, ObjectManagerHub.Instance.CameraControl.camera.transform.position, SoundChannelType.UI);
			Animator playerModelAnimator =
				PlayerExtension.GetPlayerObject(this).GetComponent<PlayerController>().model.GetComponent<Animator>();
			playerModelAnimator.SetTrigger("Dance");
		}
	}
}
