/*
 * Drives the dungeon HUD: the action buttons, the health and mana bars, a low-health vignette and
 * sound, floating HUD text that follows the player, and a top area that shows either points or a
 * boss health bar. Awake collects the action buttons from the spawn-point children, registers them
 * with the input manager, anchors the item container and creates the HUD text object. Start finds
 * a boss NPC to set the boss-floor state, then two end-of-frame coroutines refine the item
 * container's position and clone the floor's main light. FixedUpdate syncs the bars and low-health
 * effects every physics step, and OnDestroy removes the listener, the HUD object and the lowered
 * music volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.EventManagement;
using Common.ObjectManager;
using Common.UI.Elements;
using Common.Util;
using Game.Audio;
using Game.Core;
using Game.Gameplay;
using Game.Util;
using Tutorial;
using UIManagement;
using UnityEngine;

namespace Game.UI
{
	public class LQActionButtonsController : MonoBehaviour
	{
		/// <summary>
		/// Counts registrations, not distinct keys: RegisterButton increments it even when an index
		/// overwrites an existing entry in behaviours.
		/// </summary>
		private int m_buttonCount;

		/// <summary>
		/// Keyed by each button's ActionButtonIndex value; filled in Awake and read by GetButton,
		/// AdjustUI and CheckFloorBehaviour.
		/// </summary>
		public Dictionary<int, ActionButton> behaviours = new Dictionary<int, ActionButton>();

		public FramedMeter healthBar;

		public GameObject healthBarParticles;

		public FramedMeter manaBar;

		public GameObject manaBarParticles;

		private GameObject m_hudTextContainer;

		private Transform m_playerTransform;

		private HUDText m_hudText;

		public GameObject actionButtonSpawnPoints;

		public GameObject useableItemContainer;

		public UseableItemViewModel potions;

		public UITexture vignette;

		private GameObject m_vignetteObject;

		public Gradient vignetteGradient;

		private AudioSource m_lowHealthSound;

		/// <summary>
		/// Indices disabled by outside callers; CheckFloorBehaviour merges them with the floor rule
		/// and hands the set to the skill controller.
		/// </summary>
		private HashSet<int> m_disabledSkillIndices = new HashSet<int>();

		/// <summary>
		/// Set once in Start and cleared only when the potion tutorial actually starts, so that
		/// tutorial starts at most once per controller.
		/// </summary>
		private bool m_potionTutorialApplicable;

		public GameObject comboDisplay;

		public GameObject pointsDisplay;

		public GameObject bossHealthBar;

		private GameObject m_strongEnemyDirectionLight;

		public GameObject bossHealthBarAnimationContainer;

		/// <summary>
		/// Backing field for BossHealthBarActive; Start writes it directly and then calls
		/// UpdateTopDisplay itself.
		/// </summary>
		private bool m_isBossFloor;

		public HUDText HUDText => m_hudText;

		public GameObject BossHealthBar => bossHealthBar;

		public bool BossHealthBarActive
		{
			get
			{
				return m_isBossFloor;
			}
			set
			{
				// Only a real change refreshes the display, so assigning the same value does not
				// replay the drop-in tween.
				if (m_isBossFloor != value)
				{
					m_isBossFloor = value;
					UpdateTopDisplay();
				}
			}
		}

		/// <summary>
		/// Shows either the points display or the boss bar. On a boss floor the bar container
		/// starts 150 units up and eases to its local origin over 0.4 s, and the combo widget moves
		/// 20 units lower, from -108 to -128, to make room.
		/// </summary>
		private void UpdateTopDisplay()
		{
			pointsDisplay.SetActive(!m_isBossFloor);
			bossHealthBar.SetActive(m_isBossFloor);
			UIWidget component = comboDisplay.GetComponent<UIWidget>();
			if (m_isBossFloor)
			{
				bossHealthBarAnimationContainer.transform.localPosition = new Vector3(0f, 150f, 0f);
				iTween.MoveTo(
					bossHealthBarAnimationContainer,
					iTween.Hash(new object[8]
					{
						"position",
						Vector3.zero,
						"islocal",
						true,
						"time",
						0.4f,
						"easetype",
						iTween.EaseType.easeOutQuad
					}));
				component.topAnchor.absolute = -128;
				component.bottomAnchor.absolute = -128;
			}
			else
			{
				component.topAnchor.absolute = -108;
				component.bottomAnchor.absolute = -108;
			}
			// The new absolute anchor values take effect only once the anchors are recomputed.
			component.UpdateAnchors();
		}

		public void OnEnable()
		{
			GameObject gameObject = ObjectManagerHub.Instance.DialogManager.GetPositionsObject();
			if (gameObject != null)
			{
				gameObject.SetActive(true);
			}
			// OnEnable runs before Start, so on first enable this still shows the non-boss layout;
			// Start calls it again after boss detection.
			UpdateTopDisplay();
		}

		public void OnDisable()
		{
			GameObject gameObject = ObjectManagerHub.Instance.DialogManager.GetPositionsObject();
			if (gameObject != null)
			{
				gameObject.SetActive(false);
			}
		}

		private void Start()
		{
			// AdjustUI waits for the end of the frame, so it runs after Awake has registered the
			// buttons and after layout.
			StartCoroutine(AdjustUI());
			m_vignetteObject = vignette.gameObject;
			m_vignetteObject.SetActive(false);
			m_potionTutorialApplicable = IsPotionTutorialApplicable();
			NPCController[] array = UnityEngine.Object.FindObjectsOfType<NPCController>();
			NPCController[] array2 = array;
			foreach (NPCController nPCController in array2)
			{
				// Only the first DungeonBoss or WingBoss in the returned array is used; the break
				// skips any others.
				if (nPCController.category == NPCController.NPCCategory.DungeonBoss || nPCController.category == NPCController.NPCCategory.WingBoss)
				{
					m_isBossFloor = true;
					bossHealthBar.GetComponent<BossHealthBar>().Npc = nPCController.GetComponent<CombatController>();
					BossHealthbarToggle component = nPCController.GetComponent<BossHealthbarToggle>();
					// Dividers are applied only when the boss carries a BossHealthbarToggle;
					// otherwise the bar keeps its own.
					if (component != null)
					{
						BossHealthBar component2 = bossHealthBar.GetComponent<BossHealthBar>();
						component2.SetDividers(component.dividers);
					}
					break;
				}
			}
			UpdateTopDisplay();
			StartCoroutine(SetupUICamera());
		}

		/// <summary>
		/// Clones the floor's main light under this object. Its direction is taken into the game
		/// camera's local space, then through the UI camera's local-to-world matrix, then into this
		/// object's local space.
		/// </summary>
		private IEnumerator SetupUICamera()
		{
			yield return new WaitForEndOfFrame();
			GameManagerBase instance = GameManagerBase.GetInstance();
			if (!instance)
			{
				yield break;
			}
			if ((bool)instance.floorParams.MainLight)
			{
				GameObject original = instance.floorParams.MainLight;
				m_strongEnemyDirectionLight = Instantiate(original) as GameObject;
				Light component = m_strongEnemyDirectionLight.GetComponent<Light>();
				// 512 is 1 << 9, so the clone lights only layer 9.
				component.cullingMask = 512;
				Vector3 vector = PlayerExtension.GetCameraControl(this).transform.worldToLocalMatrix.MultiplyVector(original.transform.forward);
				vector = UICamera.mainCamera.transform.localToWorldMatrix.MultiplyVector(vector);
				vector = transform.worldToLocalMatrix.MultiplyVector(vector);
				m_strongEnemyDirectionLight.transform.parent = transform;
				GameObjectUtil.InitializeObject(m_strongEnemyDirectionLight);
				m_strongEnemyDirectionLight.transform.forward = vector;
			}
		}

		public void AddToDisabledSkillIndices(List<int> indices)
		{
			// Unity's overloaded equality makes this true once the object is destroyed, so calls
			// on a destroyed controller do nothing.
			if (this == null)
			{
				return;
			}
			foreach (int item in indices)
			{
				m_disabledSkillIndices.Add(item);
			}
			// Before the skill controller is initialized the indices are only stored; a later
			// CheckFloorBehaviour call applies them.
			if (PlayerExtension.GetSkillController(this) != null && PlayerExtension.GetSkillController(this).IsInitialized)
			{
				CheckFloorBehaviour();
			}
		}

		public void RemoveFromDisabledSkillIndices(List<int> indices)
		{
			if (this == null)
			{
				return;
			}
			foreach (int index in indices)
			{
				// Removing an index that is not in the set is a no-op.
				m_disabledSkillIndices.Remove(index);
			}
			if (PlayerExtension.GetSkillController(this) != null && PlayerExtension.GetSkillController(this).IsInitialized)
			{
				CheckFloorBehaviour();
			}
		}

		private IEnumerator AdjustUI()
		{
			yield return new WaitForEndOfFrame();
			// num is the item container's bottom anchor plus 45; num2 is the right HUD layer
			// anchor's origin, in the button parent's space, minus 146.
			float num = useableItemContainer.GetComponent<UIWidget>().bottomAnchor.absolute + 45;
			Transform actionButtonPointTransform = actionButtonSpawnPoints.transform;
			Vector3 vector = ObjectManagerHub.Instance.DialogManager.RightHUDLayer
				.rightAnchor.target.TransformPoint(new Vector3(0f, 0f, 0f));
			vector = actionButtonPointTransform.parent.InverseTransformPoint(vector);
			float num2 = vector.y - 146f;
			useableItemContainer.GetComponent<UIWidget>().leftAnchor.absolute = -2;
			// Nothing moves when num is at most num2.
			if (!(num > num2))
			{
				yield break;
			}
			GameObject gameObject = GetButton(1).gameObject;
			Vector3 vector2 = new Vector3(0f, gameObject.transform.parent.localPosition.y + gameObject.GetComponent<SphereCollider>().radius / 2f, 0f);
			vector2 = actionButtonPointTransform.TransformPoint(vector2);
			vector2 = actionButtonPointTransform.parent.InverseTransformPoint(vector2);
			// Centres the container between button 1's height and num2: with the button point at
			// 200 and num2 at 100 the anchor becomes (200 + 100) * 0.5 = 150.
			int num3 = Mathf.RoundToInt((vector2.y + num2) * 0.5f);
			useableItemContainer.GetComponent<UIWidget>().bottomAnchor.absolute = num3;
			useableItemContainer.GetComponent<UIWidget>().topAnchor.absolute = num3;
			useableItemContainer.GetComponent<UIWidget>().ResetAndUpdateAnchors();
		}

		private void Awake()
		{
			GameObject gameObject = actionButtonSpawnPoints;
			useableItemContainer.SetActive(true);
			// Large tablets shift the buttons 30 left and 20 up; large phones only 30 left.
			if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.LARGE_TABLET)
			{
				Transform transform = actionButtonSpawnPoints.transform;
				transform.localPosition += new Vector3(-30f, 20f);
			}
			else if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.LARGE_PHONE)
			{
				Transform transform2 = actionButtonSpawnPoints.transform;
				transform2.localPosition += new Vector3(-30f, 0f);
			}
			UIWidget component = useableItemContainer.GetComponent<UIWidget>();
			// Only direct children carrying ActionButtonIndex register; the first ActionButton in
			// that child's subtree, inactive ones included, receives the index.
			for (int i = 0; i < gameObject.transform.childCount; i++)
			{
				GameObject gameObject2 = gameObject.transform.GetChild(i).gameObject;
				if (gameObject2.GetComponent<ActionButtonIndex>() == null)
				{
					continue;
				}
				ActionButton component2 = gameObject2.GetComponentsInChildren<ActionButton>(true)[0];
				component2.index = gameObject2.GetComponent<ActionButtonIndex>().Index;
				RegisterButton(component2.index, component2);
			}
			// A button with index 1 must exist by now; its radius falls back to half its collider
			// bounds height when the helper returns 0.
			float num = TargetHelper.GetColliderRadius(GetButton(1).collider, 0f);
			if (num == 0f)
			{
				num = GetButton(1).collider.bounds.size.y / 2f;
			}
			// Anchor = spawn y + button 1 parent y + radius, plus 84 on phone layouts or 95
			// otherwise; for example 10 + 40 + 30 = 80 becomes 164 on a phone.
			int num2 = Mathf.RoundToInt(actionButtonSpawnPoints.transform.localPosition.y + GetButton(1).transform.parent.localPosition.y + num);
			if (ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.PHONE || ObjectManagerHub.Instance.DialogManager.UILayout == UI_LAYOUT.LARGE_PHONE)
			{
				num2 += 84;
			}
			else
			{
				num2 += 95;
			}
			component.bottomAnchor.absolute = num2;
			component.topAnchor.absolute = num2;
			Events.Instance.AddListener<DungeonChestEvent>(HandleDungeonChestEvent);
			m_playerTransform = PlayerExtension.GetPlayerObject(this).transform.Find("player_names");
			m_hudTextContainer = ObjectManagerHub.Instance.DialogManager.CreateHudObject(ResourceUtil.Load<GameObject>("GUI/HUD/Game/HUD_DungeonHudText", false), HUD_LAYERS.DUNGEON);
			m_hudTextContainer.GetComponent<UIFollowTarget>().target = m_playerTransform;
			m_hudText = m_hudTextContainer.GetComponentInChildren<HUDText>();
		}

		public void CheckFloorBehaviour()
		{
			// A missing floor controller counts as skills allowed.
			bool flag = !(ObjectManagerHub.Instance.FloorManager.FloorController?.IsSkillUseAllowed() ?? true);
			foreach (ActionButton value in behaviours.Values)
			{
				// A button is disabled if the floor forbids skills or its index is in the disabled
				// set.
				bool isDisable = flag || (m_disabledSkillIndices != null && m_disabledSkillIndices.Contains(value.index));
				value.ForceDisable(isDisable);
			}
			// The player's skill use follows only the floor rule; per-index disabling goes to the
			// skill controller.
			PlayerExtension.GetPlayerController(this).EnableSkillUse(!flag);
			PlayerExtension.GetSkillController(this).SetDisabledSkillIndices(m_disabledSkillIndices);
		}

		private void OnDestroy()
		{
			// Clears the damage display on every CombatController in the scene, not just the
			// player's.
			CombatController[] array = UnityEngine.Object.FindObjectsOfType<CombatController>();
			CombatController[] array2 = array;
			foreach (CombatController combatController in array2)
			{
				combatController.ClearDamageDisplay();
			}
			Events.Instance.RemoveListener<DungeonChestEvent>(HandleDungeonChestEvent);
			ObjectManagerHub.Instance.DialogManager.DestroyHudObject(m_hudTextContainer, HUD_LAYERS.DUNGEON);
			// Restores the music volume if the low-health sound was still held.
			ReturnToNormalAudio();
			m_hudTextContainer = null;
		}

		public void AddHUDText(object obj, Color c, float stayDuration, bool skipIfExists = false)
		{
			m_hudText.Add(obj, c, stayDuration, skipIfExists);
		}

		public void ShowHUDMessage(string text, bool skipIfExists = false)
		{
			AddHUDText(text, Color.white, 0.25f, skipIfExists);
		}

		private void HandleDungeonChestEvent(DungeonChestEvent e)
		{
		}

		private UILabel GetLabelByName(GameObject parent, string name)
		{
			return parent.transform.FindChild(name).transform.GetChild(0).GetComponent<UILabel>();
		}

		private void RegisterButton(int index, ActionButton button)
		{
			// A repeated index replaces the earlier button, and the input manager receives the
			// button under the same index.
			behaviours[index] = button;
			m_buttonCount++;
			GameManagerBase.GetInstance().InputManager.SetActionButton(button, index);
		}

		public bool HasButton(int index)
		{
			return behaviours.ContainsKey(index);
		}

		public ActionButton GetButton(int index)
		{
			if (!HasButton(index))
			{
				return null;
			}
			return behaviours[index];
		}

		public int ButtonCount()
		{
			return m_buttonCount;
		}

		private void FixedUpdate()
		{
			PlayerCombatController playerCombatController = PlayerExtension.GetPlayerCombatController(this);
			if (playerCombatController != null)
			{
				healthBar.maxValue = (int)playerCombatController.MaxHitpoints;
				int num = (int)playerCombatController.Hitpoints;
				// A rising value is applied at once only after any running animation ends; a
				// falling or unchanged value animates.
				if (healthBar.Value < num)
				{
					if (healthBar.IsAnimationComplete())
					{
						healthBar.Value = num;
					}
				}
				else
				{
					healthBar.AnimateValueTo(num);
				}
				manaBar.maxValue = (int)playerCombatController.MaxMana;
				int num2 = (int)playerCombatController.Mana;
				if (manaBar.Value < num2)
				{
					if (manaBar.IsAnimationComplete())
					{
						manaBar.Value = num2;
					}
				}
				else
				{
					manaBar.AnimateValueTo(num2);
				}
				// Low health means below 25% of max hitpoints.
				if (playerCombatController.Hitpoints / playerCombatController.MaxHitpoints < 0.25f)
				{
					if (m_potionTutorialApplicable)
					{
						ActivatePotionTutorial();
					}
					if (m_lowHealthSound == null)
					{
						StartLowHealthAudio();
					}
					if (!m_vignetteObject.activeSelf)
					{
						m_vignetteObject.SetActive(true);
					}
					float num3 = 1f;
					if (m_lowHealthSound == null)
					{
						m_lowHealthSound = PlayLowHealthSound();
					}
					// A sound whose clip is gone is stopped and replaced, so the division below
					// has a clip to read.
					if (m_lowHealthSound.clip == null)
					{
						ObjectManagerHub.Instance.SFXM.StopManagedSound(m_lowHealthSound);
						m_lowHealthSound = PlayLowHealthSound();
					}
					num3 = m_lowHealthSound.time / m_lowHealthSound.clip.length;
					// Playback fraction f maps to 2 * (f % 0.5), sweeping the gradient twice per
					// clip; f = 0.75 gives 0.5.
					Color color = vignetteGradient.Evaluate(2f * (num3 % 0.5f));
					vignette.color = color;
				}
				else
				{
					m_vignetteObject.SetActive(false);
					// Called on every step above the threshold, but it only acts while a sound is
					// held.
					ReturnToNormalAudio();
				}
			}
			else
			{
				// Without a player combat controller the bars are left unchanged and only the
				// vignette is hidden.
				vignette.gameObject.SetActive(false);
			}
		}

		private bool IsPotionTutorialApplicable()
		{
			// Requires tutorial values, no open floor stats dialog, a potion tutorial value of at
			// most 0 and an intro tutorial value above 1.
			return !(ObjectManagerHub.Instance.TutorialManager.pTutorialValues == null) 
				&& !ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.FLOOR_STATS_DIALOG) 
				&& ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.PotionTutorial) <= 0
				&& ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.IntroTutorial) > 1;
		}

		private void ActivatePotionTutorial()
		{
			// With no usable items at slot 0 the flag stays set, so this is retried on each
			// low-health step.
			if (ObjectManagerHub.Instance.InventoryManager.GetInventory().UseableItemCount(0) > 0)
			{
				ObjectManagerHub.Instance.TutorialManager.SetActive(true);
				ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.DrinkPotion);
				m_potionTutorialApplicable = false;
			}
		}

		private void TweakChannels(bool lowerVolume)
		{
			SfxManager sfxManager = ObjectManagerHub.Instance.SFXM;
			sfxManager.SetChannelVolumeLowered(lowerVolume, SoundChannelType.Music, this);
		}

		private AudioSource PlayLowHealthSound()
		{
			return ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(SoundEffectType.UILowHealth, base.transform.position, SoundChannelType.UI, true, 1f, 0f, 0.0, 1f);
		}

		private void StartLowHealthAudio()
		{
			m_lowHealthSound = PlayLowHealthSound();
			TweakChannels(true);
		}

		private void ReturnToNormalAudio()
		{
			// The null check keeps the music volume from being restored twice for one low-health
			// episode.
			if (m_lowHealthSound != null)
			{
				ObjectManagerHub.Instance.SFXM.StopManagedSound(m_lowHealthSound);
				m_lowHealthSound = null;
				TweakChannels(false);
			}
		}
	}
}
