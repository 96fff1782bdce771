using System.Collections.Generic;
using UnityEngine;
using Common.ObjectManager;
using Game.Core;

namespace Game.Skill
{
	/// <summary>
	/// The hero's skills in play, by the build's slot order (active1, active2, passive1, passive2,
	/// ultimate). Initialize (at the latest when the hero starts) makes them at the levels the
	/// player has learnt; a passive skill becomes a buff on the hero. Slots the HUD disables are
	/// kept in disabledIndices. The basic attack is cast while its action button (the HUD's, or
	/// its key) is held and its cooldown has passed; action buttons 1, 2 and 3 cast the build's
	/// active1, active2 and ultimate skill the same way when the hero has the skill's mana, which
	/// it spends. Each skill button shows its skill and how far its cooldown has come; the skill
	/// last cast is updated every frame.
	/// </summary>
	public class SkillController : MonoBehaviour
	{
		/// <summary>The action button index of the basic attack.</summary>
		public const int AttackButtonIndex = 0;

		private AutoAttack attack;
		private Skill current;
		private Build build;
		private List<Skill> skills = new List<Skill>();
		private HashSet<int> disabledIndices = new HashSet<int>();

		/// <summary>The build slot each skill button (action button 1, 2, 3) casts.</summary>
		private static readonly int[] ButtonSlots = { 0, 1, 4 };

		public bool IsInitialized { get; private set; }

		private void Start()
		{
			attack = new AutoAttack(GetComponent<PlayerCombatController>());
			if (!IsInitialized)
			{
				Initialize();
			}
		}

		private void Update()
		{
			GameManagerBase manager = GameManagerBase.GetInstance();
			if (manager != null && GetComponent<CharController>().IsSkillUseEnabled() && !disabledIndices.Contains(AttackButtonIndex)
				&& manager.InputManager.GetActionButton(AttackButtonIndex) && attack.GetRemainingCooldown() <= 0 && attack.Apply(gameObject))
			{
				attack.MarkUsed();
				attack.OnEnter(gameObject);
				current = attack;
			}
			for (int index = 1; index <= ButtonSlots.Length; index++)
			{
				Skill skill = GetButtonSkill(index);
				ShowOnButton(index, skill);
				if (skill != null && manager != null && GetComponent<CharController>().IsSkillUseEnabled() && !disabledIndices.Contains(index)
					&& manager.InputManager.GetActionButton(index))
				{
					Cast(skill);
				}
			}
			if (current != null)
			{
				current.OnUpdate();
			}
		}

		/// <summary>The active or ultimate skill that an action button casts; null for none.</summary>
		public Skill GetButtonSkill(int index)
		{
			int slot = index >= 1 && index <= ButtonSlots.Length ? ButtonSlots[index - 1] : -1;
			Skill skill = slot >= 0 && slot < skills.Count ? skills[slot] : null;
			return skill != null && skill.GetSkillType() != SkillType.PASSIVE ? skill : null;
		}

		/// <summary>Casts a skill that is ready and paid for; false when it is not cast.</summary>
		private bool Cast(Skill skill)
		{
			PlayerCombatController combat = GetComponent<PlayerCombatController>();
			if (skill.GetRemainingCooldown() > 0 || combat.Mana < skill.GetManaCost() || !skill.Apply(gameObject))
			{
				return false;
			}
			combat.RemoveMana(skill.GetManaCost());
			skill.MarkUsed();
			skill.OnEnter(gameObject);
			current = skill;
			return true;
		}

		private static void ShowOnButton(int index, Skill skill)
		{
			Game.UI.LQActionButtonsController hud = ObjectManagerHub.Instance.DialogManager.ActionButtons;
			Common.UI.Elements.ActionButton button = hud != null ? hud.GetButton(index) : null;
			if (button == null)
			{
				return;
			}
			Common.UI.Elements.ActionButtonActiveSkill skillButton = button as Common.UI.Elements.ActionButtonActiveSkill;
			if (skillButton != null)
			{
				skillButton.Action = skill;
			}
			button.FillAmount = skill == null ? 0f : skill.GetCooldown() > 0 ? 1f - skill.GetCooldownRatio() : 1f;
		}

		public void SetBuild(Build build)
		{
			this.build = build;
			IsInitialized = false;
		}

		public void Initialize()
		{
			skills.Clear();
			if (build != null)
			{
				foreach (int skillId in build.GetSlotIds())
				{
					skills.Add(CreateSkill(skillId));
				}
			}
			IsInitialized = true;
		}

		/// <summary>Null for an empty slot or a skill not learnt.</summary>
		private Skill CreateSkill(int skillId)
		{
			SkillDescription description = ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(skillId) as SkillDescription;
			int level = ObjectManagerHub.Instance.SkillManager.Get(skillId).level;
			if (description == null || level <= 0)
			{
				return null;
			}
			Skill skill = new Skill(description, level);
			if (description.type == SkillType.PASSIVE)
			{
				GetComponent<CharController>().GetBuffController().AddBuff(description.skillEffect, skill.GetLevel());
			}
			return skill;
		}

		/// <summary>
		/// Makes every skill of the build ready at once.
		/// </summary>
		public void ResetCooldowns()
		{
			foreach (Skill skill in skills)
			{
				if (skill != null)
				{
					skill.ResetCooldown();
				}
			}
		}

		public void SetDisabledSkillIndices(HashSet<int> indices)
		{
			disabledIndices = new HashSet<int>(indices);
		}
	}
}
