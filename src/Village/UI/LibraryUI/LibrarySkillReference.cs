/*
 * Shows one skill slot in the library: header, icons, book colors, star row, locked or unlocked
 * parts, an equipped marker and an attention badge. SetSkill is the entry point: it stores the
 * skill, looks up the player's data for it by id and refreshes the view. UpdateData and
 * UpdateColors redraw from that stored state. With no skill, the slot switches to its empty parts
 * and its badge is cleared.
 */
using System.Collections.Generic;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.Util;
using Common.Info;
using Game.Skill;
using UnityEngine;

namespace Village.UI.LibraryUI
{
	public class LibrarySkillReference : MonoBehaviour, IInfo
	{
		public UILabel header;
		public UISprite bookLight;
		public UISprite bookDark;
		public UISprite skillBg;
		public List<GameObject> lockedState;
		public List<GameObject> unlockedState;
		public List<GameObject> full;
		public List<GameObject> empty;
		public SimpleStarRow starRow;
		public InfoBadge badge;
		public List<UISprite> icons = new List<UISprite>();
		public bool showLevelInHeader;
		protected SkillDescription skillDescription;
		protected SkillData skillData;
		protected Dictionary<int, SpriteColorState> spriteColorStates = new Dictionary<int, SpriteColorState>();
		public bool allowDoubleClick = true;
		public GameObject equippedGO;
		public UIWidget equippedBg;
		/// <summary>
		/// Background for slots whose skill is at level 0 or has no player data.
		/// </summary>
		private static Color emptyBgColor = ColorUtil.FromRgb(42, 21, 2);
		private bool isInUse;

		/// <summary>
		/// Popup text: the current-skill info in the blue scheme, or an empty InfoData when the
		/// slot has no skill.
		/// </summary>
		InfoData IInfo.GetInfoText()
		{
			SkillDescription skill = this.GetSkill();
			InfoData result;
			if (skill != null)
			{
				result = SkillUtil.GetCurrentSkillInfo(skill, SkillUtil.SkillColorScheme.blue);
			}
			else
			{
				result = new InfoData();
			}
			return result;
		}

		/// <summary>
		/// The skill data must be fetched before UpdateStars and UpdateData, because both read its
		/// level. SetEmpty runs last in both branches, so the full and empty parts always match
		/// whether a skill was given.
		/// </summary>
		public virtual void SetSkill(SkillDescription skill, bool inUse = false)
		{
			this.skillDescription = skill;
			this.isInUse = inUse;
			bool flag = this.skillDescription != null;
			if (flag)
			{
				this.skillData = ObjectManagerHub.Instance.SkillManager.Get(skill.id);
				this.UpdateStars();
				this.UpdateData();
			}
			else
			{
				this.UpdateBadge();
			}
			this.SetEmpty(!flag);
		}

		private void UpdateStars()
		{
			if (this.skillDescription != null)
			{
				bool flag = this.starRow != null;
				if (flag)
				{
					// For example, a skill at level 2 with five levels passes 2 and 5.
					this.starRow.SetData(this.skillData.level, this.skillDescription.levels.Length);
				}
			}
		}

		private void UpdateBadge()
		{
			bool flag = this.badge == null;
			if (!flag)
			{
				bool flag2 = this.skillDescription != null;
				if (flag2)
				{
					// Attention shows while the inventory holds at least one of the skill's unlock
					// item. Otherwise, or with no skill, the badge is cleared.
					bool flag3 = ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(this.skillDescription.unlockItemId) > 0;
					if (flag3)
					{
						this.badge.SetState(InfoBadge.State.Attention);
						return;
					}
				}
				this.badge.SetState(InfoBadge.State.None);
			}
		}

		public SkillDescription GetSkill()
		{
			return this.skillDescription;
		}

		/// <summary>
		/// Before SetSkill has run there is no skill, so this returns false and leaves the view as
		/// it was laid out.
		/// </summary>
		protected virtual void Start()
		{
			this.UpdateData();
		}

		/// <summary>
		/// Returns false and changes nothing when there is no skill. Otherwise it redraws from the
		/// stored skill and data and returns true; subclasses use that result to decide whether to
		/// draw their extras. Needs skillData to be set, as SetSkill does.
		/// </summary>
		public virtual bool UpdateData()
		{
			bool flag = this.skillDescription == null;
			bool flag2 = flag;
			bool result;
			if (flag2)
			{
				result = false;
			}
			else
			{
				bool flag3 = this.header != null;
				if (flag3)
				{
					this.header.text = ((!this.showLevelInHeader) ? TypeUtil.GetLocalizedTypeName(this.skillDescription) : TextUtil.FormatSuffix(TypeUtil.GetLocalizedTypeName(this.skillDescription), this.skillData.level));
				}
				this.UpdateColors(this.skillDescription.type);
				using (List<UISprite>.Enumerator enumerator = this.icons.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						UISprite current = enumerator.Current;
						current.spriteName = this.skillDescription.GetIcon();
					}
				}
				// A level above 0 shows the unlocked parts; a level of exactly 0 shows the locked
				// parts.
				GameObjectUtil.SetActive(this.skillData.level > 0, this.unlockedState.ToArray());
				GameObjectUtil.SetActive(this.skillData.level == 0, this.lockedState.ToArray());
				bool flag4 = this.equippedGO != null;
				if (flag4)
				{
					this.equippedGO.SetActive(this.isInUse);
				}
				this.UpdateBadge();
				result = true;
			}
			return result;
		}

		public void UpdateColors(SkillType type)
		{
			using (List<UISprite>.Enumerator enumerator = this.icons.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					UISprite current = enumerator.Current;
					current.color = BuildUITools.GetInfoColor(type);
				}
			}
			bool flag = this.bookLight != null;
			if (flag)
			{
				this.bookLight.color = BuildUITools.GetMiddleColor(type);
			}
			bool flag2 = this.bookDark != null;
			if (flag2)
			{
				this.bookDark.color = BuildUITools.GetDarkColor(type);
			}
			bool flag3 = this.skillBg != null;
			if (flag3)
			{
				// An unlocked skill gets its type's light color; level 0 or missing data gets
				// emptyBgColor.
				this.skillBg.color = ((this.skillData != null && this.skillData.level > 0) ? BuildUITools.GetLightColor(type) : LibrarySkillReference.emptyBgColor);
			}
			bool flag4 = this.equippedBg != null;
			if (flag4)
			{
				// Copies skillBg, so an equipped background also needs skillBg to be assigned; it
				// is drawn at 70% opacity.
				this.equippedBg.color = this.skillBg.color;
				this.equippedBg.alpha = 0.7f;
			}
		}

		/// <summary>
		/// Refreshes the badge each time the slot is shown, because the inventory may have changed
		/// while it was hidden.
		/// </summary>
		private void OnEnable()
		{
			this.UpdateBadge();
		}

		private void SetEmpty(bool isEmpty)
		{
			GameObjectUtil.SetActive(!isEmpty, this.full.ToArray());
			GameObjectUtil.SetActive(isEmpty, this.empty.ToArray());
		}
	}
}
