/*
 * Runs one arena run on top of the shared game manager: it puts the hero at the arena spawn point,
 * sets the clock to the run's total time, counts down, then lets the arena activity drive the
 * waves through SpawnWave. Two flags gate the work: isCounting lets the clock tick, while
 * isRunning lets OnUpdate watch for time-up, a cleared wave and the hero's death. Each wave loads
 * its pattern, shows its overlays, spawns its monsters, and reports back through OnWaveComplete
 * once all its monsters are down. Time-up, a knocked-out hero or ArenaFinished all end the run
 * through ExitDelayed, which reports the exit code to the arena activity after exitDelay seconds.
 */
using UnityEngine;
using Game.Core;
using Game.Audio;
using Common.ObjectManager;
using Common.EventManagement;
using Common.Util;
using Game.UI.HUDElements;
using Game.UI;
using Common.UI;

namespace Game.Arena
{
    public class ArenaGameManager : GameManagerBase
    {
        [SerializeField]
        protected GameObject hudPanel;

        /// <summary>
        /// Wave last handed to SpawnWave; AdvanceWave, DisplayFight and DisplayWaveInfo read it, so
        /// it must be set before any of them runs.
        /// </summary>
        protected ArenaWaveData currentWaveData = null;

        /// <summary>
        /// When true, OnUpdate checks for time-up, a cleared wave and the hero's death. It is set
        /// in Start before the clock ticks, cleared between waves and at the end of the run.
        /// </summary>
        bool isRunning = false;

        /// <summary>
        /// When true, the run's clock counts down and monster deaths can trigger cheers; it is set
        /// once the opening countdown ends and cleared on exit.
        /// </summary>
        bool isCounting = false;

        protected ArenaWavePattern arenaWavePattern = null;

        /// <summary>
        /// Seconds left in the run, set by SetTime and reduced by frame time while isCounting
        /// holds.
        /// </summary>
        float countdownTimer = 0;

        [SerializeField]
        int countdown = 3;

        float countdownTickDuration = 1.0f;

        float startWaveDelay = 2.0f;

        float despawnMonsterDelayAfterWave = 2.7f;

        [SerializeField]
        float exitDelay = 3.0f;

        protected ArenaExitCode arenaExitCode;

        protected override void OnAwake(GameObject camera)
        {
            // The clock starts full here, so the time-up check in OnUpdate does not fire while the
            // opening countdown runs and the clock is still stopped.
            SetTime(ObjectManagerHub.Instance.currentActivity.mArena.GetTotalArenaTime());

            GameObject startPoint = GameObject.FindGameObjectWithTag("ArenaSpawnpoint");
            SpawnPlayerAt(ObjectManagerHub.Instance.HeroManager.GetActiveHero(), startPoint);

            // On the hud
            GameObject hud = this.ShowDialog(DIALOG_TYPE.ARENA_GAME_UI, gameObject);

            bool success = ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.ARENA_GAME_UI, true);
        }

        void Start()
        {
            DeathNotification.SetParent(this);

            LoadingScreen.SetVisible(false);

            Resume(false, false);

            // start the game
            isRunning = true;

            // The countdown must not start behind the preloader, so it waits for that dialog's
            // Destroyed event.
            if (ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER))
            {
                // Wait till it's closed
                ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
            }
            else
            {
                Invoker.Invoke(InitialCountDown, 1.0f);
            }
        }

        void OnDestroy()
        {
            // The arena's HUD and the hero's go with its level: the next run opens them anew, their buttons on that run's input.
            this.HideDialog(DIALOG_TYPE.ARENA_GAME_UI);
            this.HideDialog(DIALOG_TYPE.HERO_HUD);
        }

        void OnDialogEvent(DialogEvent e)
        {
            // Other dialog events are ignored; the listener stays attached until the preloader
            // itself goes.
            if (e.EventType == DialogEventType.Destroyed
                && e.GetDialogType() == DIALOG_TYPE.PRELOADER)
            {
                // The listener is removed first, so the countdown is scheduled only once.
                ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);

                Invoker.Invoke(InitialCountDown, 1.0f);
            }
        }

        public override string GetAIManagerParamsID()
        {
            return Constants.DATA_ID.AI_CONFIG_ARENA_1;
        }

        /// <summary>
        /// Shows one number per second and schedules itself again. With countdown at 3 it shows
        /// "3", "2" and "1", and when the number reaches 0 after the third tick, the fight starts.
        /// </summary>
        void InitialCountDown()
        {
            DisplayOverlay(
                this.countdown.ToString(),
                0.9f,
                SoundEffectType.UIJingleBeep,
                false,
                TextOverlayType.Arena
            );

            countdown--;

            if (countdown <= 0)
            {
                // Start the game
                StartArenaCountDown();
            }
            else
            {
                Invoker.Invoke(InitialCountDown, 1.0f);
            }
        }

        void StartArenaCountDown()
        {
            // The hero enters the first wave with full health and mana and no skill on cooldown.
            this.GetPlayerCombatController().RefillHealthAndMana();

            this.GetSkillController().ResetCooldowns();

            isCounting = true;

            // The fight begins with the run's first wave.
            ObjectManagerHub.Instance.currentActivity.mArena.AttackWaveBossStarted();

            PlayAudienceCheer(2.0f);
        }

        protected override void OnUpdate()
        {
            if (isCounting)
            {
                // Only frame time spent while counting is taken off, so the countdown and the exit
                // delay do not use up arena time.
                countdownTimer -= Time.deltaTime;
            }

            if (isRunning)
            {
                // A clock at or below zero ends the run; ExitDelayed clears isRunning, so the
                // checks below do not advance a wave in the same frame.
                if (countdownTimer <= 0f)
                {
                    DisplayOverlay(
                        "UI_ARENA_OUT_OF_TIME",
                        2.5f,
                        SoundEffectType.UIJingleTimeUp
                    );

                    ExitDelayed(ArenaExitCode.TimeUp);
                }

                // Checked again because the time-up branch may have just stopped the run.
                if (isRunning)
                {
                    // No wave is up before the first spawns.
                    if (arenaWavePattern != null && arenaWavePattern.AllMonstersDefeated())
                    {
                        AdvanceWave();
                    }
                }

                if (!this.GetPlayerCombatController().IsAlive())
                {
                    this.HideDialog(DIALOG_TYPE.HERO_HUD);

                    DisplayOverlay(
                        "UI_ARENA_COMPLETED",
                        2.5f,
                        SoundEffectType.None,
                        false,
                        TextOverlayType.ArenaKO
                    );

                    // The dungeon manager is told the hero died.
                    ObjectManagerHub.Instance.DungeonManager.arenaHeroDied = true;

                    // On a KO the monsters are left standing until Exit disables them.
                    ExitDelayed(ArenaExitCode.HeroKO);

                    AudioSource source = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.MiscAudienceBoo, Vector3.zero, SoundChannelType.DungeonMisc, false, 1.0f, 0.0f, 0, 1.0f);
                }
            }

        }

        void ExitDelayed(ArenaExitCode exitCode)
        {
            // Both flags are cleared at once, so the clock freezes and OnUpdate stops its checks
            // while the exit delay runs.
            isCounting = false;

            isRunning = false;

            // Kill remaining monsters if not only the hero has died
            if (exitCode != ArenaExitCode.HeroKO)
            {
                DisableMonsters();
            }

            this.arenaExitCode = exitCode;

            Invoker.Invoke(Exit, exitDelay);
        }

        void Exit()
        {
            // Pickups are turned off.
            pickupsEnabled = false;

            // The arena activity gets the stored exit code only now, after the delay, so the
            // overlay and sound play out first.
            ObjectManagerHub.Instance.currentActivity.mArena.OnArenaComplete(arenaExitCode);

            // Deactivating the manager stops its per-frame updates.
            this.gameObject.SetActive(false);

            if (arenaWavePattern != null)
            {
                DisableMonsters();
            }
        }

        public void ArenaFinished()
        {
            // The key is passed through string.Format with no arguments before lookup.
            DisplayOverlay(
                string.Format("UI_ARENA_CLEARED", new object[0]),
                2.5f,
                SoundEffectType.None
            );

            ExitDelayed(ArenaExitCode.AllWavesCleared);
        }

        /// <summary>
        /// Does nothing without a player combat controller. Otherwise, from this call, the wave
        /// info shows after 1 second, the fight overlay after 2 seconds and the monsters spawn
        /// after 2.7 seconds.
        /// </summary>
        public void SpawnWave(ArenaWaveData nextWave)
        {
            if (this.GetPlayerCombatController() != null)
            {
                currentWaveData = nextWave;
                // The wave's pattern is put up now: its spawns make their monsters as they start,
                // before the monsters are spawned.
                arenaWavePattern = ResourceUtil.Load<GameObject>(nextWave.pattern, true).GetComponent<ArenaWavePattern>();

                Invoker.Invoke(DisplayWaveInfo, countdownTickDuration);
                Invoker.Invoke(SpawnMonsters, despawnMonsterDelayAfterWave);
                Invoker.Invoke(DisplayFight, startWaveDelay);
            }
        }

        /// <summary>
        /// Called once all of a wave's monsters are down. It stops the checks and hides the
        /// pattern, so OnUpdate does not report the same wave twice before the next one spawns.
        /// </summary>
        void AdvanceWave()
        {
            isRunning = false;

            arenaWavePattern.gameObject.SetActive(false);

            // Only waves marked unlocks_chest send the Received chest event, with the wave id, to
            // both global listeners and the HUD.
            if (currentWaveData.unlocks_chest)
            {
                ArenaChestEvent chestEvent = new ArenaChestEvent(ArenaChestEventType.Received, null, currentWaveData.id);
                Events.Instance.Dispatch(chestEvent);
                // The arena's HUD shows the chest won.
                ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.ARENA_GAME_UI).GetComponentInChildren<Common.UI.Dialogs.ArenaChestDisplay>(true).SetData(chestEvent);
            }

            // The arena activity decides what follows, such as the next SpawnWave or
            // ArenaFinished.
            ObjectManagerHub.Instance.currentActivity.mArena.OnWaveComplete(currentWaveData);
        }

        /// <summary>
        /// Safe to call before any wave exists, since nothing happens without a pattern.
        /// </summary>
        void DisableMonsters()
        {
            if (arenaWavePattern != null)
            {
                arenaWavePattern.Clear();
            }
        }

        void SpawnMonsters()
        {
            SpawnMonsters(currentWaveData);
        }

        /// <summary>
        /// The wave's pattern (the prefab of its enemy spawns) spawns the monsters and keeps track
        /// of them.
        /// </summary>
        void SpawnMonsters(ArenaWaveData wave)
        {
            arenaWavePattern.Spawn();
            // The wave is up: its end, the time and the hero are watched again while the clock
            // runs (not after the run has ended).
            isRunning = isCounting;
        }

        /// <summary>
        /// The overlay text depends on what follows: "defeat monsters" if another wave comes,
        /// "fight for chest" on the last one.
        /// </summary>
        void DisplayFight()
        {
            string locaKey;

            if (currentWaveData.isNextWaveAvailable())
            {
                locaKey = "UI_ARENA_DEFEAT_MONSTERS";
            }
            else
            {
                locaKey = "UI_ARENA_FIGHT_FOR_CHEST";
            }

            // It skips the overlay queue so the call to fight is not held behind other overlays.
            DisplayOverlay(
                locaKey,
                2.2f,
                SoundEffectType.UIJingleStartFight,
                true
            );
        }

        void DisplayWaveInfo()
        {
            string rawText = "UI_ARENA_WAVE";
            // Wave ids start at 0, so a wave with id 2 is shown as wave 3.
            string[] param = new string[2] { "UI_CONSTANT_WAVE", (currentWaveData.id + 1).ToString() };
            string locaText = LocaUtil.GetText(rawText, param);
            TextOverlayPrototype overlayLevelIntro = TextOverlayBase.CreateOverlay(TextOverlayType.LevelIntro, locaText, true, false) as TextOverlayPrototype;
            overlayLevelIntro.stayDuration = 2.5f;
        }

        /// <summary>
        /// Looks up the text for the key, shows it for the given number of seconds and plays the
        /// sound, unless it is None.
        /// </summary>
        void DisplayOverlay(
            string locaKey,
            float duration = 2.5f,
            SoundEffectType soundEffectType = SoundEffectType.None,
            bool ignoreQueue = false,
            TextOverlayType type = TextOverlayType.Arena)
        {
            var overlay = TextOverlayBase.CreateOverlay(type, LocaUtil.GetText(locaKey), true, ignoreQueue) as TextOverlayArena;
            overlay.stayDuration = duration;

            if (soundEffectType != SoundEffectType.None)
            {
                AudioSource source = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(soundEffectType, Vector3.zero, SoundChannelType.UI, false, 1.0f, 0.0f, 0, 0.5f);
            }
        }

        public void MonsterDied(GameObject go)
        {
            // The pattern learns of the death first, so the AllMonstersDefeated check below counts
            // this monster.
            if (arenaWavePattern != null)
            {
                arenaWavePattern.MonsterDied(go);
            }

            // Cheers are played only while the clock runs, not after the run has ended.
            if (isCounting)
            {
                NPCController npcController = go.GetComponent<NPCController>();

                bool isBoss =
                    npcController.category == NPCController.NPCCategory.WingBoss ||
                    npcController.category == NPCController.NPCCategory.DungeonBoss;

                // Play sound if killed monster is a boss or the wave has ended
                if (isBoss || arenaWavePattern.AllMonstersDefeated())
                {
                    // A boss kill, or the last kill of a wave, gets an instant cheer.
                    PlayAudienceCheer();
                }
            }
        }

        void PlayAudienceCheer(float delay = 0.0f)
        {
            // Play random audience cheer
            float pitch = UnityEngine.Random.Range(0.8f, 1.2f);
            // Pitch and start time are varied at random, so repeated cheers do not sound the same.
            float time = UnityEngine.Random.Range(-0.3f, 0.3f);

            AudioSource source = ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.MiscAudienceCheer, Vector3.zero, SoundChannelType.UI, false, pitch, time, delay, 1.0f);
        }

        /// <summary>
        /// Seconds; OnUpdate counts the value down by frame time.
        /// </summary>
        public void SetTime(int time)
        {
            countdownTimer = time;
        }

        public float GetTime()
        {
            return countdownTimer;
        }

        public static ArenaGameManager GetArenaManagerInstance()
        {
            // The as cast gives null when the shared instance is another manager type.
            return instance as ArenaGameManager;
        }
    }
}
