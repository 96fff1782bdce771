/*
 * Runs the world map scene's camera and the unlock flow around it. On Start it opens the WORLD_MAP
 * dialog when no UI is assigned, Init registers input, dialog and difficulty listeners and
 * initialises the areas, and SetupState queues the dungeon unlock animations still owed for the
 * current difficulty, places the camera over the last-entered dungeon or arena or at the overworld
 * target, then plays cutscenes or shows the quest and dungeon banner. Each finished unlock
 * cutscene records its dungeon in PlayerPrefs, takes the next queued id and plays again until none
 * remain, then unlocks the UI and resumes the quest list. Clicks move the camera between overworld
 * and area views through SetState, which switches area visuals and notifies
 * onWorldMapStateChanged.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.ObjectManager;
using Game.Audio;
using Game.Core;
using Cutscene;
using Common.EventManagement;
using Common.Dungeon;
using Common.Quest;
using Game.Arena;
using Common.Util;
using System;

namespace WorldMap
{
    /// <summary>
    /// Init, SetupState and the cutscene setup dereference the inspector references (areas,
    /// cutscenes, dungeonPathProgress, worldmapDifficultyToggle, dungeonOffsetPlaceholder) and an
    /// AmplifyColorEffect on this object without checks, so all must be present before Start runs.
    /// </summary>
    public class WorldMapCamera : MonoBehaviour
    {
        /// <summary>
        /// Treated as the first dungeon of the map. When it is the only active dungeon it is queued
        /// regardless of the played flags, and unlocking it plays firstTimeAnimation instead of
        /// dungeonUnlockAnimation.
        /// </summary>
        private static int FIRST_DUNGEON_ID = 1000;

        public delegate void OnWorldMapStateChanged(WorldMapState state);
        /// <summary>
        /// Invoked at the end of every SetState, after that state's visuals have been applied, with
        /// the new state.
        /// </summary>
        public OnWorldMapStateChanged onWorldMapStateChanged;

        /// <summary>
        /// Move speed for zooms between the overworld and an area, and for the first-time
        /// cutscene's camera move.
        /// </summary>
        public float zoomSpeed = 30f;
        /// <summary>
        /// Move speed for camera moves that start inside an area, from one dungeon or arena to
        /// another.
        /// </summary>
        public float focusOnDungeonSpeed = 5f;
        /// <summary>
        /// Its position and its localScale x and y give the x/z rectangle ClampToBounds keeps the
        /// camera in. SetState(Area) replaces it with the focused area's bounds or with a child
        /// transform of the arena area.
        /// </summary>
        public Transform cameraBounds;
        /// <summary>
        /// IsOnOverworld compares the camera to this position with a squared distance under 0.001,
        /// so the camera counts as on the overworld within about 0.03 units.
        /// </summary>
        public Transform overworldTarget;
        /// <summary>
        /// Shared scratch transform: every dungeon, arena and unlock move overwrites its position
        /// and rotation with the offset pose from GetOffsetPosition before a cutscene moves the
        /// camera to it.
        /// </summary>
        public Transform dungeonOffsetPlaceholder;

        public GameObject details;
        public GameObject areaOutlines;
        public GameObject areas;
        /// <summary>
        /// The unlock cutscenes are set up by index: animations[0] is the camera move, and the
        /// executeMethod events of animations[1] and [2] are reset and refilled with the branch and
        /// node unlock calls before each play.
        /// </summary>
        public Cutscene.Cutscene dungeonUnlockAnimation;
        public Cutscene.Cutscene zoomToTargetAnimation;
        public Cutscene.Cutscene firstTimeAnimation;
        public Cutscene.Cutscene arenaUnlockAnimation;

        public WorldMapUI worldMapUI;
        public WorldMapDifficultyToggle worldmapDifficultyToggle;

        public DungeonPathProgress dungeonPathProgress;

        public Light directionalLight;

        /// <summary>
        /// One flag for the arena unlock cutscene. Unlike the dungeon keys, it carries no
        /// difficulty or id suffix.
        /// </summary>
        private const string PLAYER_PREF_UNLOCK_ARENA_ANIM = "play_unlock_animation_arena";

        /// <summary>
        /// Divided by the screen height in GetSpeedFactor: on a 1080-pixel-tall screen a drag moves
        /// the camera 16 / 1080 ≈ 0.0148 world units per pixel.
        /// </summary>
        private float perspectiveZoomSpeed = 16f;

        private Vector2 touchStartPos;
        private Vector2 touchDir;

        /// <summary>
        /// The camera position when the current drag began. Update offsets from it rather than from
        /// the live position, so a drag is absolute to its start.
        /// </summary>
        private Vector3 cameraPositionAtTouchStart;
        /// <summary>
        /// Gates OnPress and OnClick. Cutscenes and zooms clear it, and OnAnimationFinished sets it
        /// again.
        /// </summary>
        private bool enableCameraMovement = false;
        /// <summary>
        /// True only while a press on a non-GUI object is held. Update drags the camera only then.
        /// </summary>
        private bool playingCameraMovement = false;
        /// <summary>
        /// Set when a new area is unlocked. UnlockCutscenesFinished then shows the focused area's
        /// unlock banner once and clears it.
        /// </summary>
        private bool isRequestToShowDungeonBanner;

        /// <summary>
        /// Set after each zoom to whether the camera ended away from the overworld. While true,
        /// OnAnimationFinished does not enter the Area state again on a move within an area.
        /// </summary>
        private bool hasPlayedTossAnimationBefore;
        /// <summary>
        /// True from the start of any unlock cutscene until OnAnimationFinished. While set,
        /// PlayAnimationsAndDeliverQuestUpdates skips the quest-cleared banner.
        /// </summary>
        private bool playingTossUnlockAnimation;
        /// <summary>
        /// Set true by SetState(Area) and by SetupState when the camera starts away from the
        /// overworld, and false by SetState(Overworld). OnPress and Update only drag the camera
        /// while it is true.
        /// </summary>
        private bool isPlayingFirstTimeAnimation;

        /// <summary>
        /// Dungeon id taken from the last entered dungeon, or -1 for none. ShowDungeonBanner shows
        /// it at most once and then resets it to -1.
        /// </summary>
        private int areaIdUnlockBanner = -1;

        private WorldMapState state = WorldMapState.Overworld;

        /// <summary>
        /// Dungeon ids whose unlock animation is still owed, front first. GetNextUnlockedDungeon
        /// removes from the front.
        /// </summary>
        private List<int> activeAnimations;

        /// <summary>
        /// Area the camera is in, or the area holding the next unlock. It is null on the overworld
        /// and during the arena unlock.
        /// </summary>
        private WorldMapArea focusedArea;

        /// <summary>
        /// Node whose unlock cutscene is pending or playing. It is null when nothing is queued or
        /// the queued id is not in any area.
        /// </summary>
        private WorldMapDungeonNode nextUnlockedDungeon;

        private WorldMapArea[] worldMapAreas;
        private WorldMapArenaArea arenaArea;

        private static WorldMapCamera _instance;

        /// <summary>The WORLD_MAP dialog opened for this scene, closed when the scene goes.</summary>
        private bool openedWorldMapDialog;

        /// <summary>
        /// The world map's scene starts: its UI (the WORLD_MAP dialog) opens when the scene holds
        /// none, then the camera, the UI and the map's state are set up in that order.
        /// </summary>
        private void Start()
        {
            // The dialog is opened only when no WorldMapUI is assigned in the scene, and only then
            // is the flag set that makes OnDestroy close it.
            if (worldMapUI == null)
            {
                worldMapUI = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.WORLD_MAP, null).GetComponent<WorldMapUI>();
                openedWorldMapDialog = true;
            }
            // Init runs first so the listeners and areas exist before the UI gets this camera.
            // SetupState comes last because it reads worldMapAreas and may start cutscenes that
            // lock the UI.
            Init();
            worldMapUI.Init(this);
            SetupState();
        }

        public void Init()
        {
            // The static instance is set here rather than in Awake, so GetInstance returns null
            // until Init has run.
            _instance = this;
            SetDelegatesAndListener();
            RenderSettings.fog = true;
            enableCameraMovement = true;

            AmplifyColorEffect ace = GetComponent<AmplifyColorEffect>();
            QualityManager.QualityLevel quality = QualityManager.qualityLevel;

            // The color effect runs only at HighQuality or above. GetComponent assumes the effect
            // is attached to this object.
            ace.enabled = quality >= QualityManager.QualityLevel.HighQuality;

            // GetComponentInChildren without includeInactive finds only an active arena area, and
            // Init is then called on that first one.
            arenaArea = areas.GetComponentInChildren<WorldMapArenaArea>();
            arenaArea.Init();

            // Passing true includes inactive areas, so hidden areas are also initialised and
            // searched when looking up dungeon ids.
            worldMapAreas = areas.GetComponentsInChildren<WorldMapArea>(true);
            foreach (var area in worldMapAreas)
            {
                area.Init();
            }
        }

        public void SetupState()
        {
            // The queue must be built before InitWorldMapState, because that method pops its first
            // id through GetNextUnlockedDungeon.
            activeAnimations = GetRemainingUnlockAnimationsForDifficulty(DifficultyViewModel.GetGlobalDifficulty());
            InitWorldMapState();
            PlayAnimationsAndDeliverQuestUpdates();
            // Read after the camera has been placed: true when the scene starts over a dungeon or
            // arena, which enables dragging at once.
            isPlayingFirstTimeAnimation = !IsOnOverworld();
        }

        /// <summary>
        /// On the first visit at a difficulty, every active dungeon is marked as played and nothing
        /// is queued, so earlier unlocks don't replay. On later visits, active dungeons not yet
        /// marked are queued, and only the last three are kept. For example, active [1000..1004]
        /// all unmarked gives five ids, and RemoveRange(0, 2) leaves [1002, 1003, 1004]. When the
        /// only active dungeon is FIRST_DUNGEON_ID, it is queued whatever its per-dungeon flag
        /// says.
        /// </summary>
        private List<int> GetRemainingUnlockAnimationsForDifficulty(int difficulty)
        {
            bool didPlayAnimForDiff = HasPlayedUnlockAnimationBefore(difficulty);

            List<int> unlockedDungeons = dungeonPathProgress.GetActiveDungeons();
            List<int> animations = new List<int>();

            if (unlockedDungeons.Count == 1)
            {
                if (unlockedDungeons[0] == FIRST_DUNGEON_ID)
                {
                    animations.Add(FIRST_DUNGEON_ID);
                    if (!didPlayAnimForDiff)
                    {
                        SetPlayedUnlockAnimationBefore(difficulty);
                    }
                    return animations;
                }
            }

            foreach (int dungeonId in unlockedDungeons)
            {
                if (!AnimationAlreadyPlayed(dungeonId) && didPlayAnimForDiff)
                {
                    animations.Add(dungeonId);
                }
                else if (!didPlayAnimForDiff)
                {
                    SetAnimationPlayed(dungeonId);
                }
            }

            if (animations.Count > 3)
            {
                // Drops from the front, keeping the three ids latest in the order
                // GetActiveDungeons returned.
                animations.RemoveRange(0, animations.Count - 3);
            }

            if (!didPlayAnimForDiff)
            {
                SetPlayedUnlockAnimationBefore(difficulty);
            }

            return animations;
        }

        private bool HasPlayedUnlockAnimationBefore(int difficulty)
        {
            // The key is the constant prefix with the difficulty appended, so each difficulty
            // keeps its own first-visit flag.
            return Common.Util.PlayerPrefsUtil.GetBool(string.Format("{0}{1}", PlayerPrefConstants.PLAYER_PREF_WORLD_MAP_UNLOCK_ANIMATION_PLAYED_BEFORE, difficulty), false);
        }

        private void SetPlayedUnlockAnimationBefore(int difficulty)
        {
            Common.Util.PlayerPrefsUtil.SetBool(string.Format("{0}{1}", PlayerPrefConstants.PLAYER_PREF_WORLD_MAP_UNLOCK_ANIMATION_PLAYED_BEFORE, difficulty), true);
        }

        private bool AnimationAlreadyPlayed(int dungeonId)
        {
            return Common.Util.PlayerPrefsUtil.GetBool(GetDungeonPlayerPrefKey(dungeonId), false);
        }

        private void SetAnimationPlayed(int dungeonId)
        {
            Common.Util.PlayerPrefsUtil.SetBool(GetDungeonPlayerPrefKey(dungeonId), true);
        }

        private string GetDungeonPlayerPrefKey(int dungeonId)
        {
            // The key is the prefix, the dungeon id, an underscore and the current global
            // difficulty. For example, dungeon 1003 at difficulty 1 gives "<prefix>1003_1", so
            // played flags are kept per dungeon and per difficulty.
            return string.Format("{0}{1}_{2}", PlayerPrefConstants.PLAYER_PREF_PLAY_UNLOCK_ANIMATION, dungeonId, DifficultyViewModel.GetGlobalDifficulty().ToString());
        }

        private bool ShouldPlayArenaUnlockAnimation()
        {
            // Looks only at the first arena of arenaArea. It is true only when that arena has
            // info, CheckTime passes, its unlock_level is at most the player level, and the arena
            // flag is still unset.
            ArenaInfo arena = ObjectManagerHub.Instance.ArenaManager.GetArenaInfo(this.arenaArea.GetFirstArena().ArenaId);
            if (arena != null)
            {
                int hobbesLevel = ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl();
                if (arena.CheckTime() && arena.unlock_level <= hobbesLevel)
                {
                    return !Common.Util.PlayerPrefsUtil.GetBool(PLAYER_PREF_UNLOCK_ARENA_ANIM, false);
                } 
            }
            return false;
        }

        private void SetArenaAnimationPlayed()
        {
            Common.Util.PlayerPrefsUtil.SetBool(PLAYER_PREF_UNLOCK_ARENA_ANIM, true);
        }

        /// <summary>
        /// OnDestroy removes each of these registrations, and Init must not run twice on one
        /// instance or every handler would fire twice.
        /// </summary>
        private void SetDelegatesAndListener()
        {
            UICamera.onClick += OnClick;
            UICamera.onPress += OnPress;

            worldmapDifficultyToggle.onDifficultyChanged += OnDifficultyChanged;

            ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialog);
        }

        private void InitWorldMapState()
        {
            // Entering Overworld first resets the area visuals and icons before the camera is
            // placed. GetNextUnlockedDungeon then pops the first queued unlock and may set
            // focusedArea.
            SetState(WorldMapState.Overworld);
            GetNextUnlockedDungeon();

            ObjectManagerHub om = ObjectManagerHub.Instance;
            QuestList questList = om.QuestList;
            // The quest list stays suspended until the unlock cutscenes finish or
            // PlayAnimationsAndDeliverQuestUpdates finds a completed quest, so quest results come
            // after the unlock animations.
            questList.SetSuspended(true);

            DungeonManager dm = om.DungeonManager;
            int dungeonAvailableToLoad = dm.TakeLastEnteredDungeon();
            areaIdUnlockBanner = dungeonAvailableToLoad;

            ArenaManager am = om.ArenaManager;
            int arenaAvailableToLoad = am.TakeLastEnteredArena();
            int arenaId = arenaAvailableToLoad;

            // A last-entered dungeon takes priority. The arena is used only when no dungeon id was
            // returned.
            if (areaIdUnlockBanner != -1)
            {
                foreach (WorldMapArea area in worldMapAreas)
                {
                    WorldMapDungeonNode dungeon = area.GetDungeon(areaIdUnlockBanner);
                    if (dungeon != null)
                    {
                        // The camera jumps to the dungeon unless IsNewArea reports that the
                        // pending unlock is the first dungeon of the focused area. In that case
                        // the camera stays where it is for the area unlock animation, and only the
                        // loop ends.
                        bool isSameArea = IsNewArea();
                        if (!isSameArea)
                        {
                            focusedArea = area;
                            transform.position = GetOffsetPosition(dungeon.transform.position, dungeon.cameraTarget.position);
                            transform.rotation = dungeon.cameraTarget.rotation;
                            cameraPositionAtTouchStart = transform.position;

                            // Passing through TransitionToArea and then Area applies both sets of
                            // visuals (area shown, icons hidden, then bounds and colliders) at
                            // once without animating.
                            SetState(WorldMapState.TransitionToArea);
                            SetState(WorldMapState.Area);

                            SelectDungeon(focusedArea, dungeon);
                        }
                        break;
                    }
                }
            }
            else if (arenaId != -1)
            {
                WorldMapArenaNode arena = arenaArea.GetArena(arenaId);
            
                if (arena != null)
                {
                    transform.position = GetOffsetPosition(arena.transform.position, arena.cameraTarget.position);
                    transform.rotation = arena.cameraTarget.rotation;
                    cameraPositionAtTouchStart = transform.position;

                    SetState(WorldMapState.TransitionToArea);
                    SetState(WorldMapState.Area);

                    SelectArena(arena);
                }
            }
            else
            {
                // Nothing was entered, so the camera starts exactly on the overworld target and
                // IsOnOverworld is true.
                transform.position = overworldTarget.position;
            }
        }

        /// <summary>
        /// Called from SetupState and again from OnDialog when the preloader closes. While the
        /// preloader is open it does nothing. Otherwise it plays a pending unlock, or, when none is
        /// pending and no unlock cutscene is running, shows the banners for a just-completed quest.
        /// </summary>
        private void PlayAnimationsAndDeliverQuestUpdates()
        {
            if (CanPlayUnlockAnimation())
            {
                PlayUnlockAnimation();
            }
            else if (!(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER) || playingTossUnlockAnimation))
            {
                bool canShowQuestCleared = ObjectManagerHub.Instance.QuestList.HasQuestJustBeenCompleted();
                if (canShowQuestCleared)
                {
                    ObjectManagerHub.Instance.QuestList.SetSuspended(false);
                    ShowDungeonBanner();
                }
            }
        }

        /// <summary>
        /// A queued dungeon without a branch is only logged: HasAnimationToPlay then skips it and
        /// falls through to the arena check.
        /// </summary>
        private bool CanPlayUnlockAnimation()
        {
            if (nextUnlockedDungeon != null)
            {
                if (dungeonPathProgress.GetBranch(nextUnlockedDungeon.dungeonId) == null)
                {
                    Common.Util.Logger.LogError(string.Format("worldmap : next unlocked dungeon is {0}, branch is not set!", nextUnlockedDungeon.dungeonId), LoggerCategory.NO_CATEGORY);
                }
            }
            return (HasAnimationToPlay() && !ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER));
        }

        private bool HasAnimationToPlay()
        {
            if (nextUnlockedDungeon != null)
            {
                if (dungeonPathProgress.GetBranch(nextUnlockedDungeon.dungeonId) != null)
                {
                    return true;
                }
            }
            return ShouldPlayArenaUnlockAnimation();
        }

        /// <summary>
        /// The `this != null` test uses Unity's overloaded equality, which is false once this
        /// component is destroyed. A preloader closing after the scene is gone then does nothing.
        /// </summary>
        private void OnDialog(DialogEvent e)
        {
            if (e.EventType == DialogEventType.Destroyed)
            {
                if (e.GetDialogType() == DIALOG_TYPE.PRELOADER)
                {
                    if (this != null)
                    {
                        PlayAnimationsAndDeliverQuestUpdates();
                    }
                }
            }
        }

        /// <summary>
        /// SetDungeonToUnlock marks the target for the path display. For a later dungeon, the path
        /// is drawn up to the previous dungeon so its branch can animate, and the UI stays locked
        /// until UnlockCutscenesFinished. A new area first plays its own unlock animation, whose
        /// callback starts the dungeon cutscene.
        /// </summary>
        private void PlayUnlockAnimation()
        {
            if (nextUnlockedDungeon != null)
            {
                dungeonPathProgress.SetDungeonToUnlock(this.nextUnlockedDungeon.dungeonId);

                if (nextUnlockedDungeon.dungeonId == FIRST_DUNGEON_ID)
                {
                    PlayFirstTimeAnimation();
                }
                else
                {
                    playingTossUnlockAnimation = true;

                    UpdateDungeonUnlocks(focusedArea);

                    nextUnlockedDungeon.SetWorldMapTeleporterActive(false);

                    dungeonPathProgress.UnlockToPreviousDungeon(nextUnlockedDungeon.dungeonId, true);

                    worldMapUI.Lock(true);

                    if (IsNewArea())
                    {
                        isRequestToShowDungeonBanner = true;

                        focusedArea.Unlock(false);
                        focusedArea.PlayAreaUnlockAnimation(OnAreaUnlockAnimFinished);
                    }
                    else
                    {
                        SetState(WorldMapState.TransitionToArea);
                        PlayDungeonUnlockAnimation();
                    }
                }
            }
            else if (ShouldPlayArenaUnlockAnimation())
            {
                PlayArenaUnlockAnimation();
            }
        }

        /// <summary>
        /// Starts from worldMapAreas[0] and its first dungeon rather than the queued node, and
        /// resets path progress before the cutscene. onFinished is assigned, replacing any earlier
        /// handler, while the other unlock cutscenes add theirs with +=.
        /// </summary>
        private void PlayFirstTimeAnimation()
        {
            playingTossUnlockAnimation = true;
            enableCameraMovement = false;

            focusedArea = worldMapAreas[0];
            nextUnlockedDungeon = focusedArea.GetFirstDungeon();

            nextUnlockedDungeon.SetWorldMapTeleporterActive(false);

            dungeonPathProgress.Reset();

            SetState(WorldMapState.TransitionToArea);

            focusedArea.SetDungeonIconsActive(false);

            firstTimeAnimation.animations[0].moveSpeed = zoomSpeed;

            dungeonOffsetPlaceholder.position = GetOffsetPosition(nextUnlockedDungeon.transform.position, nextUnlockedDungeon.cameraTarget.position);
            dungeonOffsetPlaceholder.rotation = nextUnlockedDungeon.cameraTarget.rotation;

            firstTimeAnimation.animations[0].moveTo = dungeonOffsetPlaceholder;

            firstTimeAnimation.animations[1].executeMethod.Reset();
            // Index 1 animates the path branch into the dungeon, and index 2 then unlocks the node
            // itself, so the path appears before the node.
            firstTimeAnimation.animations[1].executeMethod.AddListener(dungeonPathProgress.GetBranch(nextUnlockedDungeon.dungeonId).AnimateUnlock);
            firstTimeAnimation.animations[2].executeMethod.Reset();
            firstTimeAnimation.animations[2].executeMethod.AddListener(nextUnlockedDungeon.UnlockOnWorldMap);
            firstTimeAnimation.onFinished = OnUnlockCutsceneFinished;
            firstTimeAnimation.Play();
        }

        private void PlayDungeonUnlockAnimation()
        {
            // Also reached from OnAreaUnlockAnimFinished. In that case IsNewArea is still true, so
            // the area is unlocked again with true after the earlier Unlock(false).
            playingTossUnlockAnimation = true;

            if (IsNewArea())
            {
                focusedArea.Unlock(true);
            }
            enableCameraMovement = false;

            focusedArea.SetDungeonIconsActive(false);

            dungeonOffsetPlaceholder.position = GetOffsetPosition(nextUnlockedDungeon.transform.position, nextUnlockedDungeon.cameraTarget.position);
            dungeonOffsetPlaceholder.rotation = nextUnlockedDungeon.cameraTarget.rotation;

            dungeonUnlockAnimation.animations[0].moveFrom = transform;
            dungeonUnlockAnimation.animations[0].moveTo = dungeonOffsetPlaceholder;
            // A camera starting on the overworld uses the zoom speed. One already in an area uses
            // the slower in-area speed.
            dungeonUnlockAnimation.animations[0].moveSpeed = IsOnOverworld() ? zoomSpeed : focusOnDungeonSpeed;

            dungeonUnlockAnimation.animations[1].executeMethod.Reset();
            dungeonUnlockAnimation.animations[1].executeMethod.AddListener(dungeonPathProgress.GetBranch(nextUnlockedDungeon.dungeonId).AnimateUnlock);

            dungeonUnlockAnimation.animations[2].executeMethod.Reset();
            dungeonUnlockAnimation.animations[2].executeMethod.AddListener(nextUnlockedDungeon.UnlockOnWorldMap);

            // OnUnlockCutsceneFinished removes this handler before chaining to the next unlock, so
            // the next play adds it afresh.
            dungeonUnlockAnimation.onFinished += OnUnlockCutsceneFinished;
            dungeonUnlockAnimation.Play();
        }

        private void PlayArenaUnlockAnimation()
        {
            // The flag is written before the cutscene runs, so the arena animation is not replayed
            // even if the scene closes mid-cutscene.
            SetArenaAnimationPlayed();

            playingTossUnlockAnimation = true;
            enableCameraMovement = false;

            // Clearing focusedArea makes SetState use the arena area for bounds, and later makes
            // IsNewArea false.
            focusedArea = null;
            WorldMapArenaNode unlockedArena = arenaArea.GetFirstArena();

            dungeonOffsetPlaceholder.position = GetOffsetPosition(unlockedArena.transform.position, unlockedArena.cameraTarget.position);
            dungeonOffsetPlaceholder.rotation = unlockedArena.cameraTarget.rotation;

            arenaUnlockAnimation.animations[0].moveFrom = transform;
            arenaUnlockAnimation.animations[0].moveTo = dungeonOffsetPlaceholder;
            arenaUnlockAnimation.animations[0].moveSpeed = IsOnOverworld() ? zoomSpeed : focusOnDungeonSpeed;

            arenaUnlockAnimation.animations[1].executeMethod.Reset();
            arenaUnlockAnimation.animations[1].executeMethod.AddListener(unlockedArena.UnlockOnWorldMap);
            
            arenaUnlockAnimation.onFinished += OnArenaUnlockCutsceneFinished;
            arenaUnlockAnimation.Play();
        }

        /// <summary>
        /// Pops the front id: Remove deletes its first occurrence, which is index 0. The result is
        /// null for a null or empty queue, and also when no area holds the id. That last case is
        /// logged, and focusedArea is then left unchanged.
        /// </summary>
        private void GetNextUnlockedDungeon()
        {
            nextUnlockedDungeon = null;
            if (activeAnimations != null)
            {
                int count = activeAnimations.Count;
                if (count > 0)
                {
                    int dungeonIdToLoad = activeAnimations[0];
                    int dungeonId = dungeonIdToLoad;
                    activeAnimations.Remove(dungeonId);

                    foreach (WorldMapArea area in worldMapAreas)
                    {
                        nextUnlockedDungeon = area.GetDungeon(dungeonId);
                        if (nextUnlockedDungeon != null)
                        {
                            focusedArea = area;
                            break;
                        }
                    }
                    if (nextUnlockedDungeon == null)
                    {
                        string msg = string.Format("unlock animation called for {0}, but is not listed in a world map area", dungeonId);
                        Common.Util.Logger.LogError(msg, LoggerCategory.NO_CATEGORY);
                    }
                }
            }
        }

        private void UnlockPath(bool reset)
        {
            dungeonPathProgress.UnlockToCurrentDungeon(reset);
        }

        /// <summary>
        /// True only when the pending unlock is the first dungeon of the focused area, that is,
        /// when unlocking it opens the area.
        /// </summary>
        private bool IsNewArea()
        {
            return nextUnlockedDungeon != null && focusedArea != null && nextUnlockedDungeon == focusedArea.GetFirstDungeon();
        }

        /// <summary>
        /// With no argument every area refreshes, otherwise only the given one. The teleporters of
        /// dungeons still queued are then hidden so they don't look unlocked before their cutscene.
        /// </summary>
        private void UpdateDungeonUnlocks(WorldMapArea worldMapArea = null)
        {
            if (worldMapArea == null)
            {
                foreach (WorldMapArea area in worldMapAreas)
                {
                    area.UpdateDungeonUnlocks();
                }
            }
            else
            {
                worldMapArea.UpdateDungeonUnlocks();
            }

            if (activeAnimations != null && activeAnimations.Count > 0)
            {
                foreach (int dungeonId in activeAnimations)
                {
                    WorldMapDungeonNode dungeon = dungeonPathProgress.GetDungeon(dungeonId);
                    if (dungeon != null)
                    {
                        dungeon.SetWorldMapTeleporterActive(false);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            UICamera.onClick -= OnClick;
            UICamera.onPress -= OnPress;

            worldmapDifficultyToggle.onDifficultyChanged -= OnDifficultyChanged;

            // The hub may already be gone during scene teardown, so the listener removal and
            // dialog close are guarded.
            if (ObjectManagerHub.Instance != null && ObjectManagerHub.Instance.DialogManager != null)
            {
                ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialog);
                if (openedWorldMapDialog)
                {
                    ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.WORLD_MAP);
                }
            }

            // Clears the static instance so GetInstance does not return a destroyed camera.
            _instance = null;
        }

        private void Update()
        {
            // Moves the camera to the drag start plus the scaled finger offset. For example, a
            // 108-pixel drag to the right on a 1080-high screen gives delta.x = 1.6, and
            // ClampToBounds negates it, moving the camera 1.6 units toward −x.
            if (isPlayingFirstTimeAnimation && playingCameraMovement)
            {
                touchDir = UICamera.lastTouchPosition;
                Vector2 delta = (touchDir - touchStartPos) * GetSpeedFactor();
                transform.position = ClampToBounds(cameraPositionAtTouchStart, delta);
            }
        }

        private float GetSpeedFactor()
        {
            return perspectiveZoomSpeed / NGUITools.screenSize.y;
        }

        /// <summary>
        /// The drag is negated and mapped onto x/z (screen y moves z), and each axis is clamped to
        /// the bounds' centre ± half its scale. localScale.y is used as the z extent. For example,
        /// bounds centred at x = 0 with localScale.x 20 clamp x to [−10, 10]. y is never changed.
        /// </summary>
        private Vector3 ClampToBounds(Vector3 position, Vector2 dir)
        {
            Vector3 offset = new Vector3(-dir.x, 0f, -dir.y);
            Vector3 result = position + offset;
            float halfWidth = cameraBounds.localScale.x / 2f;
            float halfDepth = cameraBounds.localScale.y / 2f;

            if (result.x < cameraBounds.position.x - halfWidth)
            {
                result.x = cameraBounds.position.x - halfWidth;
            }
            else if (result.x > cameraBounds.position.x + halfWidth)
            {
                result.x = cameraBounds.position.x + halfWidth;
            }

            if (result.z < cameraBounds.position.z - halfDepth)
            {
                result.z = cameraBounds.position.z - halfDepth;
            }
            else if (result.z > cameraBounds.position.z + halfDepth)
            {
                result.z = cameraBounds.position.z + halfDepth;
            }

            return result;
        }

        void OnPress(GameObject go, bool state)
        {
            // Presses on objects in the GUI layer are ignored so UI taps don't drag the map. A
            // release, with state false, ends the drag.
            bool isHandlerForSelf = go.layer == LayerMask.NameToLayer("GUI");

            if (enableCameraMovement)
            {
                if (!isHandlerForSelf)
                {
                    playingCameraMovement = state;

                    if (state && isPlayingFirstTimeAnimation)
                    {
                        touchStartPos = UICamera.lastTouchPosition;
                        cameraPositionAtTouchStart = transform.position;
                    }
                }
            }
        }

        void OnClick(GameObject go)
        {
            // Only clicks on layer 14 objects are handled. A ray from the UI camera, 1000 units
            // long with layer mask 4, picks the collider from hits[0]. On the overworld an area is
            // tried before the arena area, and inside an area a dungeon is tried before an arena.
            if (enableCameraMovement && go != null)
            {
                int layer = go.layer;
                if (layer == 14)
                {
                    RaycastHit[] hits = Physics.RaycastAll(UICamera.currentRay, 1000f, 4);
                    if (hits.Length > 0)
                    {
                        Collider selectedCollider = hits[0].collider;
                        GameObject selectedObject = selectedCollider.gameObject;
                        string name = selectedObject.name;
                        UnityEngine.Debug.Log(name);
                        if (IsOnOverworld())
                        {
                            bool areaClicked = ProcessAreaClicked(selectedObject);
                            if (!areaClicked)
                            {
                                ProcessArenaAreaClicked(selectedObject);
                            }
                        }
                        else
                        {
                            bool dungeonClicked = ProcessDungeonClicked(selectedObject);
                            if (!dungeonClicked)
                            {
                                ProcessArenaClicked(selectedObject);
                            }
                        }
                    }
                }
            }
        }

        private bool ProcessAreaClicked(GameObject selectedObject)
        {
            // Any collider under an area selects it. The camera zooms at overworld speed to that
            // area's current dungeon, and the selection event is sent right away, not after the
            // zoom.
            WorldMapArea newArea = selectedObject.transform.GetComponentInParent<WorldMapArea>();
            if (newArea != null)
            {
                focusedArea = newArea;
                WorldMapDungeonNode dungeon = focusedArea.GetCurrentDungeon();

                SetState(WorldMapState.TransitionToArea);

                AnimateToDungeon(dungeon, zoomSpeed);
                SelectDungeon(focusedArea, dungeon);
                return true;
            }
            return false;
        }

        private void ProcessArenaAreaClicked(GameObject selectedObject)
        {
            WorldMapArenaArea clickedArenaArea = selectedObject.transform.GetComponentInParent<WorldMapArenaArea>();
            if (clickedArenaArea == null)
            {
                return;
            }
            // Replaces the arena area found in Init with the one clicked. The null test below is
            // always true after the early return.
            this.arenaArea = clickedArenaArea;
            
            if (this.arenaArea != null)
            {
                SetState(WorldMapState.TransitionToArea);

                AnimateToTarget(this.arenaArea.GetFirstArena().cameraTarget, zoomSpeed);

                SelectArena(this.arenaArea.GetFirstArena());
            }
        }

        private bool ProcessDungeonClicked(GameObject selectedObject)
        {
            // Only a collider on the dungeon node itself counts, since GetComponent looks at that
            // object alone. The event uses the already focused area.
            WorldMapDungeonNode dungeon = selectedObject.GetComponent<WorldMapDungeonNode>();
            if (dungeon != null)
            {
                AnimateToDungeon(dungeon, focusOnDungeonSpeed);
                SelectDungeon(focusedArea, dungeon);
                return true;
            }
            return false;
        }

        private void ProcessArenaClicked(GameObject selectedObject)
        {
            WorldMapArenaNode arena = selectedObject.GetComponent<WorldMapArenaNode>();
            if (arena != null)
            {
                AnimateToArena(arena, focusOnDungeonSpeed);
                SelectArena(arena);
            }
        }

        private void SelectArena(WorldMapArenaNode worldMapArenaNode)
        {
            worldMapArenaNode.Select(true);
            Events.Instance.Dispatch(new WorldMapDungeonEvent(worldMapArenaNode));
        }

        private void SelectDungeon(WorldMapArea worldMapArea, WorldMapDungeonNode dungeon)
        {
            Events.Instance.Dispatch(new WorldMapDungeonEvent(worldMapArea, dungeon));
        }

        /// <summary>
        /// Camera input is disabled until OnAnimationFinished runs; that handler is added here and
        /// removes itself. With playReverse, the move endpoints are swapped and the cutscene's
        /// reverse flag is set.
        /// </summary>
        private void AnimateToTarget(Transform target, float speed, bool playReverse = false)
        {
            enableCameraMovement = false;
            cameraPositionAtTouchStart = target.position;

            zoomToTargetAnimation.playReverse = playReverse;
            CutsceneAnimation cutsceneAnimation = zoomToTargetAnimation.animations[0];
            cutsceneAnimation.moveSpeed = speed;
            cutsceneAnimation.moveFrom = playReverse ? target : transform;
            cutsceneAnimation.moveTo = playReverse ? transform : target;
            zoomToTargetAnimation.onFinished += OnAnimationFinished;
            zoomToTargetAnimation.Play();
        }

        private void AnimateToDungeon(WorldMapDungeonNode dungeon, float speed)
        {
            // The camera goes to the offset pose computed from the dungeon and its camera target,
            // not to the camera target itself.
            dungeonOffsetPlaceholder.position = GetOffsetPosition(dungeon.transform.position, dungeon.cameraTarget.position);
            dungeonOffsetPlaceholder.rotation = dungeon.cameraTarget.rotation;
            
            AnimateToTarget(dungeonOffsetPlaceholder, speed);
        }

        private void AnimateToArena(WorldMapArenaNode arena, float speed)
        {
            dungeonOffsetPlaceholder.position = GetOffsetPosition(arena.transform.position, arena.cameraTarget.position);
            dungeonOffsetPlaceholder.rotation = arena.cameraTarget.rotation;

            AnimateToTarget(dungeonOffsetPlaceholder, speed);
        }

        Vector3 GetOffsetPosition(Vector3 dungeonPosition, Vector3 cameraTarget)
        {
            // Gives the camera target shifted sideways. offsetRatioX simplifies to 400 /
            // Screen.width. The angle is atan(tan(fieldOfView/2)·aspect), times offsetRatioX. For
            // example, at fieldOfView 60, aspect 16/9 and width 1600: atan(0.577·1.778) ≈ 45.75°,
            // times 0.25 ≈ 11.4°. The vector from cameraTarget to the dungeon is rotated by that
            // angle about −up, and the result is dungeonPosition minus the rotated vector. At an
            // angle of 0 the result is cameraTarget exactly.
            float offsetRatioX = (Screen.width / 2f - (Screen.width - 400) / 2f) / (Screen.width / 2f);
            float cameraHorizontalFOV = camera.fieldOfView * Mathf.Deg2Rad;
            double cameraVerticalFOV = 2 * Math.Atan(Mathf.Tan(cameraHorizontalFOV / 2) * camera.aspect);
            double verticalFOV_deg = Mathf.Rad2Deg * cameraVerticalFOV;
            float horizontalFOV_deg = (float)verticalFOV_deg / 2;
            horizontalFOV_deg *= offsetRatioX;

            Vector3 dungeonRelativeToCamera = dungeonPosition - cameraTarget;
            Quaternion cameraRotationInCurrentWorldMap = Quaternion.AngleAxis(horizontalFOV_deg, -Vector3.up);
            Vector3 dungeonToDungeonOffset = cameraRotationInCurrentWorldMap * dungeonRelativeToCamera;

            return (cameraTarget + dungeonRelativeToCamera) - dungeonToDungeonOffset;
        }

        /// <summary>
        /// Callback of the area unlock animation started in PlayUnlockAnimation. It continues with
        /// the dungeon unlock cutscene for the same node.
        /// </summary>
        private void OnAreaUnlockAnimFinished()
        {
            SetState(WorldMapState.TransitionToArea);
            PlayDungeonUnlockAnimation();
        }

        private void OnAnimationFinished()
        {
            zoomToTargetAnimation.onFinished -= OnAnimationFinished;
            // After a reverse zoom the camera sits on the overworld target, so the Overworld state
            // follows. A move into an area enters the Area state only when the previous zoom did
            // not already end in an area.
            if (IsOnOverworld())
            {
                SetState(WorldMapState.Overworld);
            }
            else if (!hasPlayedTossAnimationBefore)
            {
                SetState(WorldMapState.Area);
            }

            hasPlayedTossAnimationBefore = !IsOnOverworld();
            enableCameraMovement = true;
            // Resetting touchDir and clearing the unlock flag here lets Update and
            // PlayAnimationsAndDeliverQuestUpdates behave normally after any cutscene.
            touchDir = touchStartPos;
            this.playingTossUnlockAnimation = false;
        }

        /// <summary>
        /// Records the finished dungeon, pops the next queued id and plays again while one is
        /// playable. When none is, the last unlocked dungeon is selected and the area's icons
        /// return. UnlockCutscenesFinished runs only at the end of the chain.
        /// </summary>
        private void OnUnlockCutsceneFinished()
        {
            SetAnimationPlayed(nextUnlockedDungeon.dungeonId);

            dungeonUnlockAnimation.onFinished -= OnUnlockCutsceneFinished;

            WorldMapDungeonNode recentlyUnlockedDungeon = nextUnlockedDungeon;
            GetNextUnlockedDungeon();

            if (CanPlayUnlockAnimation())
            {
                PlayUnlockAnimation();
            }
            else
            {
                SelectDungeon(focusedArea, recentlyUnlockedDungeon);
                focusedArea.SetDungeonIconsActive(true);

                UnlockCutscenesFinished();
            }
        }

        /// <summary>
        /// Selects the unlocked arena and restores camera input. UnlockCutscenesFinished then calls
        /// OnAnimationFinished a second time.
        /// </summary>
        private void OnArenaUnlockCutsceneFinished()
        {
            arenaUnlockAnimation.onFinished -= OnUnlockCutsceneFinished;

            SelectArena(arenaArea.GetFirstArena());

            OnAnimationFinished();
            UnlockCutscenesFinished();
        }

        /// <summary>
        /// Ends an unlock sequence: camera input returns, the UI unlocks, quests resume, and then
        /// the dungeon banner and any requested area banner are shown.
        /// </summary>
        private void UnlockCutscenesFinished()
        {
            OnAnimationFinished();

            worldMapUI.Lock(false);

            ObjectManagerHub.Instance.QuestList.SetSuspended(false);

            ShowDungeonBanner();

            if (isRequestToShowDungeonBanner)
            {
                isRequestToShowDungeonBanner = false;
                // focusedArea is still the area unlocked at the start of the sequence, because
                // GetNextUnlockedDungeon only changes it when it finds a node.
                focusedArea.ShowUnlockTapjoyBanner();
            }
        }

        private void ShowDungeonBanner()
        {
            if (areaIdUnlockBanner != -1)
            {
                // The global difficulty int is cast straight to DungeonDifficulty, so both must
                // keep the same numbering.
                ObjectManagerHub.Instance.BannerManager.ShowDungeonBanner(areaIdUnlockBanner, (DungeonDifficulty)DifficultyViewModel.GetGlobalDifficulty());
            }
            areaIdUnlockBanner = -1;
        }

        private bool IsOnOverworld()
        {
            // Position-only test: a camera on the overworld target but turned in another direction
            // still counts as on the overworld.
            return (this.transform.position - overworldTarget.position).sqrMagnitude < 0.001f;
        }

        void Log(string msg)
        {
            Common.Util.Logger.Log(msg, LoggerCategory.DEBUG_VELRABEX);
        }

        /// <summary>
        /// Does nothing when already on the overworld. Otherwise the move is set up from the
        /// overworld target to the camera with playReverse, and OnAnimationFinished then enters
        /// Overworld.
        /// </summary>
        public void GoToOverworld()
        {
            if (!IsOnOverworld())
            {
                SetState(WorldMapState.TransitionToOverworld);
                AnimateToTarget(overworldTarget, zoomSpeed, true);
            }
        }

        public bool HistoryBackAvailable()
        {
            return true;
        }

        public static WorldMapCamera GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// The new state is stored before its visuals are applied, so GetState and the listeners
        /// see it.
        /// </summary>
        private void SetState(WorldMapState state)
        {
            this.state = state;
            switch (state)
            {
                case WorldMapState.TransitionToOverworld:
                    // Areas are re-unlocked with their own unlocked flag and the outlines come
                    // back, but only when an area or arena area is set.
                    if (focusedArea != null || arenaArea != null)
                    {
                        areaOutlines.SetActive(true);
                        foreach (WorldMapArea area in worldMapAreas)
                        {
                            area.Unlock(area.IsUnlocked());
                        }

                        ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.WorldMapZommOut, transform.position, SoundChannelType.UI, false, 1f, 0.0f, 0.0f, 1f);
                    }
                    break;
                // Leaving an area restores its click colliders and hides its dungeons; focusedArea
                // is cleared here. Area and arena icons are shown again, and arenaArea must not be
                // null at this point.
                case WorldMapState.Overworld:
                    isPlayingFirstTimeAnimation = false;
                    if (focusedArea != null)
                    {
                        focusedArea.SetAreaCollidersActive(true);
                        focusedArea.SetDungeonsActive(false);
                        focusedArea.SetAreaActive(false);
                        this.focusedArea = null;
                    }
                    else if (arenaArea != null)
                    {
                        arenaArea.SetAreaActive(false);
                    }
                    
                    foreach (WorldMapArea area in worldMapAreas)
                    {
                        area.ShowAreaIcon(true);
                    }
                    arenaArea.ShowIcon(true);
                    break;
                case WorldMapState.TransitionToArea:
                    // Only the focused area stays without an overlay. Outlines and all icons are
                    // hidden, and nothing changes when no area is focused, as during the arena
                    // unlock.
                    if (focusedArea != null)
                    {
                        focusedArea.SetDungeonsActive(true);
                        focusedArea.SetAreaActive(true);
                        areaOutlines.SetActive(false);
                        foreach (WorldMapArea area in worldMapAreas)
                        {
                            area.ShowAreaIcon(false);
                            area.SetOverlayActive(area != focusedArea);
                        }
                        arenaArea.ShowIcon(false);

                        ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.WorldMapZoomIn, transform.position, SoundChannelType.UI, false, 1f, 0.0f, 0.0f, 1f);
                    }
                    break;
                case WorldMapState.Area:
                    isPlayingFirstTimeAnimation = true;
                    if (focusedArea != null)
                    {
                        // Dragging is now limited to the area's bounds, and its colliders are
                        // turned off so clicks reach the dungeon nodes.
                        cameraBounds = focusedArea.cameraBounds.transform;
                        focusedArea.SetAreaCollidersActive(false);
                    }
                    else if (this.arenaArea != null)
                    {
                        // For the arena, the bounds come from a child transform found by that
                        // name. Find returns null if no such child exists.
                        cameraBounds = this.arenaArea.transform.Find("WORLD_MAP_CLUTTER_TENT_detailed_a_01");
                        arenaArea.SetAreaActive(true);
                    }
                    
                    break;
            }

            if (onWorldMapStateChanged != null)
            {
                onWorldMapStateChanged(state);
            }
        }

        private void OnDifficultyChanged(WorldMapDifficultyToggle.DifficultyToggle toggle)
        {
            WorldMapColors colors = toggle.colors;
            // The fog colour copies the background colour, so distant geometry fades into the sky
            // at each difficulty.
            GetComponent<Camera>().backgroundColor = colors.fogColor;
            RenderSettings.fogColor = GetComponent<Camera>().backgroundColor;
            RenderSettings.fogDensity = colors.fogDensity;
            RenderSettings.ambientLight = colors.ambientColor;
            directionalLight.color = colors.directionalColor;

            foreach (WorldMapArea area in worldMapAreas)
            {
                area.ChangeDifficulty(toggle.difficulty);
            }

            worldMapUI.DifficultyChanged(toggle.difficulty);

            // Redraws the path for the new difficulty and refreshes every area's unlocks. If the
            // focused area is locked at that difficulty, the camera zooms back to the overworld.
            UnlockPath(true);

            UpdateDungeonUnlocks();

            if (focusedArea != null && !focusedArea.IsUnlocked())
            {
                GoToOverworld();
            }
        }

        public WorldMapState GetState()
        {
            return this.state;
        }
    }
}
