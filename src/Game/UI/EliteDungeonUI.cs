namespace Game.UI
{
	using Common.EventManagement;
	using Common.Localization;
	using Common.UI.Dialogs;
	using Common.Util;
	using Game.Audio;
	using Game.Core;
	using UIManagement;
	using System;
	using UnityEngine;

	/**
	 * @info UI
	 * Handles a pop up with additional information about the active elite dungeon.
	 * @ref Assets/Content/Scenes/Dungeon/UI/Default/Prefab/Col/PF_UI_EliteDungeon.prefab
	 **/
	public partial class EliteDungeonUI : MonoBehaviour, IHistory
	{
		/**
		 * @info UI
		 **/
		public UISprite icon;

		/**
		 * @info UI
		 **/
		public UILabel titleLabel;

		/**
		 * @info UI
		 **/
		public UILabel textLabel;

		/**
		 * @info UI
		 **/
		public GameObject tapObject;

		/**
		 * @info UI
		 **/
		public float continueSecs;

		/**
		 * @info UI
		 **/
		bool canContinue = false;

		/**
		 * @info UI
		 **/
		public UITweener[] tweens;

		/**
		 * @info UI
		 **/
		public SoundEffectType defaultSoundEffectType;

		/**
		 * @info UI
		 **/
		public float defaultSoundDelay;
		
		/**
		 * @info UI
		 **/
		public GameObject defaultIcon;

		/**
		 * @info UI
		 **/
		public Transform iconModels; /* child parents */

		/* Serializables */

		/**
		 * @info UI
		 **/
		[System.Serializable]
		public class InfoMapping
		{
			/**
			 * @info UI
			 **/
			public string locaKey;

			/**
			 * @info UI
			 **/
			public GameObject model;
		}
		
		/**
		 * @info UI
		 **/
		public InfoMapping[] infoMapping;

		/* Monobehaviour */

		/**
		 * @info UI
		 **/
		void Start()
		{
			// This listener is removed in OnDestroy. Keep the pair matched so the dispatcher never
			// calls a destroyed pop-up.
			global::Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
		}

		/**
		 * @info UI
		 **/
		void OnDestroy()
		{
			// Cancels any pending ContinueTimeout so it cannot touch tapObject after destruction.
			Invoker.CancelInvokeUnscaled(ContinueTimeout);
			global::Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
		}

		/* Public */
		
		/**
		 * @info UI
		 **/
		public static void Trigger(string locaKey, GameObject caller)
		{
			GameObject obj = global::Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.ELITE_DUNGEON_INFO);

			// An open pop-up is reused rather than duplicated, so a repeat Trigger only refreshes
			// its content.
			if(obj == null)
			{
				obj = global::Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.ELITE_DUNGEON_INFO, caller, true, string.Empty, false);
			}

			EliteDungeonUI script = obj.GetComponent<EliteDungeonUI>();
			script.UpdateDisplay(locaKey);
		}

		/**
		 * @info UI
		 * Shows the key's title and text and its mapped model (else the default icon), pauses the
		 * game until the pop-up closes, and allows continuing after continueSecs.
		 **/
		public void UpdateDisplay(string locaKey)
		{
			titleLabel.text = LocaUtil.GetText(locaKey);
			textLabel.text = LocaUtil.GetText(locaKey + LocaUtil.TextSuffix);

			InfoMapping mapping = GetInfoMapping(locaKey);
			foreach(InfoMapping i in this.infoMapping)
			{
				i.model.SetActive(i == mapping);
			}
			defaultIcon.SetActive(mapping == null);
			Set3dLayer((mapping != null ? mapping.model : defaultIcon).transform);

			foreach(UITweener tween in this.tweens)
			{
				tween.ResetToBeginning();
				tween.PlayForward();
			}
			PlaySound(defaultSoundEffectType, defaultSoundDelay);

			GameManagerBase.GetInstance().Pause(false);
			canContinue = false;
			tapObject.SetActive(false);
			Invoker.CancelInvokeUnscaled(ContinueTimeout);
			Invoker.InvokeUnscaled(ContinueTimeout, continueSecs);
		}

		/* Private */
				
		/**
		 * @info UI
		 **/
		private InfoMapping GetInfoMapping(string locaKey)
		{
			foreach(InfoMapping i in this.infoMapping)
			{
				// The first mapping with a matching key wins, and null is returned when none
				// match.
				if(i.locaKey.Equals(locaKey))
				{
					return i;
				}
			}

			return null;
		}

		/**
		 * @info UI
		 **/
		void PlaySound(SoundEffectType soundEffectType, float soundDelay)
		{
			AudioSource audioSource = global::Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(soundEffectType, Vector3.zero, SoundChannelType.UI, false, 1f, 0f, soundDelay, 1f);
		}
		
		/**
		 * @info UI
		 **/
		void Set3dLayer(global::UnityEngine.Transform t)
		{
			UIWidget w = t.GetComponent<UIWidget>();

			if(w == null)
			{
				// Only objects without a UIWidget are moved to layer 12, so NGUI widgets keep
				// their own layer.
				global::Common.Util.MeshUtil.SetLayerRecursively(t, 12);
			}
		}
		
		/**
		 * @info UI
		 **/
		private void OnDialogEvent(DialogEvent e)
		{
			// Only the side menu and quest list matter here. Either one going FullSize closes this
			// pop-up whether or not the continue delay has passed.
			if(e.GetDialogType() != DIALOG_TYPE.SIDE_MENU_DIALOG
				&& e.GetDialogType() != DIALOG_TYPE.QUEST_LIST)
			{
				return;
			}

			DialogEventType type = e.EventType;

			if(type == DialogEventType.FullSize)
			{
				EliteDungeonUI.CloseInstance();
			}
		}

		/**
		 * @info UI
		 **/
		void ContinueTimeout()
		{
			// Until this runs, taps and back presses are ignored and the tap hint stays hidden.
			canContinue = true;
			tapObject.SetActive(true);
		}

		/* Actions */

		/**
		 * @info UI
		 **/
		public void CloseButtonClicked()
		{
			// Closing is refused until the continue delay has passed.
			if(this.canContinue)
			{
				EliteDungeonUI.CloseInstance();
			}
		}

		/**
		 * @info UI
		 **/
		public static void CloseInstance()
		{			
			// The game is resumed on every close path: tap, back, or a fullscreen menu.
			GameManagerBase.GetInstance().Resume(false, false);
			global::Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.ELITE_DUNGEON_INFO, string.Empty);
		}

		/**
		 * @info UI
		 **/
		public void OnHistoryBack()
		{
			if(canContinue)
			{
				CloseButtonClicked();
			}
		}
	}
}
