/*
 * Opens a configured dialog when this object is clicked, optionally after the village camera zooms
 * to it. OnClick returns when interaction is disabled, runs the OnClicked hook, and then does
 * nothing more while the shared animating flag is set. If the camera already rests on this object,
 * it forwards to the open dialog's default action. If the camera is in the main state, it sets the
 * flag and either waits for the zoom-complete event or continues at once. OnAnimationFinished then
 * closes dialogs, calls SpawnDialog, unsubscribes from the camera and clears the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using Common.Config;
using Game.Audio;

namespace UIManagement
{
	public class UIDialogTrigger : MonoBehaviour
	{	
		public DIALOG_TYPE dialog;
		public bool closeAllDialogs;
		public List<DIALOG_TYPE> dialogsToClose;
		public bool interactionEnabled = true;
		
		public bool animate;
		/// <summary>
		/// Static, so it is shared by every trigger: while one trigger's zoom is pending, clicks on
		/// all the others get no further than OnClicked.
		/// </summary>
		public static bool animating = false;
		
		protected Village.UI.BuildingOverviewDataRef BuildingDataRef;

		public SoundEffectType soundEffectType;
		
		protected virtual void Awake()
		{
			BuildingDataRef = GetComponent<Village.UI.BuildingOverviewDataRef>();
		}
		
		void OnClick()
		{
			if( !interactionEnabled )
				return;

			OnClicked();
			
			if( !animating )
			{
				// The camera already sits on this object, so animating is still false and
				// OnAnimationFinished opens nothing. It only resets state, and when animate is set
				// it also unsubscribes and may show the hero banner.
				if( VillageCamera.GetLastAnimationState() == gameObject.name )
				{
					TriggerDefault();
					OnAnimationFinished();
				}
				else if( VillageCamera.GetLastAnimationState() == Common.Util.LocaUtil.Get( Global.LOCALIZE_ANIMATIONSTATEMAIN ) )
				{
					// Set before the zoom starts so that OnAnimationFinished knows it has to close
					// and spawn dialogs.
					animating = true;
					
					if( animate )
					{
						VillageCamera.GetInstance().ZoomTo( gameObject.name, GetComponent<LightConfig>(), true );
						// The handler removes itself in OnAnimationFinished, so each zoom fires it
						// once.
						VillageCamera.GetInstance().EventZoomComplete += OnAnimationFinished;

						AudioSource audioSource = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound( soundEffectType, transform.position,
							SoundChannelType.UI, false, 1, 0, 0, 1 );
					}
					else
					{
						OnAnimationFinished();
					}
				}
			}
		}
		
		protected virtual void OnAnimationFinished()
		{
			if( animating )
			{
				// When closeAllDialogs is true, dialogsToClose is ignored.
				if( closeAllDialogs )
				{
					Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.CloseAllDialogs( false );
				}
				else
				{
					foreach( DIALOG_TYPE dialogType in dialogsToClose )
					{
						if( Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.IsDialogOpen( dialogType ) )
						{
							Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.CloseDialog( dialogType, string.Empty );
						}
					}
				}
				
				SpawnDialog();
			}
	
			if( animate )
			{
				VillageCamera.GetInstance().EventZoomComplete -= OnAnimationFinished;
				
				if( dialog == DIALOG_TYPE.HERO_VILLAGE_DIALOG )
				{
					Common.ObjectManager.ObjectManagerHub.Instance.BannerManager.ShowBanner( Common.Banner.BannerPlacement.EnterHeroYard, null, false );
				}
			}
			
			// Cleared on every path so that the next click on any trigger can proceed.
			animating = false;
		}
		
		protected virtual void OnClicked()
		{
		}
		
		protected virtual void SpawnDialog()
		{
			// With a BuildingOverviewDataRef on the same object, taken in Awake, the dialog
			// receives building data and may show a banner; otherwise it opens without data.
			if( BuildingDataRef != null )
			{
				GameObject spawnedObject = this.ShowDialog<Village.UI.BuildingOverviewDataRef, Village.UI.BuildingOverviewData>( 
										dialog, BuildingDataRef.GetData(), gameObject );
				
				switch( dialog )
				{
				    case DIALOG_TYPE.LIBRARY_DIALOG:
						Common.ObjectManager.ObjectManagerHub.Instance.BannerManager.ShowBanner( Common.Banner.BannerPlacement.EnterLibrary, null, false );
						break;
				    case DIALOG_TYPE.FAMILYTREE_DIALOG:
						Common.ObjectManager.ObjectManagerHub.Instance.BannerManager.ShowBanner( Common.Banner.BannerPlacement.EnterTalentTree, null, false );
						break;
				}
			}
			else
			{
				GameObject spawnedObject = this.ShowDialog( dialog, gameObject );
			}
		}
		
		protected virtual void TriggerDefault()
		{
			// Acts only if the dialog exists and carries a BuildingOverviewController.
			GameObject dialogObject = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetDialog( dialog );
			
			if( dialogObject != null )
			{
				Village.UI.BuildingOverviewController buildingOverviewControler =  dialogObject.GetComponent<Village.UI.BuildingOverviewController>();
				
				if( buildingOverviewControler != null )
				{
					buildingOverviewControler.TriggerDefault();
				}
			}
		}
	}
}
