using System.Collections.Generic;
using Common.Hero;
using Common.ObjectManager;
using Common.Util;
using Game.Audio;
using UnityEngine;

namespace Village
{
	/// <summary>
	/// One platform that holds at most one hero model and rises by animHeight when selected.
	/// </summary>
	public class HeroStage : MonoBehaviour
	{
		[System.Serializable]
		public struct FlagMap
		{
			public int level;
			public Mesh flag;
		}

		/// <summary>
		/// All possible states of a onHeroStage.
		/// </summary>
		/// <remarks>Used when making a hero state change.</remarks>
		public enum HeroStageState
		{
			Selected,
			Unselected
		}
		public GameObject spawnPoint;					// origin of hero instantiation
		public float animHeight = 0.75f;				// overiid that changes the animation height for this stage 
		public GameObject stage;						// The 3D stage object
		public Hero hero;							// The player's hero associated with this stage
		private HeroStageState m_state = HeroStageState.Unselected;	// Stage state
		public GameObject heroGO;						// 3D hero object
		public GameObject glow;						// The glow object ( circle ) that is shown on/off when hero state changes
		public List<GameObject> canTrainGOs;			// The <gameObjects> that are active if the hero has enough speedups to train.

		public delegate void StageHeroSelected(Hero h);
		public event StageHeroSelected OnStageHeroSelected;

		public string overrideTalkKey = string.Empty;
		
		/// <summary>
		/// Reset to 0 by each SetState. Update adds deltaTime until it reaches 1, so a move lasts
		/// about one second.
		/// </summary>
		float fraction;									// Floatig around 0.0f to 1.1f timeing variable that controls "smoothness" variable.
		
		Vector3 localStartPosition;						// Hero position wh8le in st
		Vector3 localSelectedPosition;					// Hero position when en the selected stage.
		Vector3 targetPosition;							// Target position of the 3D hero.

		private bool activateCollider = false;			// True if the collider should be active
		private bool colliderDisabled = false;			// True of teh colldier should not be toggled via activatecollider function
		
		public void Awake() 
		{
			// Local position saves.
			localStartPosition = transform.localPosition;
			// Example: a start y of 2.0 with animHeight 0.75 gives a selected y of 2.75. This is
			// read once in Awake, so changing animHeight later does not move the selected
			// position.
			localSelectedPosition = new Vector3(localStartPosition.x, localStartPosition.y+animHeight, localStartPosition.z);
			targetPosition = localStartPosition;
			
			// "Activeness" control.
			GameObjectUtil.SetActive(false, canTrainGOs.ToArray());
		}

		/// <summary>
		/// Sets this stage's hero. 
		/// Called every time a stage is built or upgraded, or heroes are selected/deselected
		/// </summary>
		public void SetHero(Hero hero, GameObject heromodel)
		{
			// DestroyHero also clears hero, so SetHero(null, ...) leaves the stage empty.
			if (heroGO != null)
			{
				DestroyHero();
			}
			if (hero != null) {
				// Hero to this stage.
				this.hero = hero;
				// Parented to spawnPoint with an identity local transform, so the spawn point
				// alone decides placement.
				heroGO = (GameObject) Instantiate(heromodel);
				heroGO.transform.parent = spawnPoint.transform;
				heroGO.transform.localPosition = Vector3.zero;
				heroGO.transform.localRotation = Quaternion.identity;
				heroGO.transform.localScale = Vector3.one;
				heroGO.name = hero.GetName();
				hero.SetSceneObject(heroGO);
				// ActivateHeroes turns these colliders on later.
				ActivateCollider(false);	// Hero colliders are off by default because they will react when the GUI dialog boxes deactivate village buttons
			}
			UpdateData();
		}
		
		public void UpdateData()
		{
		}
		
		/// <summary>
		/// Set all the heroStage states.
		///
		/// </summary>
		/// <param name="state"></param>
		/// <param name="initializing"></param>
		public void SetState(HeroStageState state, bool initializing=false)
		{
			HeroStageState oldState = m_state;
			m_state = state;
			this.targetPosition = state == HeroStageState.Selected ? localSelectedPosition : localStartPosition;
			glow.SetActive(state == HeroStageState.Selected);		// The glow management will turn off any speech bubbles that may be ative
			this.fraction = 0.0f;
			
			if (state == HeroStageState.Selected) 
			{
				// Set this as current hero.
				if (OnStageHeroSelected != null)
				{
					// The event fires on every Selected call, even a repeat. The animation and
					// sound play only when the state actually changes.
					OnStageHeroSelected(hero);
				}
				if (oldState != m_state) 
				{
					// Play animation.
					heroGO.GetComponent<Animator>().SetTrigger("palm_press");
					if (!initializing)
					{
						PlaySelectedSound(hero.GetClass());
					}
				}
			}
		}

		void Update()
		{
			if (this.fraction < 1.0f)
			{
				this.fraction += Time.deltaTime;
				// Lerps from the current position, so the motion eases out. The last step runs
				// with fraction at or above 1, which Lerp clamps, so the stage ends exactly on the
				// target.
				transform.localPosition = Vector3.Lerp(transform.localPosition, targetPosition, fraction);
			}
		}
		
		/// <summary>
		///  VYE 179: There was an edge case where a stage had a null heroGO. This happens when RespawnHeroModels is called by
		///  external events. We need to handle it.
		/// </summary>
		public void ClearSpeechBubble()
		{
			if(heroGO != null)
			heroGO.GetComponent<SpeechBubbleController>().Clear();
		}
		
		/// <summary>
		/// Activates both heroStage and speech canvas, if they exist.
		/// </summary>
		public void ActivateCollider(bool activate)
		{
			// VYE179 : fix for the following case, when setting towers to be put on stage, tutorial will not let us put down towers
			// and at this time Units hero are active. For instance, they don't want player to interact with ranger villager at tower build dialog 
			// sao we prevent this here.
			activateCollider = activate;

			if (heroGO)
			{
				// The collider is on only when it is requested and not disabled. The request is
				// stored even with no model, so SetColliderDisabled can reapply it.
				heroGO.GetComponent<CapsuleCollider>().enabled = (activate && !colliderDisabled);
			}
		}

		public void SetColliderDisabled(bool value)
		{
			colliderDisabled = value;
			ActivateCollider(activateCollider);
		}

		public void Talk()
		{
			if (heroGO) {
				string speechText = string.IsNullOrEmpty (overrideTalkKey) ? "Boa02_TalkPopup" : overrideTalkKey;
				// The default text lasts 4 seconds. An override text uses float.MaxValue, so it
				// stays until Clear is called.
				float length = string.IsNullOrEmpty (overrideTalkKey) ? 4 : float.MaxValue;

				SpeechBubbleController speechBubbleController = heroGO.GetComponent<SpeechBubbleController> ();
				speechBubbleController.Clear ();
					// %hero% becomes the model name, which SetHero set from hero.GetName().
					speechBubbleController.AddText(LocaUtil.GetText(speechText, new string[]{ "%hero%", heroGO.name }), length, 0.0f);
				ObjectManagerHub.Instance.SFXM.PlayHeroHelloSound(heroGO);
			}
		}
		
		public int GetId()
		{
			if( hero != null )
			{
				return hero.GetID();
			}
			else
			{
				// -1 marks an empty stage.
				return -1;
			}
		}

		private void DestroyHero()
		{
			if (heroGO != null)
			{
				if (hero != null)
				{
					hero.RemoveSceneObject(heroGO);
				}
				hero = null;
				Destroy(heroGO);
			}
		}

		private void PlaySelectedSound(Class heroClass)
		{
            SoundEffectType effectType;
			switch (heroClass)
			{
			case Class.mage:
                effectType = SoundEffectType.VillageMageSelected;
				break;
			case Class.rogue:
                effectType = SoundEffectType.VillageRogueSelected;
				break;
			default:
                // Any class other than mage or rogue plays the warrior sound.
                effectType = SoundEffectType.VillageWarriorSelected;
				break;
			}
            
            ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(effectType, stage.transform.position, SoundChannelType.UI);			
		}
	}
}
