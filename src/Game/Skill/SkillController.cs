using System.Collections.Generic;
using UnityEngine;
using Common.ObjectManager;
using Game.Core;

namespace Game.Skill
{
	/// <summary>
	/// The hero's skills in play, by the build's slot order (active1, active2, passive1, passive2,
	/// ultimate). Initialize makes them at the levels the player has learnt; a passive skill
	/// becomes a buff on the hero. Slots the HUD disables are kept in disabledIndices. The basic
	/// attack is cast while its action button (the HUD's, or its key) is held and its cooldown
	/// has passed; the skill last cast is updated every frame.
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

		public bool IsInitialized { get; private set; }

		private void Start()
		{
			attack = new AutoAttack(GetComponent<PlayerCombatController>());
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
			if (current != null)
			{
				current.OnUpdate();
			}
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
