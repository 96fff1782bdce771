/*
 * Drives the screen shown after the active hero dies. It fills the labels from hero and inventory
 * data and offers a revive at either cost type, or leaving the dungeon. Both revive buttons go
 * through CheckForReviveOptions. In an elite dungeon it opens a retry dialog and waits for an
 * EliteDungeonReviveEvent. Otherwise it revives at once, re-enables the dungeon HUD layer and
 * closes. The uiOpened flag is shared by every path and blocks further button presses once a
 * revive or exit has begun.
 */
using UnityEngine;

using Common.Util;
using Common.Hero;
using Common.ObjectManager;
using Common.EventManagement;
using Common.UI;
using Common.Dungeon;

using Game.Core;
using Game.NPC;
using Game.Audio;

using Server;

namespace Game.UI
{
    /// <summary>
    /// The script for the hero death UI
    /// </summary>
    public partial class DieUIController : MonoBehaviour, UIManagement.IHistory
    {
        public UILabel soulCostLabel;
        public UIButton reviveWithScrollButton;
        public UIButton reviveWithSoulsButton;
        public UILabel scrollsLabel;

        public GameObject bossContainer;

        public UILabel heroName;
        public UILabel heroDates;

        public AmbientOneShots ambientOneShots;
        public SoundTriggers ambientLoop;

        int floor;

        /// <summary>
        /// Set by PrepareRevival and ExitConfirmed; while true the revive and exit buttons return
        /// early. Only the elite dialog's Back choice clears it again.
        /// </summary>
        bool uiOpened;

        CharacterSounds characterSounds;

        /// <summary>
        /// Cost type from the last revive button press, kept so the elite-dialog callback later
        /// revives or builds its request with the same cost.
        /// </summary>
        ReviveCostType reviveCostType;
        
        /// <summary>
        /// Shows the fallen hero: its name, its revive cost in souls (as the revive takes it) and
        /// the revive scrolls the player holds.
        /// </summary>
        void Start()
        {
            Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
            heroName.text = hero.GetName();
            // The label shows the hero's coin count after it passes through the logic's
            // rounded-modifier lookup keyed by a string-table entry, not the raw coin count.
            soulCostLabel.text = ObjectManagerHub.Instance.Logic.GetRoundedModifiedValue(Helpers.StringTable.GetString2(14563), hero.GetCoins()).ToString();
            scrollsLabel.text = ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(32).ToString();
        }

        /// <summary>
        /// Loads a prefab from the Bosses resource folder, fits it into bossContainer and loads its
        /// monster sound pack, then schedules the engage voice with a delay of 1.
        /// </summary>
        void InstantiateBossByName(string bossName)
        {
            var bossAsset = ResourceUtil.Load<GameObject>("Bosses/" + bossName, true);
            var boss = Instantiate(bossAsset) as GameObject;

            // adjust transform
            boss.transform.parent = bossContainer.transform;
            // The parent is assigned first, so these local values place the boss at the
            // container's origin, unrotated, at 2.4 times unit scale.
            boss.transform.localScale = Vector3.one * 2.4f;
            boss.transform.localPosition = Vector3.zero;
            boss.transform.localEulerAngles = Vector3.zero;

            // Applied recursively, so every child mesh of the boss moves to the UI layer as well.
            SetLayerForAllChildren(boss.transform, "UI");
            boss.GetComponent<NPCModelInfo>().ApplyAnimationOverrides();
            characterSounds = boss.GetComponent<CharacterSounds>();
            ObjectManagerHub.Instance.SFXM.LoadMonsterPack(characterSounds.monsterSoundGroup);
            Invoker.Invoke(DelayedEngageSound, 1);
        }

        void DelayedEngageSound()
        {
            // Reads characterSounds, which only InstantiateBossByName sets, so this must run after
            // that method.
            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(characterSounds.engageVoice, ObjectManagerHub.Instance.CameraControl.transform.position,
                SoundChannelType.UI, false, 1f, 0f, 0d, 1f);
        }

        void SetLayerForAllChildren(Transform root, string layerName)
        {
            MeshUtil.SetLayerRecursively(root, LayerMask.NameToLayer(layerName));
        }

        public void ReviveWithScroll()
        {
            CheckForReviveOptions(ReviveCostType.SCROLL);
        }

        public void ReviveWithSouls()
        {
            CheckForReviveOptions(ReviveCostType.SOULS);
        }

        /// <summary>
        /// Stores the cost, then either defers to the elite retry dialog or runs the full plain
        /// revive and closes this screen.
        /// </summary>
        void CheckForReviveOptions(ReviveCostType reviveCostType)
        {
            if (uiOpened)
                return;

            this.reviveCostType = reviveCostType;

            DungeonInstance dungeonInstance = ObjectManagerHub.Instance.currentActivity.mDungeon;
            // elite dungeon case
            if (dungeonInstance.IsEliteDungeon)
            {
                // The listener is added on each elite press; OnReviveOptionChosen removes itself
                // on the first event, so one choice is handled per dialog.
                GameObject popup = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.RETRY_ELITE_DUNGEON_UI, gameObject, true, string.Empty, false);
                Events.Instance.AddListener<EliteDungeonReviveEvent>(OnReviveOptionChosen);
            }
            else
            {
                Revive();

                // Runs after Revive; the HUD layer is restored and floor parameters are reapplied
                // only when a game manager instance exists, before this dialog closes.
                ResetMainCamera();

                if (GameManagerBase.GetInstance() != null)
                {
                    GameManagerBase.GetInstance().floorParams.ApplyFloorParams();
                }
                this.CloseDialogForObject(string.Empty);
            }
        }

        void PrepareRevival()
        {
            // turn off ambient loops
            ambientLoop.StopPlayingSounds();
            ambientOneShots.enabled = false;
            // fade out the channels
            ObjectManagerHub.Instance.SFXM.FadeInChannel(SoundChannelType.Ambient, false);
            ObjectManagerHub.Instance.SFXM.FadeInChannel(SoundChannelType.Effect, false);
            ObjectManagerHub.Instance.SFXM.FadeInChannel(SoundChannelType.DungeonMisc, false);
            ObjectManagerHub.Instance.SFXM.FadeInChannel(SoundChannelType.Music, false);

            // Set here so both revive paths, and the world-map choice, lock the buttons.
            uiOpened = true;
        }

        void Revive()
        {
            PrepareRevival();

            // actual revive logic
            ObjectManagerHub.Instance.HeroManager.ReviveActiveHero(reviveCostType);
        }

        /// <summary>
        /// Removes itself first. Retry revives and then waits for HeroRevivedEvent. GoToWorldmap
        /// silences audio but skips ReviveActiveHero; instead it wraps the builder's revive
        /// callback in a persistent composite request, registers it as the dungeon's final request,
        /// runs it and sends it to the server.
        /// </summary>
        void OnReviveOptionChosen(EliteDungeonReviveEvent e)
        {
            Events.Instance.RemoveListener<EliteDungeonReviveEvent>(OnReviveOptionChosen);
            switch (e.EventType)
            {
                case EliteDungeonReviveEventType.Retry:
                    Revive();
                    Events.Instance.AddListener<HeroRevivedEvent>(RestartDungeon);
                    break;
                case EliteDungeonReviveEventType.GoToWorldmap:
                    PrepareRevival();

                    CompositeRequest request = new CompositeRequest("request-name", null, RequestType.Persistent);
                    request.AddDelegate(ObjectManagerHub.Instance.HeroManager.CreateReviveBuilder(reviveCostType).BuildReviveCallback);
                    ObjectManagerHub.Instance.currentActivity.mDungeon.AddFinalRequest(request);
                    request.Run(null);
                    Request r = GameServer.Send(request);
                    this.CloseDialogForObject(string.Empty);
                    break;
                case EliteDungeonReviveEventType.Back:
                    // Back only unlocks the buttons; the retry dialog closes itself.
                    uiOpened = false;
                    break;
                default:
                    break;
            }
        }

        void RestartDungeon(HeroRevivedEvent e)
        {
        }

        /// <summary>
        /// Asks for confirmation first; only the OK button reaches ExitConfirmed, and Cancel has no
        /// callback.
        /// </summary>
        public void Exit()
        {
            if (uiOpened)
                return;

            GameObject popup = PopUpUtil.ShowTwoButtonPopUp("Exit Dungeon", "Are you sure you want to exit the dungeon?",
                null, ExitConfirmed, string.Empty, DIALOG_TYPE.GENERIC_POPUP_DIALOG, PopUpUtil.ButtonType.Ok, PopUpUtil.ButtonType.Cancel, true, true, null, 0);
        }

        void ExitConfirmed()
        {
            // Locks the buttons and restores the HUD before the session ends.
            uiOpened = true;
            ResetMainCamera();
            this.CloseDialogForObject(string.Empty);

            // The run ends either way. A tutorial quit is tracked as a give-up instead of loading
            // the world map.
            ObjectManagerHub.Instance.currentActivity.mDungeon.EndGameSession(false);
            if (ObjectManagerHub.Instance.pContent.GetValue())
            {
                ((Common.Tracking.IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackHeroEvent(Common.Tracking.HeroTrackingEventType.GiveUp, 0, 0);
            }
            else
                LoadingScreen.Show(ObjectManagerHub.WorldMapScene, null, LoadingScreen.Mode.Full);
        }
        /// <summary>
        /// Re-enables the dungeon HUD layer on the dialog manager; both the plain revive and the
        /// exit path call it before closing.
        /// </summary>
        public void ResetMainCamera()
        {
            ObjectManagerHub.Instance.DialogManager.SetHudLayerActive(HUD_LAYERS.DUNGEON, true);
        }

        /// <summary>
        /// Handle when going back one step in history
        /// </summary>
        public void OnHistoryBack()
        {
            // Do nothing here since this is a persistent window essentially
        }
    }
}
