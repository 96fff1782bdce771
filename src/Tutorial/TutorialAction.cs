using System;
using System.Collections.Generic;
using Common.EventManagement;
using Common.ObjectManager;
using UnityEngine;

namespace Tutorial
{
	/// <summary>
	/// One tutorial step on a view. It registers with the TutorialManager under its key when it
	/// starts and leaves when destroyed; the manager switches it on while its key is active and off
	/// otherwise. Subclasses do their work in SetActive and call base.SetActive.
	/// </summary>
	public class TutorialAction : MonoBehaviour
	{
		/// <summary>
		/// When a dialog of dialogType sends eventType while this step's key is active, and the
		/// conditions hold, the manager applies resultSets and starts and ends the listed keys.
		/// </summary>
		[Serializable]
		public class DialogTriggerAction
		{
			public DIALOG_TYPE dialogType;
			public DialogEventType eventType;
			/// <summary>
			/// NONE skips the check that the spawned building or upgrade dialog leads to it.
			/// </summary>
			public DIALOG_TYPE followDialog;
			public TutorialCondition[] conditions = new TutorialCondition[0];
			public TutorialValueSet[] resultSets = new TutorialValueSet[0];
			public ActionKey[] resultActions = new ActionKey[0];
			public ActionKey[] deactivateActions = new ActionKey[0];
			public bool updateVillageTutorial;
			public bool destroyStatementUI;
		}

		public ActionKey key;
		/// <summary>While active, player input is paused.</summary>
		public bool lockControls;
		/// <summary>While active, the game is paused under a vignette.</summary>
		public bool freezeTime;
		public DialogTriggerAction[] dialogTriggerActions;
		public TutorialVillageControl tutorialVillageControl;
		public GameObject window;
		/// <summary>The pointer shown while the step is active; it points at pointTarget when set.</summary>
		public GameObject pointObject;
		public Transform pointTarget;
		/// <summary>When set, the world pointer dialog points at it while the step is active.</summary>
		public Transform worldPointerTarget;
		public List<ActionKey> inactiveActions;
		/// <summary>Shown while the step is active.</summary>
		public GameObject[] activateObjects = new GameObject[0];
		/// <summary>Hidden while the step is active.</summary>
		public GameObject[] deactivateObjects = new GameObject[0];
		public GameObject[] deactivateChildren = new GameObject[0];

		private bool isActive;

		public bool IsActive
		{
			get { return isActive; }
		}

		void Start()
		{
			ObjectManagerHub.Instance.TutorialManager.RegisterAction(this);
		}

		void OnDestroy()
		{
			if (ObjectManagerHub.Instance != null)
			{
				BeforeUnregister();
				ObjectManagerHub.Instance.TutorialManager.UnregisterAction(this);
			}
		}

		/// <summary>
		/// The manager calls this for every action on each change; only a change of state reaches
		/// SetActive.
		/// </summary>
		public void Toggle(bool active)
		{
			if (active != isActive)
			{
				SetActive(active);
			}
		}

		protected virtual void SetActive(bool active)
		{
			isActive = active;

			foreach (GameObject shown in activateObjects)
			{
				shown.SetActive(active);
			}
			foreach (GameObject hidden in deactivateObjects)
			{
				hidden.SetActive(!active);
			}
			foreach (GameObject hidden in deactivateChildren)
			{
				hidden.SetActive(!active);
			}

			if (pointObject != null)
			{
				pointObject.SetActive(active);
				if (active && pointTarget != null)
				{
					HintPointer pointer = pointObject.GetComponentInChildren<HintPointer>();
					if (pointer != null)
					{
						pointer.SetTarget(pointTarget);
					}
				}
			}

			if (worldPointerTarget != null)
			{
				if (active)
				{
					GameObject worldPointer = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.TUTORIAL_WORLDPOINTER, gameObject);
					if (worldPointer != null)
					{
						worldPointer.GetComponentInChildren<HintPointer>().SetTarget(worldPointerTarget);
					}
				}
				else
				{
					ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.TUTORIAL_WORLDPOINTER);
				}
			}
		}

		/// <summary>
		/// Runs when the action is destroyed, before it leaves the manager.
		/// </summary>
		protected virtual void BeforeUnregister()
		{
		}
	}
}
