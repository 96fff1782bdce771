/*
 * Runs one arena session as the current activity. It asks the server to start the arena, keeps the
 * current wave, spawns waves through the arena game manager, and reports each cleared wave and the
 * final close back to the server. Control goes from GetArena to the start response, which parses
 * the first wave and its loot. AttackWaveBossStarted then spawns that wave. OnWaveComplete asks
 * for the next wave, and its response either spawns it or, when no wave comes back, finishes the
 * arena. OnArenaComplete sends time, score and hero data and shows the stats dialog, and
 * OnClickedAfterArena leaves for the main page.
 */
using System.Collections.Generic;
using Common.Dungeon;
using Common.Tracking;
using Common.UI;
using Common.UI.Dialogs;
using Common.Util;
using Game.UI;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;
using Common.ObjectManager;

namespace Game.Arena
{
    public class ArenaInstance : CurrentActivityBase
    {
        public bool finished = false;

        private ArenaInfo arena_;
        private ArenaWaveData current_wave_;
        private GameObject stats_dialog_;
        /// <summary>
        /// These are the best score and wave read from the ArenaInfo at construction. They stay 0
        /// when it is null, and OnArenaComplete compares against them rather than against the
        /// arena_ fields it may update.
        /// </summary>
        private int highscore_;
        private int current_highest_wave_;
        /// <summary>
        /// GoToMainPage does nothing until this is true. OnClickedAfterArena sets it, and so does
        /// OnArenaComplete when the stats dialog is skipped.
        /// </summary>
        private bool waiting_for_arena_ = false;
        private bool do_stats_dialog_ = true;

        public ArenaInstance(ArenaInfo a)
        {
            arena_ = a;
            lootManager = new ArenaLootManager();
            dungeonStats = new DungeonStats();

            // A null ArenaInfo only skips these reads, but the other methods dereference arena_
            // and so expect a non-null one.
            if (a != null)
            {
                highscore_ = a.highest_score;
                current_highest_wave_ = a.highest_wave;
            }
        }

        public void GetArena()
        {
            // The loading screen is hidden while the start request is pending and shown again with
            // the arena name once the response arrives.
            LoadingScreen.SetVisible(false);

            //Get the wave data from the server.
            JObject json = new JObject();
            json.Add(KeyNames.ARENA_ID, Util.ToJToken(arena_.id));
            json.Add(KeyNames.DEVICE, Util.ToJToken(DeviceUtil.GetDeviceTrackingInfo()));

            Request request = GameServer.Send(KeyNames.ARENA_START, json, new ServerCallback(OnReceivedGetArenaDataResponse), RequestType.Normal);
        }

        private void OnReceivedGetArenaDataResponse(JObject response)
        {
            int lives_remaining = response.Value<int>(KeyNames.LIVES_REMAINING);

            int response_lives = ObjectManagerHub.Instance.HeroManager.ValidateLives(lives_remaining);

            ParseData(response);

            // A fresh observer is made on each arena start. OnWaveComplete and OnArenaComplete use
            // it to decide whether to attach a floor-count request, so they rely on this having
            // run first.
            floorObserver = new DungeonFloorObserver();

            ObjectManagerHub.Instance.MetricsTracker.TrackArenaEvent(ArenaTrackingEventType.Enter, arena_.GetTrackingType());

            LoadingScreen.Show(arena_.arena_name, null, LoadingScreen.Mode.Full);
        }

        private void ParseData(JObject response)
        {
            JObject wave = response.Value<JObject>(KeyNames.ARENA_WAVE);

            // This replaces current_wave_ outright. The wave's loot goes to the loot manager as
            // soon as its data arrives, before the wave is spawned.
            current_wave_ = wave.ToObject<ArenaWaveData>();

            //Add the loot (if any) to the manager.
            ((ArenaLootManager)lootManager).OnDungeonDropResponse(current_wave_.loot);
        }

        private void StartWave()
        {
            ArenaGameManager.GetArenaManagerInstance().SpawnWave(current_wave_);
        }

        /// <summary>
        /// Boss-wave loot is generated before the spawn. In this class, the first wave parsed from
        /// the start response can only be spawned through here.
        /// </summary>
        public virtual void AttackWaveBossStarted()
        {
            lootManager.GenerateLootForBossWave();
            StartWave();
        }

        /// <summary>
        /// A completion for any wave other than current_wave_ is only logged and no request is
        /// sent. Floor data is still cleared at the end either way.
        /// </summary>
        public virtual void OnWaveComplete(ArenaWaveData wave)
        {
            //See if we're wave complete, or arena complete.
            if (wave.id == current_wave_.id)
            {
                ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackSettingChanged(Helpers.StringTable.GetString2(62411) + arena_.id, KeyNames.WAVE + wave.id, false);
                ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackSettingChanged(Helpers.StringTable.GetString2(62411) + arena_.id + KeyNames.DUNGEON_COMPLETE, KeyNames.WAVE + wave.id, true);

                // The wave is won: its loot is the player's, as the server keeps it on the request below.
                ObjectManagerHub.Instance.InventoryManager.IntegrateLoot(new Game.Loot.Base(wave.loot.ToObject<Game.Loot.LootData>(), null));

                //Get new wave data, and spawn it
                CompositeRequest request = new CompositeRequest(KeyNames.NEW_ARENA_WAVE, new ServerCallback(OnReceivedNewWaveResponse), RequestType.Retryable);

                // The payload names the cleared wave and carries the elapsed time and points so
                // far from dungeonStats. The server uses these to decide the next wave.
                JObject json = new JObject();
                json.Add(KeyNames.ARENA_ID, Util.ToJToken(arena_.id));
                json.Add(KeyNames.WAVE_ID, Util.ToJToken(wave.id));
                json.Add(KeyNames.TOTAL_TIME, Util.ToJToken(dungeonStats.GetElapsedTime()));
                json.Add(KeyNames.ARENA_SCORE, Util.ToJToken(dungeonStats.GetPointsEarned()));
                // The floor-count delegate is added only when the observer says it is due, so the
                // request may carry the wave payload alone.
                if (floorObserver.ShouldSendFloorCountResponse())
                    request.AddDelegate(floorObserver.GetFloorCountRequest);

                request.Run(json);

                Request r = GameServer.Send((Request)request);
            }
            else
            {
                Common.Util.Logger.LogError("NEW WAVE STARTED BEFORE CURRENT WAVE comPLETE; DIDN'T CONSIDER THIS",
                    LoggerCategory.NO_CATEGORY);
            }

            // This runs on both branches, so floor data never carries over into the next wave.
            floorObserver.ClearFloorData();
        }

        private void OnReceivedNewWaveResponse(JObject response)
        {
            //Spawn the new wave
            JObject wave = response.Value<JObject>(KeyNames.ARENA_WAVE);

            //If there is no wave, the arena is over.
            if (wave != null)
            {
                // ParseData reads the same ARENA_WAVE key again, and it is reached only when that
                // key is present.
                ParseData(response); //Grab the new wave data

                StartWave();
            }
            else
            {
                //Arena is over, word.
                dungeonStats.OnArenaComplete();

                ArenaGameManager.GetArenaManagerInstance().ArenaFinished();
            }
        }

        public override int GetDungeonStat()
        {
            // Once elapsed time passes the arena timer, the stat is capped at the timer. With
            // timer 300 and elapsed 320 it returns 300; at 300 or below it returns the base value.
            return dungeonStats.GetElapsedTime() > arena_.timer ? arena_.timer : base.GetDungeonStat();
        }

        public virtual void OnArenaComplete(ArenaExitCode exit)
        {
            //Submit logging.
            dungeonStats.SubmitElapsedTime();

            floorObserver.SetWaitingForResponse();

            //Submit the closing information + Score for the arena.
            CompositeRequest closing_request = new CompositeRequest(KeyNames.ARENA_CLOSED, new ServerCallback(OnReceivedClosingDataResponse), RequestType.Persistent);

            JObject json = new JObject();
            json.Add(KeyNames.ARENA_ID, Util.ToJToken(arena_.id));
            json.Add(KeyNames.TOTAL_TIME, Util.ToJToken(dungeonStats.GetElapsedTime()));
            json.Add(KeyNames.ARENA_SCORE, Util.ToJToken(dungeonStats.GetPointsEarned()));

            if (floorObserver.ShouldSendFloorCountResponse())
                closing_request.AddDelegate(floorObserver.GetFloorCountRequest);

            // A record is written only when it is strictly better. For example, 1500 points
            // against a stored 1200 sets highest_score to 1500, while a tie leaves it as it is.
            if (dungeonStats.GetPointsEarned() > highscore_)
                arena_.highest_score = dungeonStats.GetPointsEarned();

            // current_wave_ is the last wave parsed from a response, so an arena that ends
            // mid-wave counts the wave still in progress.
            if (current_wave_.id > current_highest_wave_)
                arena_.highest_wave = current_wave_.id;

            closing_request.AddDelegate(ObjectManagerHub.Instance.HeroManager.BuildActiveHeroPayload); //Update the server with Hero data.

            closing_request.Run(json);

            // The closing request goes out before exit tracking and the dialog. The dialog's
            // continue button stays inactive until its response arrives.
            Request request = GameServer.Send((Request)closing_request);

            OnArenaExit(exit);
            dungeonStats.OnArenaComplete();

            //Show the arena complete screen
            ObjectManagerHub.Instance.DialogManager.RefreshLayout();

            // When the dialog is skipped, the flag is set here so that a later GoToMainPage call
            // goes ahead without a click.
            if (do_stats_dialog_)
                stats_dialog_ = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.ARENA_STATS_DIALOG, null, true, string.Empty, false);
            else
                waiting_for_arena_ = true;
        }

        private void OnArenaExit(ArenaExitCode exit)
        {
            // Any exit code other than TimeUp or HeroKO is tracked as ArenaCleared.
            ArenaTrackingEventType ev = ArenaTrackingEventType.ArenaCleared;

            switch (exit)
            {
                case ArenaExitCode.TimeUp: ev = ArenaTrackingEventType.TimeUp; break;
                case ArenaExitCode.HeroKO: ev = ArenaTrackingEventType.HeroKO; break;
            }

            ObjectManagerHub.Instance.MetricsTracker.TrackArenaEvent(ev, arena_.GetTrackingType());
        }

        private void OnReceivedClosingDataResponse(JObject response)
        {
            // If no stats dialog was shown, the closing response has no effect here.
            if (stats_dialog_ != null)
                stats_dialog_.GetComponent<ArenaStatsView>().ActivateContinueButton();
        }

        public void OnClickedAfterArena()
        {
            waiting_for_arena_ = true;
            GoToMainPage();
        }

        void GoToMainPage()
        {
            // The HUD and side menu are restored before the activity is cleared and the loading
            // screen is shown.
            if (waiting_for_arena_)
            {
                ObjectManagerHub.Instance.DialogManager.SetHudVisible(true);
                ObjectManagerHub.Instance.DialogManager.SetDialogActive(DIALOG_TYPE.SIDE_MENU_DIALOG, true);
                // The run is over: the next run becomes the current activity.
                ObjectManagerHub.Instance.currentActivity.ClearActivity();
                LoadingScreen.Show(Helpers.StringTable.GetString2(9684), null, LoadingScreen.Mode.Full);
            }
        }

        public override int GetActivityId()
        {
            return arena_.id;
        }

        public int GetHighestWave()
        {
            return current_highest_wave_;
        }

        public int GetCurrentWave()
        {
            // This is only valid once a response has set current_wave_.
            return current_wave_.id;
        }

        public ArenaInfo GetArenaInfo()
        {
            return arena_;
        }

        #region Event Engine Hooks

        public virtual int GetTotalArenaTime()
        {
            return arena_.timer;
        }

        public void OnCaptureMonster() //EE Hook
        {
            dungeonStats.OnCaptureMonster();
        }

        public List<int> getUsedMonsterIds()
        {
            // A new list is returned, so callers can change it without touching
            // arena_.used_monsters.
            return new List<int>(arena_.used_monsters);
        }

        #endregion
    }
}
