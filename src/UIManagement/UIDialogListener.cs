/*
 * Subscribes to DialogEvent on a UIManager's dispatcher and turns dialog changes into game-wide
 * effects: pausing or resuming input and game time, hiding the hero HUD and game UI, and sending
 * the village camera back to the town hall. Initialize must be called with a manager before any
 * event is handled, because until then nothing is subscribed. On spawn and destroy, the pause
 * states are recomputed from the manager's IsInputPaused and IsGameplayPaused. Side-menu size
 * changes set them directly from the new size instead. Input, time and HUD changes are skipped
 * whenever GameManagerBase has no instance.
 */
using System;
using UnityEngine;
using Common.EventManagement;
using Game.Core;

namespace UIManagement
{
    public class UIDialogListener
    {
        UIManager manager;
        /// <summary>
        /// Scene name checked against a destroyed dialog's message; when the two are equal, the
        /// camera is not sent back to the town hall. It is static, so every listener shares it.
        /// </summary>
        public static string DefaultTarget = ScriptLocalization.common.default_commander;
        public void Initialize(UIManager _manager)
        {
            // Unsubscribe from the old manager first, so calling Initialize again moves the
            // handler instead of registering it twice.
            RemoveListener();

            manager = _manager;

            AddListener();
        }

        private void OnDialogEvent(DialogEvent evt)
        {
            // Spawned and Destroyed both change which dialogs are open, so both recompute input
            // and time pausing from the manager; size events act only on the side menu.
            switch (evt.EventType)
            {
                case DialogEventType.Spawned:
                    HandleDialogSpawned();
                    UpdateInfoMode();
                    break;
                case DialogEventType.Destroyed:
                    HandleDialogSpawned();
                    UpdateInfoMode();
                    // The event's message is passed as the scene to load, and it can suppress the
                    // camera return.
                    HandleDialogDestroyed(evt.GetDialogType(), evt.GetMessage());
                    break;
                case DialogEventType.FullSize:
                    HandleDialogSizeChange(evt.GetDialogType(), true);
                    break;
                case DialogEventType.SmallSize:
                    HandleDialogSizeChange(evt.GetDialogType(), false);
                    break;
                
            }
        }

        /// <summary>
        /// Only the side menu reacts. Full size pauses input and time, hides HERO_HUD and GAME_UI,
        /// and clears camera control; small size resumes input and time and shows both dialogs
        /// again.
        /// </summary>
        private void HandleDialogSizeChange(DIALOG_TYPE dialog_type, bool isFullSize)
        {
            switch (dialog_type)
            {
                case DIALOG_TYPE.SIDE_MENU_DIALOG:
                    HandleListenerInputBlock(isFullSize);
                    HandleListenerTimeScaleChange(isFullSize);

                    if (Game.Core.GameManagerBase.GetInstance() != null)
                    {
                        manager.SetDialogsActive(!isFullSize, new DIALOG_TYPE[] { DIALOG_TYPE.HERO_HUD, DIALOG_TYPE.GAME_UI });
                        if (isFullSize)
                        {
                            Common.ObjectManager.ObjectManagerHub.Instance.CameraControl.ClearAll(true);
                        }
                    }                    
                    break;
            }
        }

        private void HandleDialogSpawned()
        {
            HandleListenerInputBlock(manager.IsInputPaused());
        }

        /// <summary>
        /// For the listed village dialogs, when the dialog history count is zero the camera zooms
        /// to the town hall, unless its last animation state is already the town hall or
        /// sceneToLoad equals DefaultTarget; other dialog types do nothing.
        /// </summary>
        private void HandleDialogDestroyed(DIALOG_TYPE dialog_type, string sceneToLoad = "")
        {
            switch (dialog_type)
            {
                case DIALOG_TYPE.FAMILYTREE_DIALOG:
                case DIALOG_TYPE.WEAPON_CRAFTING_DIALOG:
                case DIALOG_TYPE.ARMOR_CRAFTING_DIALOG:
                case DIALOG_TYPE.ACCESSORY_CRAFTING_DIALOG:
                case DIALOG_TYPE.STASH_DIALOG:
                case DIALOG_TYPE.ALCHEMY_DIALOG:
                case DIALOG_TYPE.CUBE_VAULT_DIALOG:
                case DIALOG_TYPE.GOLD_VAULT_DIALOG:
                case DIALOG_TYPE.KEEP_DIALOG:
                case DIALOG_TYPE.LIBRARY_DIALOG:
                case DIALOG_TYPE.SHOP_DIALOG:
                case DIALOG_TYPE.MESSAGES:
                case DIALOG_TYPE.ACHIEVEMENT_DIALOG:
                case DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG:
                case DIALOG_TYPE.UPGRADE_DIALOG:
                case DIALOG_TYPE.HERO_VILLAGE_DIALOG:
                case DIALOG_TYPE.TRAINING_DIALOG:
                case DIALOG_TYPE.AQUIRED_HERO_POPUP:

                    // If no other window is present return the camera to townHall
                    if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetDialogHistoryCount() == 0)
                    {
                        if (VillageCamera.GetInstance() != null)
                        {
                            if (VillageCamera.GetLastAnimationState() != ScriptLocalization.common.townhall)
                            {
                                if (!sceneToLoad.Equals(DefaultTarget))
                                {
                                    VillageCamera.GetInstance().ZoomTo(ScriptLocalization.common.townhall, null, true);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// True pauses the input manager and false resumes it; nothing happens without a
        /// GameManagerBase instance.
        /// </summary>
        private void HandleListenerInputBlock(bool preventInput)
        {
            if (Game.Core.GameManagerBase.GetInstance() != null)
            {
                if (preventInput)
                {
                    GameManagerBase.GetInstance().InputManager.Pause();
                }
                else
                {
                    GameManagerBase.GetInstance().InputManager.Resume();
                }
            }
        }
        private void UpdateInfoMode()
        {
            HandleListenerTimeScaleChange(manager.IsGameplayPaused());
        }

        /// <summary>
        /// Same pattern for game time: true calls Pause and false calls Resume on the game manager.
        /// </summary>
        private void HandleListenerTimeScaleChange(bool preventTime)
        {
            if (Game.Core.GameManagerBase.GetInstance() != null)
            {
                if (preventTime)
                {
                    GameManagerBase.GetInstance().Pause(false);
                }
                else
                {
                    GameManagerBase.GetInstance().Resume(false, false);
                }
            }
        }

        /// <summary>
        /// Both subscription helpers do nothing while manager is null, so the RemoveListener call
        /// on the first Initialize has no effect.
        /// </summary>
        void AddListener()
        {
            if (manager != null)
            {
                manager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
            }
        }
        void RemoveListener()
        {
            if (manager != null)
            {
                manager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
            }
        }

        ~UIDialogListener()
        {
            RemoveListener();
        }
    }
}
