/*
 * Runs the info-mode step of the tutorial. On activation it gathers the VillageInfoSpawner
 * components under parentNode and subscribes to their targetSpawned events. When a spawner's info
 * object appears, that object's collider is either given a hint pointer or disabled. The choice
 * depends on whether the spawner's parent opens targetParentDialog. Spawning of the INFOMODE_POPUP
 * dialog swaps this action's key for followAction. Deactivation re-enables the disabled colliders
 * and destroys the pointer.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.UI.Dialogs;
using Common.EventManagement;
using Common.ObjectManager;

namespace Tutorial
{
    public partial class TutorialInfoModeAction : TutorialAction
    {
		public GameObject parentNode;
		public DIALOG_TYPE targetParentDialog;
		public GameObject pointerPrefab;
		private List<VillageInfoSpawner> targets;
		private List<Collider> disabledColliders = new List<Collider>();
		private GameObject pointer;
		
		private Transform pointerParent;
		private Transform pointTarget;
		
		public ActionKey followAction;
		
		/// <summary>
		/// Listeners are added only after InitSpawners, and removed again before base.SetActive
		/// runs on deactivation.
		/// </summary>
		protected override void SetActive(bool active)
		{
			if(active)
			{
				InitSpawners();
				
				ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
			}
			else
			{
				ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
				
				// The null check covers colliders whose objects were destroyed while the step was
				// active.
				foreach(Collider c in disabledColliders)
				{
					if(null != c) c.enabled = true;
				}
				
				if(null != pointer)
				{
					Destroy(pointer);
				}
			}
			
			base.SetActive(active);
		}
		
		/// <summary>
		/// The info spawners under parentNode become the targets; each reports its spawned info once.
		/// </summary>
		private void InitSpawners()
		{
			targets = new List<VillageInfoSpawner>(parentNode.GetComponentsInChildren<VillageInfoSpawner>());
			foreach(VillageInfoSpawner spawner in targets)
			{
				spawner.targetSpawned += OnTargetSpawned;
			}
		}
		
		/// <summary>
		/// Uses pointerParent and pointTarget as they were set by the latest pointable
		/// OnTargetSpawned. The pointer's HintPointer, if present, tracks pointTarget.
		/// </summary>
		private void PointToTarget()
		{
			pointer = (GameObject)GameObject.Instantiate (pointerPrefab);
			pointer.transform.parent = pointerParent;
			pointer.transform.localPosition = Vector3.zero;
			pointer.transform.localScale = Vector3.one;
			pointer.SetActive(true);
			
			HintPointer p = pointer.GetComponentInChildren<HintPointer>();
			if(null != p)
			{
				p.SetTarget(pointTarget);
			}
		}
		
		private void OnDialogEvent(DialogEvent e)
		{
			if(e.EventType == DialogEventType.Spawned)
			{
				if(e.GetDialogType() == DIALOG_TYPE.INFOMODE_POPUP)
				{
					// Removing this key and adding followAction moves the tutorial on once the
					// info popup is open.
					ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
					ObjectManagerHub.Instance.TutorialManager.AddActiveKey(followAction);
				}
			}
		}
		
		private void OnDestroy()
		{
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
			// Cancels a PointToTarget call still pending from the 0.5 second delay.
			Invoker.CancelInvoke(PointToTarget);
		}
		
		
		private void OnTargetSpawned(VillageInfoSpawner s, UIFollowTarget followTarget)
		{
			// Each spawner is unsubscribed on its first report, so it is handled only once.
			s.targetSpawned -= OnTargetSpawned;
			foreach(VillageInfoSpawner spawner in targets)
			{
				// The reporting spawner is found again by checking which one's transform the
				// follow target tracks.
				if(spawner.transform == followTarget.target)
				{
					bool pointable = false;
					// A parent without a UIDialogTrigger leaves pointable false, so that target's
					// collider gets disabled.
					UIManagement.UIDialogTrigger dialogTrigger = spawner.transform.parent.GetComponent<UIManagement.UIDialogTrigger>();
					if(null != dialogTrigger)
					{
						pointable = (dialogTrigger.dialog == targetParentDialog);
					}
					
					// If the follow target has no collider, it is neither pointed at nor disabled.
					Collider c = followTarget.GetComponentInChildren<Collider>();
					if(null != c)
					{
						if(pointable)
						{
							pointerParent = followTarget.transform;
							pointTarget = c.transform;
							
							Invoker.Invoke(PointToTarget, 0.5f);
						}
						else
						{
							c.enabled = false;
							disabledColliders.Add(c);
						}
					}

					break;
				}
			}
		}
    }
}
