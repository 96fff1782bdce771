/*
 * Runs a side menu whose panel opens and closes as its tabs gain and lose focus. Each SideMenuTab
 * reports focus changes through onFocusChanged. The controller records the focused tab and, after
 * a short invoke, toggles the panel's open state, which drives sound, the paused overlay, the
 * background and the tap-to-close area, and dispatches a dialog event. OnEnable picks which
 * buttons show by comparing the current dungeon check with the last one seen. The first enabled
 * controller becomes a static instance that the static shortcuts act on, and they do nothing while
 * no instance is set.
 */
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.UI.NGUI.List;
using Common.Util;
using Game.Audio;
using Game.Core;
using Tutorial;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class SideMenuController : MonoBehaviour
	{
		public GameObject pausedContainer;
		public GameObject tabsContainer;
		public GameObject[] hideButtonsInDungeon;
		public GameObject settingsButton;
		public GameObject chatButton;

		public GameObjectEnabler animatedEnabler;
		public UIGrid buttonsGrid;
		public GameObject buttonsBg;
		public UISprite settingsIcon;
		public UISprite settingsIconSelected;

		public SideMenuTab openOnPauseTab;
		public UIButton tapToClose;

		private SideMenuTab currentlyFocused;
		protected bool isOpen;
		private bool inDungeon;

		/// <summary>
		/// Set by the first controller to be enabled and cleared in OnDestroy; every static
		/// shortcut below checks it for null first.
		/// </summary>
		private static SideMenuController instance;

		private void Awake()
		{
			EventDelegate.Add(tapToClose.onClick, CloseIfOpen);
		}

		private void OnEnable()
		{
			// Subscription happens only when this becomes the instance, so re-enabling the same
			// controller does not add the handler twice.
			if (instance == null)
			{
				instance = this;

				SideMenuTab[] tabs = tabsContainer.GetComponentsInChildren<SideMenuTab>();
				foreach (SideMenuTab tab in tabs)
				{
					tab.onFocusChanged += OnTabChanged;
				}
			}

			bool inDungeon = IsInDungeon();

			if (inDungeon)
			{
				SetState(State.SettingsChat);
			}

			// Acts only on a change against the last dungeon state. For example, enabling in a
			// dungeon after a normal level closes the menu, while enabling twice in a dungeon
			// changes nothing here.
			if (inDungeon && !this.inDungeon)
			{
				this.inDungeon = true;
				CloseIfOpen();
			}
			else if (!inDungeon && this.inDungeon)
			{
				this.inDungeon = false;

				ObjectManagerHub om = ObjectManagerHub.Instance;

				TutorialManager manager = om.TutorialManager;
				// Outside a dungeon, all buttons come back only after the intro tutorial;
				// otherwise the button set stays as it is and only the grid is laid out again.
				if (manager.IsIntroCompleted())
				{
					SetState(State.Normal);
				}
				else
				{
					buttonsGrid.Reposition();
				}

				CloseIfOpen();
			}

			SetSettingsIcon();
		}

		private bool IsInDungeon()
		{
			if (DungeonUtil.IsDungeonLevel())
			{
				return true;
			}

			return false;
		}

		private void OnDestroy()
		{
			instance = null;
		}

		private void ToggleTabFocus(SideMenuTab tab)
		{
			tab.SetFocus();
		}

		private void CloseIfOpen()
		{
			if (currentlyFocused != null)
			{
				currentlyFocused.SetFocus();
			}
		}

		private void OnTabChanged(SideMenuTab tab)
		{
			currentlyFocused = tab;
			
			// Need a slight delay here because Event System
			// requires dummy target, or a frame-delay.
			// And I don't think we want to add either.
			Invoker.InvokeUnscaled(ToggleOpen, 0.01f);
		}

		private void ToggleOpen()
		{
			// Opens when a tab gained focus while the panel was closed, and closes when no tab has
			// focus while it is open. Switching from one open tab to another leaves
			// currentlyFocused set and isOpen true, so the panel stays open.
			if ((currentlyFocused != null && !isOpen) || (currentlyFocused == null && isOpen))
			{
				Open();
			}
		}

		private void Open()
		{
			// isOpen is flipped first, so every step below sees the new state.
			isOpen = !isOpen;
			// Sound changes are skipped only when opening with no GameManagerBase instance;
			// closing always applies them. Sound stays muted while decorate mode is on, even after
			// closing.
			if (GameManagerBase.GetInstance() != null || !isOpen)
			{
				ObjectManagerHub.Instance.SFXM.SetChannelVolumeLowered(isOpen, SoundChannelType.Music, this);
				bool state = ObjectManagerHub.Instance.decorationUtil.IsInMyDecorateMode() || isOpen;
				ObjectManagerHub.Instance.SFXM.SetSoundMute(state, state);
			}

			Common.Util.Logger.Log("ToggleOpen from SideMenuController.", LoggerCategory.CHAT);
			ObjectManagerHub.Instance.DialogManager.Dispatcher.Dispatch(new DialogEvent(isOpen ? DialogEventType.Activated : DialogEventType.Deactivated, DIALOG_TYPE.SIDE_MENU_DIALOG, gameObject, string.Empty));

			animatedEnabler.Toggle();
			// The paused overlay shows only when opening while time is stopped.
			if (isOpen && Time.timeScale == 0)
			{
				pausedContainer.SetActive(true);
			}
			else
			{
				pausedContainer.SetActive(false);
			}

			buttonsBg.SetActive(isOpen);
			tapToClose.gameObject.SetActive(isOpen);

			// The collider is resized only once the tap-to-close object is active.
			if (tapToClose.gameObject.activeSelf)
			{
				tapToClose.GetComponent<UIWidget>().ResizeCollider();
			}
		}

		private void SetSettingsIcon()
		{
			if (IsInDungeon())
			{
				settingsIcon.spriteName =
					settingsIconSelected.spriteName = "settings_dungeon_button";
			}
			else
			{
				settingsIcon.spriteName =
					settingsIconSelected.spriteName = "settings_button";
			}
		}

		private void SetState(State state)
		{
			switch (state)
			{
				case State.Normal:
					foreach (GameObject go in hideButtonsInDungeon)
					{
						go.SetActive(true);
					}
					settingsButton.SetActive(true);
					SetChatButtonActive(true);
					break;

				case State.SettingsOnly:
					foreach (GameObject go in hideButtonsInDungeon)
					{
						go.SetActive(false);
					}
					settingsButton.SetActive(true);
					SetChatButtonActive(false);
					break;

				case State.SettingsChat:
					foreach (GameObject go in hideButtonsInDungeon)
					{
						go.SetActive(false);
					}
					settingsButton.SetActive(true);
					SetChatButtonActive(true);
					break;

				case State.NoChat:
					foreach (GameObject go in hideButtonsInDungeon)
					{
						go.SetActive(true);
					}
					settingsButton.SetActive(true);
					SetChatButtonActive(false);
					break;

				case State.None:
					foreach (GameObject go in hideButtonsInDungeon)
					{
						go.SetActive(false);
					}
					settingsButton.SetActive(false);
					SetChatButtonActive(false);
					break;
			}

			buttonsGrid.Reposition();
		}

		private void SetChatButtonActive(bool active)
		{
			// Chat shows only when asked for and the CHAT_ENABLED config value is exactly the
			// string true.
			chatButton.SetActive(active
									&& ClientConfig.GetValue("CHAT_ENABLED") == "true");
		}

		public enum State
		{
			Normal,

			SettingsOnly,

			SettingsChat,

			NoChat,

			None
		}

		#region SHORTCUTS

		/// <summary>
		/// Focuses the pause tab if it is closed and unfocuses it if it is open. With another tab
		/// open, focus moves to the pause tab and the panel stays open.
		/// </summary>
		public static void TogglePauseGame()
		{
			if (instance != null)
			{
				instance.ToggleTabFocus(instance.openOnPauseTab);
			}
		}

		public static void OpenPause()
		{
			if (instance != null && !IsOpen())
			{
				instance.ToggleTabFocus(instance.openOnPauseTab);
			}
		}

		public static void Close()
		{
			if (instance != null && IsOpen())
			{
				instance.CloseIfOpen();
			}
		}

		public static void CloseIfOpenStatic()
		{
			if (instance != null && IsOpen())
			{
				instance.CloseIfOpen();
			}
		}

		public static bool IsOpen()
		{
			if (instance != null)
			{
				return instance.isOpen;
			}
			return false;
		}

		public static void ForceState(State state)
		{
			if (instance != null)
			{
				instance.SetState(state);
			}
		}

		#endregion

		/// <summary>
		/// Losing application focus inside a dungeon opens the pause tab, and only if the menu is
		/// closed.
		/// </summary>
		private void OnApplicationFocus(bool focus)
		{
			if (!focus)
			{
				if (this.IsInDungeon())
				{
					SideMenuController.OpenPause();
				}
			}
		}
	}
}
