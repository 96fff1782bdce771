/*
 * Turns NPC blueprints into ready enemy objects and builds encounters and elite variants.
 * CreateItem loads the prefab named by the blueprint's mesh, clones it and hands the clone to
 * ModifyFromNPCInfo. That method reuses or adds the controller, combat controller, AI behaviour
 * and rigidbody, and adds a loot component. It sets them from the blueprint and the current
 * dungeon's difficulty. AttachBehaviour adds the named AI component and gives it skills and ranges
 * before the attacks are initialized. CreateEncounter hands the work to MonsterPool, and MakeElite
 * boosts an NPC that is already built.
 */
using System;
using Blueprint.Factory;
using Common.Dungeon;
using Common.ObjectManager;
using Common.Util;
using Game.Audio;
using Game.AI;
using Game.Core;
using Game.Core.Attacks;
using Game.FX;
using Game.Loot;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Game.NPC
{
	public class NPCFactory : BlueprintFactory
	{
		private static float EXCLUDE_HYDRA_HEADS_DPS;

		private static float HYDRA_HEAD_HP_MULT;

		private static float HYDRA_HEAD_DMG_MULT;

		/// <summary>
		/// Buff names from which MakeElite picks one at random.
		/// </summary>
		private string[] hydraBuffs;

		public NPCFactory()
		{
			hydraBuffs = new string[6] { "BuffNPCDamageIncreasedY", "BuffNPCDamageReductionY", "BuffNPCLifeStealY", "BuffNPCPulseOnHitY", "BuffNPCRegenerationY", "BuffNPCLifeGainOnKillY" };
		}

		public override string GetBlueprintKey()
		{
			return "Blueprints/NPCInfo";
		}

		protected override object CreateItem(IBlueprint iBlueprint)
		{
			NPCInfo nPCInfo = (NPCInfo)iBlueprint;
			// When the prefab is missing, the error is logged and null is returned instead of an
			// object.
			GameObject gameObject = ResourceUtil.Load<GameObject>("Enemy/" + nPCInfo.meshName, false);
			if (gameObject != null)
			{
				// Working on the clone leaves the loaded prefab asset untouched; the clone is
				// named after the blueprint id.
				gameObject = UnityEngine.Object.Instantiate(gameObject) as GameObject;
				gameObject.name = nPCInfo.idString;
				ModifyFromNPCInfo(gameObject, nPCInfo);
			}
			else
			{
				Logger.LogError(string.Format("{0}{1}{2}{3}", "ERROR! ", nPCInfo.meshName, " not found!", nPCInfo.idString), LoggerCategory.NO_CATEGORY);
			}
			return gameObject;
		}

		protected override BlueprintBase ParseBlueprint(JObject baseBlueprint)
		{
			return baseBlueprint.ToObject<NPCInfo>(JSONUtil.Settings);
		}

		private void ModifyFromNPCInfo(GameObject npcPrefab, NPCInfo npcInfo)
		{
			NPCModelInfo nPCModelInfo = npcPrefab.GetComponent<NPCModelInfo>();
			if (!(nPCModelInfo != null))
			{
				string text = "NPCModelInfo";
				string meshName = npcInfo.meshName;
				string text2 = " not found for: ";
				string message = string.Concat(text, meshName, text2);
				Logger.LogError(message, LoggerCategory.NO_CATEGORY);
			}
			// An NPCController already on the prefab is reused; only a missing one is added.
			NPCController nPCController = npcPrefab.GetComponent<NPCController>();
			if (nPCController == null)
			{
				nPCController = npcPrefab.AddComponent<NPCController>();
			}
			nPCController.SetModels(nPCModelInfo.Model, nPCModelInfo.DeathModel, nPCModelInfo.DeathModelLowQuality);
			nPCController.projectileSpawnAnchor = nPCModelInfo.ProjectileSpawnAnchor;
			nPCController.category = nPCModelInfo.category;
			GameObject model = nPCController.GetModel();
			model.AddComponent<CharacterMaterialModifier>();
			nPCController.localizationID = npcInfo.idString.ToLower();
			// A combat controller already present is kept whatever the category. Only when one is
			// added does the WingBoss category get the mini-boss variant.
			NPCCombatController nPCCombatController = npcPrefab.GetComponent<NPCCombatController>();
			if (nPCCombatController == null)
			{
				if (nPCModelInfo.category == NPCController.NPCCategory.WingBoss)
				{
					nPCCombatController = npcPrefab.AddComponent<NPCMiniBossCombatController>();
				}
				else
				{
					nPCCombatController = npcPrefab.AddComponent<NPCCombatController>();
				}
			}
			nPCCombatController.NotDeactivatedByAIManager = nPCModelInfo.notDeactivatedByAIManager;
			nPCCombatController.HighAttackPriority = nPCModelInfo.highAttackPriority;
			// The behaviour is attached before ApplyValues and before the attacks below are
			// initialized; its SetupAttacks runs inside AttachBehaviour.
			if (!string.IsNullOrEmpty(npcInfo.behaviour))
			{
				AttachBehaviour(npcPrefab, npcInfo);
			}
			// Inside a dungeon, its damage and hitpoint multipliers scale the blueprint values;
			// elsewhere both multipliers are 1.
			DungeonInstance ourCurrentDungeonInstance = ObjectManagerHub.Instance.currentActivity.mDungeon;
			if (ourCurrentDungeonInstance != null)
			{
				nPCCombatController.ApplyValues(npcInfo.values, ourCurrentDungeonInstance.GetDifficultyDamageMultiplier(), ourCurrentDungeonInstance.GetDifficultyHitpointMultiplier());
			}
			else
			{
				nPCCombatController.ApplyValues(npcInfo.values, 1f, 1f);
			}
			// The attacks the behaviour has filled in are registered with the controller.
			BaseAttack[] array = nPCCombatController.Attacks = nPCCombatController.Attacks;
			// Each attack is initialized after the values and behaviour are in place.
			Array.ForEach(array, (BaseAttack attack) =>
			{
				attack.Initialize();
			});
			Rigidbody rigidbody = npcPrefab.GetComponent<Rigidbody>();
			if (rigidbody == null)
			{
				rigidbody = npcPrefab.AddComponent<Rigidbody>();
			}
			// A kinematic rigidbody is not moved by physics forces, only by code.
			rigidbody.isKinematic = true;
			// A LootBehaviour is added on every call without a check for an existing one. Its tag
			// is the NPC group name, and its value is the blueprint difficulty, which
			// CalculateDifficulty may compute and store.
			LootBehaviour lootBehaviour = npcPrefab.AddComponent<LootBehaviour>();
			lootBehaviour.AddTag(npcInfo.npcGroup.ToString());
			lootBehaviour.SetLootValue(npcInfo.CalculateDifficulty());
			// Alignment becomes the Unity tag; an unknown value is logged and the tag is left as
			// it was.
			switch (npcInfo.alignment)
			{
			case NPCAlignment.NEUTRAL:
				npcPrefab.tag = "NEUTRAL";
				break;
			case NPCAlignment.FRIENDLY:
				npcPrefab.tag = "FRIENDLY";
				break;
			case NPCAlignment.HOSTILE:
				npcPrefab.tag = "HOSTILE";
				break;
			default:
				Logger.LogError("ERROR! NPCAlignment not found: " + npcInfo.idString, LoggerCategory.NO_CATEGORY);
				break;
			}
			CharacterSounds component = npcPrefab.GetComponent<CharacterSounds>();
			// A sound group of 0 loads no monster pack.
			if (component.monsterSoundGroup != 0)
			{
				ObjectManagerHub.Instance.SFXM.LoadMonsterPack(component.monsterSoundGroup);
			}
		}

		/// <summary>
		/// Adds the AI component whose type name is in the blueprint's behaviour field, then
		/// configures it. Returns null when the added component is not a BaseAI, because the failed
		/// cast is caught and logged.
		/// </summary>
		public BaseAI AttachBehaviour(GameObject npcPrefab, NPCInfo npcInfo)
		{
			BaseAI baseAI = null;
			NPCController component = npcPrefab.GetComponent<NPCController>();
			try
			{
				Component component2 = npcPrefab.AddComponent(npcInfo.behaviour);
				baseAI = (BaseAI)component2;
			}
			catch (InvalidCastException ex)
			{
				Logger.LogError(npcInfo.behaviour + " is not a behaviour: " + ex.Message, LoggerCategory.NO_CATEGORY);
			}
			if (baseAI != null)
			{
				baseAI.SetNPCInfo(npcInfo);
				string[] skills = npcInfo.skills;
				// Each skill id is looked up. Active skills go to the AI, and passive ones become
				// buffs with the skill values on the NPC's buff controller. An unknown type or a
				// missing blueprint is logged and skipped.
				foreach (string blueprint in skills)
				{
					NPCSkillInfo nPCSkillInfo = (NPCSkillInfo)ObjectManagerHub.Instance.Static.NPCSkillFactory.GetBlueprint(blueprint);
					if (nPCSkillInfo != null)
					{
						if (nPCSkillInfo.skillType == Game.Skill.SkillType.ACTIVE)
						{
							baseAI.AddSkill(new NPCSkill(nPCSkillInfo));
						}
						else if (nPCSkillInfo.skillType == Game.Skill.SkillType.PASSIVE)
						{
							component.GetBuffController().AddBuff(nPCSkillInfo.skillEffect, nPCSkillInfo.values);
						}
						else
						{
							Logger.LogError("ERROR! SkillType not found: " + blueprint, LoggerCategory.NO_CATEGORY);
						}
					}
					else
					{
						Logger.LogError("Could not find NPCSkillInfo for id " + blueprint, LoggerCategory.NO_CATEGORY);
					}
				}
				baseAI.engageRange = npcInfo.engageRange;
				baseAI.disengageRange = npcInfo.disengageRange;
				baseAI.wanderDistance = npcInfo.wanderRange;
				// SetupAttacks runs after the skills and ranges are set.
				baseAI.SetupAttacks();
			}
			return baseAI;
		}

		public Encounter CreateEncounter(EncounterDefinition encounterDefinition)
		{
			// A new pool per call rerolls the monster counts from the definition, so repeated
			// calls can give different encounters.
			MonsterPool monsterPool = new MonsterPool(encounterDefinition);
			return monsterPool.BuildEncounter(encounterDefinition.difficultyRating);
		}

		/// <summary>
		/// Alters the given NPC in place and returns it: scale 1.2, one random buff with no values,
		/// Elite category, 2.5 times the max hitpoints and triple the damage multiplier.
		/// </summary>
		public GameObject MakeElite(GameObject npcPrefab)
		{
			npcPrefab.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			string buff = RandomUtil.GetRandom(hydraBuffs);
			NPCController component = npcPrefab.GetComponent<NPCController>();
			component.GetBuffController().AddBuff(buff, new float[0]);
			component.category = NPCController.NPCCategory.Elite;
			CombatController component2 = npcPrefab.GetComponent<CombatController>();
			// Current and max hitpoints both take the new value, so the NPC starts full: 100 max
			// becomes 250 max and 250 current.
			component2.MaxHitpoints = (component2.Hitpoints = (float)component2.MaxHitpoints * 2.5f);
			component2.DamageOutMultiplier = (float)component2.DamageOutMultiplier * 3f;
			return npcPrefab;
		}
	}
}
