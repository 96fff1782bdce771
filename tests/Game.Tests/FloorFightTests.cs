using System.Collections.Generic;
using System.Linq;
using Common.ObjectManager;
using Game.AI;
using Game.Core;
using Game.Core.Attacks;
using Game.NPC;
using Game.Skill;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The fight on a dungeon floor: the hero's skills, buffs, enemies and bosses made from their
	/// data, encounters, traps, pickups and loot.
	/// </summary>
	public class FloorFightTests
	{
		internal static T LevelObject<T>(string name, Vector3 position) where T : Component
		{
			GameObject go = new GameObject(name);
			go.transform.position = position;
			return go.AddComponent<T>();
		}

		/// <summary>Runs frames until the condition holds (true), or the time is up (false).</summary>
		static bool RunUntil(System.Func<bool> condition, float seconds)
		{
			for (float end = Time.time + seconds; !condition(); Engine.Frame())
			{
				if (Time.time > end)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>A crate of many hitpoints standing at the place.</summary>
		static Destructable Crate(Vector3 position)
		{
			Destructable crate = LevelObject<Destructable>("Crate", position);
			crate.gameObject.AddComponent<SphereCollider>();
			crate.Hitpoints = 100000;
			return crate;
		}

		[Fact]
		public void TheHerosSkillsComeFromTheServerAndASkillButtonCastsOneForItsManaThenCoolsDown()
		{
			Destructable crate = null;
			GameManager manager = FloorScene.Create(() => crate = Crate(FloorScene.SpawnPosition + new Vector3(3f, 0f, 0f)));
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			PlayerCombatController combat = hero.GetComponent<PlayerCombatController>();
			Common.UI.Elements.ActionButtonActiveSkill button = (Common.UI.Elements.ActionButtonActiveSkill)ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(1);
			Engine.Frame();

			// The hero's build puts frost nova (id 2) first; the server has it at level 1.
			Skill.Skill frostNova = hero.GetComponent<SkillController>().GetButtonSkill(1);
			Assert.Equal(2, frostNova.GetId());
			Assert.Equal(1, frostNova.GetLevel().level);
			Assert.Same(frostNova, button.Action);
			Assert.Equal(1f, button.FillAmount);

			float mana = combat.Mana;
			button.gameObject.SendMessage("OnPress", true);
			Engine.Frame();
			button.gameObject.SendMessage("OnPress", false);
			// The cast's clip reaches its effect frame: the nova's cold hits what stands around.
			hero.GetComponent<PlayerController>().GetModel().SendMessage("SkillAttackTriggerEffect");
			Assert.Equal(mana - 20f, combat.Mana, 0);
			Assert.True(crate.Hitpoints < 100000);
			Engine.Frame();
			Assert.InRange(button.FillAmount, 0f, 0.1f);

			// Cooling down, the button casts nothing.
			int hitpoints = crate.Hitpoints;
			Engine.RunFor(2f);
			button.gameObject.SendMessage("OnPress", true);
			Engine.Run(2);
			button.gameObject.SendMessage("OnPress", false);
			hero.GetComponent<PlayerController>().GetModel().SendMessage("SkillAttackTriggerEffect");
			Assert.Equal(hitpoints, crate.Hitpoints);
			Engine.RunFor(9f);
			Assert.Equal(1f, button.FillAmount);

			// Buttons 2 and 3 cast the build's second skill and its ultimate, each for its mana.
			foreach (int index in new[] { 2, 3 })
			{
				Engine.RunFor(3f);
				Skill.Skill skill = hero.GetComponent<SkillController>().GetButtonSkill(index);
				Assert.Equal(index == 2 ? 8 : 19, skill.GetId());
				mana = combat.Mana;
				GameObject other = ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(index).gameObject;
				other.SendMessage("OnPress", true);
				Engine.Frame();
				other.SendMessage("OnPress", false);
				Assert.Equal(mana - skill.GetLevel().manaCost, combat.Mana, 0);
			}
		}

		/// <summary>An enemy of the data that stands still, of many hitpoints.</summary>
		static NPCCombatController Dummy(string npc, Vector3 position)
		{
			GameObject enemy = (GameObject)ObjectManagerHub.Instance.Static.NPCFactory.GetInstance(npc);
			enemy.transform.position = position;
			enemy.GetComponent<NPCModelInfo>().AttachNavMeshAgentAndDestroy();
			enemy.GetComponent<BaseAI>().Pause(true);
			NPCCombatController combat = enemy.GetComponent<NPCCombatController>();
			combat.MaxHitpoints = combat.Hitpoints = 100000f;
			return combat;
		}

		[Fact]
		public void EachSkillEffectHurtsWhatItsAreaMissileOrStrikeReaches()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			GameObject model = hero.GetComponent<PlayerController>().GetModel();
			NPCCombatController orc = Dummy("Orc", Vector3.zero);
			Destructable behind = Crate(FloorScene.SpawnPosition + new Vector3(0f, 0f, -3f));
			Engine.Frame();

			foreach (int id in new[] { 1, 4, 5, 6, 8, 9, 19 })
			{
				SkillDescription description = (SkillDescription)ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint(id);
				// The enemy is back in front of the hero (a strike knocks it away).
				orc.transform.position = FloorScene.SpawnPosition + new Vector3(0f, 0f, 2.5f);
				float hitpoints = orc.Hitpoints;
				behind.Hitpoints = 100000;
				Assert.True(new Skill.Skill(description, 1).Apply(hero), description.idString);
				model.SendMessage("SkillAttackTriggerEffect");
				Engine.RunFor(0.1f);
				if (id == 1)
				{
					// The strike knocks the enemy up.
					Assert.NotNull(orc.GetComponent<Game.Gameplay.Knockup>());
				}
				Engine.RunFor(description.levels[0].baseDuration + 1.5f);
				Assert.True(orc.Hitpoints < hitpoints, description.idString);
				if (id == 8)
				{
					// The dragon's breath burns a cone in front of the hero only.
					Assert.Equal(100000, behind.Hitpoints);
				}
			}
			Assert.Empty(Object.FindObjectsOfType<Game.Gameplay.MultishardGroundAE>());
		}

		static SkillLevel NPCSkillLevel(string id)
		{
			return ((NPCSkillInfo)ObjectManagerHub.Instance.Static.NPCSkillFactory.GetBlueprint(id)).values;
		}

		[Fact]
		public void SummonTrailAndPeriodicShieldBuffsCallSpidersLeavePoisonAndBlockHits()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			PlayerCombatController heroCombat = hero.GetComponent<PlayerCombatController>();

			// A summoner calls spiders near it while the hero is in range: two at once, three in all.
			NPCCombatController summoner = Dummy("Orc", FloorScene.SpawnPosition + new Vector3(0f, 0f, 8f));
			summoner.CharController.GetBuffController().AddBuff("Summon", NPCSkillLevel("npc_summon_spiders"));
			Engine.RunFor(12f);
			List<NPCController> spiders = Object.FindObjectsOfType<NPCController>().Where(n => n.name == "Spider").ToList();
			Assert.Equal(2, spiders.Count);
			spiders.ForEach(spider => spider.GetComponent<CombatController>().TakeDamage(new Damage(10000f, 0f), hero, true, false));
			Engine.RunFor(12f);
			Assert.Single(Object.FindObjectsOfType<NPCController>(), n => n.name == "Spider");
			Object.Destroy(summoner.gameObject);

			// A monster on the move leaves poison behind it; the hero standing in it is hurt, by a
			// poison that the hero's power (its damage multiplier) is divided out of.
			heroCombat.DamageOutMultiplier = 100f;
			NPCCombatController walker = Dummy("Orc", FloorScene.SpawnPosition + new Vector3(6f, 0f, 0f));
			walker.CharController.GetBuffController().AddBuff("HarmfulTrail", NPCSkillLevel("npc_poison_trail"));
			for (int step = 0; step < 6; step++)
			{
				walker.transform.position += new Vector3(-1f, 0f, 0f);
				Engine.RunFor(0.6f);
			}
			Object.Destroy(walker.gameObject);
			float hitpoints = heroCombat.Hitpoints;
			Engine.RunFor(1f);
			Assert.True(heroCombat.Hitpoints < hitpoints);
			Assert.NotEmpty(Object.FindObjectsOfType<Game.Gameplay.HarmfulTrailElement>());
			Assert.All(Object.FindObjectsOfType<Game.Gameplay.HarmfulTrailElement>(), e => Assert.InRange(e.damageTrigger.damage.value, 0.01f, 1f));

			// A shielded monster's shield warns, then blocks every hit and stuns whoever touches it.
			NPCCombatController shielded = Dummy("Orc", FloorScene.SpawnPosition + new Vector3(0f, 0f, -10f));
			shielded.CharController.GetBuffController().AddBuff("PeriodicShield", NPCSkillLevel("npc_electric_shield"));
			ElectricShieldEffect shield = null;
			while (shield == null || !shield.effectActive.activeSelf || !shield.collider.enabled)
			{
				Engine.Frame();
				shield = shielded.GetComponentInChildren<ElectricShieldEffect>(true);
			}
			Assert.InRange(shield.GetComponent<Game.Gameplay.DamageTriggerWithStun>().damage.value, 0.01f, 1f);
			hitpoints = shielded.Hitpoints;
			shielded.TakeDamage(new Damage(500f, 0f), hero, true, false);
			Assert.Equal(hitpoints - 1f, shielded.Hitpoints, 0);
			hero.transform.position = shielded.transform.position + new Vector3(1f, 0f, 0f);
			Engine.Run(2);
			Assert.True(hero.GetComponent<PlayerController>().IsStunned());
		}

		[Fact]
		public void AnEnemyMadeFromItsDataWalksToTheHeroHitsItWithItsAttackAndDiesDroppingItsLoot()
		{
			GameManager manager = FloorScene.Create(() =>
			{
				LevelObject<NPCSpawner>("OrcSpawn", FloorScene.SpawnPosition + new Vector3(0f, 0f, 8f)).NPCToSpawn = "Orc";
			});
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			PlayerCombatController heroCombat = hero.GetComponent<PlayerCombatController>();
			GameObject orc = GameObject.Find("Orc");
			NPCCombatController orcCombat = orc.GetComponent<NPCCombatController>();
			Assert.Equal(Common.Util.Constants.ENEMY_TAG, orc.tag);
			Assert.IsType<MeleeAttack>(Assert.Single(orcCombat.Attacks));
			Assert.Equal(120f * ObjectManagerHub.Instance.currentActivity.mDungeon.GetDifficultyHitpointMultiplier(), orcCombat.MaxHitpoints, 1);

			// It sees the hero, walks up and swings; the swing's hit frame hurts the hero.
			Assert.True(RunUntil(() => orcCombat.CurrentAttack.IsActive(), 4f));
			Assert.True(Vector3.Distance(orc.transform.position, hero.transform.position) < 2.6f);
			orc.GetComponent<NPCController>().GetModel().SendMessage("AttackApplyDamage");
			Assert.True(heroCombat.Hitpoints < heroCombat.MaxHitpoints);

			List<Common.EventManagement.MonsterKillEvent> kills = new List<Common.EventManagement.MonsterKillEvent>();
			Common.EventManagement.Events.Instance.AddListener<Common.EventManagement.MonsterKillEvent>(kills.Add);
			// The run's loot, drawn by the server from the crypt's loot table, waits for its
			// droppers: the orc drops its potion.
			Game.Loot.LootManager loot = ObjectManagerHub.Instance.currentActivity.mLootManager;
			Assert.True(loot.GetPendingLoot().HasItems());
			Assert.True(orcCombat.TakeDamage(new Damage(10000f, 0f), hero, true, false));
			Engine.Run(2);
			Assert.True(orc == null);
			Assert.Equal("Orc", Assert.Single(kills).Monster.idString);
			Assert.Equal(0, Assert.Single(loot.GetCollectedLoot().GetItems()).id);
		}

		static TriggerNextWaveCondition Never()
		{
			return new TriggerNextWaveCondition();
		}

		/// <summary>A wave of the encounter, spawning the NPCs named, side by side.</summary>
		internal static EnemyWave Wave(EnemyEncounter encounter, string name, params string[] npcs)
		{
			EnemyWave wave = LevelObject<EnemyWave>(name, encounter.transform.position);
			wave.transform.parent = encounter.transform;
			wave.includedInDifficulties = new bool[0];
			wave.percentOfEnemiesAlive = Never();
			wave.percentOfWaveHealth = Never();
			wave.timeSinceWaveStarted = Never();
			for (int i = 0; i < npcs.Length; i++)
			{
				EnemySpawn spawn = LevelObject<EnemySpawn>(npcs[i] + "Spawn", encounter.transform.position + new Vector3(2f * i, 0f, 4f));
				spawn.transform.parent = wave.transform;
				spawn.NPCToSpawn = npcs[i];
			}
			return wave;
		}

		[Fact]
		public void AnEncounterStartsItsWavesWhenTheHeroWalksInTheNextAtHalfTheEnemiesDownAndFinishesWhenAllDie()
		{
			EnemyEncounter encounter = null;
			EnemyWave orcs = null;
			EnemyWave archers = null;
			GameManager manager = FloorScene.Create(() =>
			{
				encounter = FloorScene.Encounter("Orc", "Orc");
				orcs = encounter.GetComponentInChildren<EnemyWave>();
				orcs.percentOfEnemiesAlive = new TriggerNextWaveCondition { use = true, value = 0.5f };
				archers = Wave(encounter, "Archers", "GoblinArcher");
			});
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			PlayerCombatController heroCombat = hero.GetComponent<PlayerCombatController>();
			Assert.Same(encounter, Assert.Single(EnemyEncounterManager.GetInstance().all));
			Assert.Null(orcs.NpcControllers);

			hero.transform.position = encounter.transform.position;
			Engine.Run(2);
			Assert.True(orcs.NpcControllers.All(orc => orc.gameObject.activeSelf));
			Assert.Null(archers.NpcControllers);

			orcs.NpcControllers[0].TakeDamage(new Damage(10000f, 0f), hero, true, false);
			Engine.Run(2);
			NPCCombatController archer = Assert.Single(archers.NpcControllers);
			Assert.IsType<RangedAttack>(Assert.Single(archer.Attacks));
			// The archer shoots from afar: its arrow flies to the hero.
			Assert.True(RunUntil(() => archer.CurrentAttack.IsActive(), 3f));
			float hitpoints = heroCombat.Hitpoints;
			archer.GetComponent<NPCController>().GetModel().SendMessage("AttackApplyDamage");
			Engine.RunFor(1.5f);
			Assert.True(heroCombat.Hitpoints < hitpoints);

			Assert.False(encounter.finished);
			orcs.NpcControllers[1].TakeDamage(new Damage(10000f, 0f), hero, true, false);
			archer.TakeDamage(new Damage(10000f, 0f), hero, true, false);
			Engine.Run(2);
			Assert.True(encounter.finished);
			Assert.Empty(EnemyEncounterManager.GetInstance().all);

			// A group's budget is spent on its members by their ranks: an orc ranks 2, a mauler 3.
			Dictionary<int, int> pack = ObjectManagerHub.Instance.Static.EnemyGroups.PickMonsterCounts(1, 4f);
			Assert.InRange(pack.Sum(p => p.Value * (p.Key == 1 ? 2 : 3)), 4, 6);
		}

		[Fact]
		public void AnEncounterIsFilledFromTheDungeonsEnemyTableAndLetsItsEnemiesOutWhenTheHeroComesNear()
		{
			Vector3 at = FloorScene.SpawnPosition + new Vector3(60f, 0f, 0f);
			EncounterComponent encounter = null;
			GameManager manager = FloorScene.Create(() =>
			{
				// As the scene holds it: its rating is set before it wakes and registers.
				GameObject plate = new GameObject("Encounter");
				plate.SetActive(false);
				plate.transform.position = at;
				encounter = plate.AddComponent<EncounterComponent>();
				encounter.difficultyRating = 6f;
				plate.SetActive(true);
			});
			// The crypt's table holds orcs (rank 2) and goblin archers (rank 1): they wait, hidden
			// around the encounter, while the hero is far.
			List<GameObject> npcs = Enumerable.Range(0, encounter.transform.childCount).Select(i => encounter.transform.GetChild(i).gameObject).ToList();
			Assert.InRange(npcs.Sum(npc => npc.name == "Orc" ? 2 : 1), 6, 7);
			Assert.All(npcs, npc => Assert.True(!npc.activeSelf && npc.name != "Mauler" && Vector3.Distance(npc.transform.position, at) < 30f));

			PlayerExtension.GetPlayerObject(manager).transform.position = at + new Vector3(30f, 0f, 0f);
			Engine.Run(4);
			Assert.True(encounter == null);
			Assert.All(npcs, npc => Assert.True(npc.activeSelf && npc.transform.parent == null));
			Assert.Equal(npcs.Count, AIManager.GetInstance().GetActiveEnemies().Count);
		}

		[Fact]
		public void TheDungeonMastersRespawnKeepsTheEnemiesNearTheHeroClearsTheRestAndBringsBackTheWaveTypes()
		{
			GameManager manager = FloorScene.Create(() =>
			{
				LevelObject<NPCSpawner>("NearSpawn", FloorScene.SpawnPosition + new Vector3(1f, 0f, 0f)).NPCToSpawn = "GoblinArcher";
				LevelObject<NPCSpawner>("FarSpawn", FloorScene.SpawnPosition + new Vector3(0f, 0f, 20f)).NPCToSpawn = "Orc";
			});
			GameObject near = GameObject.Find("GoblinArcher");
			GameObject far = GameObject.Find("Orc");
			// An arrow the goblin shot flies on.
			Game.Gameplay.Missile arrow = LevelObject<Game.Gameplay.Missile>("Arrow", FloorScene.SpawnPosition);
			arrow.SetTarget(null, near);

			// Orcs come back with waves, goblin archers don't.
			manager.StartCoroutine(DungeonMaster.EnumerateNpcIds(new HashSet<int> { 1, 2 }));
			Engine.Run(2);
			Assert.True(far == null && arrow == null && near != null);
			GameObject orc = GameObject.Find("Orc");
			Assert.True(Vector3.Distance(near.transform.position, orc.transform.position) < 1f);
			Assert.Single(Object.FindObjectsOfType<NPCController>(), npc => npc.name == "GoblinArcher");
		}

		/// <summary>
		/// A boss of the data facing the hero; the kinds of the attacks it starts over the seconds
		/// given, in order, each attack's clip reaching its hit frame a moment after it starts.
		/// </summary>
		static List<System.Type> Fight(string boss, float seconds, float health = 1f)
		{
			NPCCombatController combat = Dummy(boss, FloorScene.SpawnPosition + new Vector3(0f, 0f, 5f));
			combat.GetComponent<BaseAI>().Pause(false);
			Engine.Frame();
			combat.Hitpoints = combat.MaxHitpoints * health;
			List<System.Type> started = new List<System.Type>();
			BaseAttack running = null;
			float hitFrame = float.PositiveInfinity;
			for (float end = Time.time + seconds; Time.time < end; Engine.Frame())
			{
				BaseAttack attack = combat.CurrentAttack.IsActive() ? combat.CurrentAttack : null;
				if (attack != null && attack != running)
				{
					if (started.Count == 0 || started[started.Count - 1] != attack.GetType())
					{
						started.Add(attack.GetType());
					}
					hitFrame = Time.time + 0.3f;
				}
				running = attack;
				if (Time.time >= hitFrame)
				{
					hitFrame = float.PositiveInfinity;
					combat.CharController.GetModel().SendMessage("AttackApplyDamage");
				}
			}
			Object.Destroy(combat.gameObject);
			Engine.Frame();
			return started;
		}

		static void AssertInOrder(List<System.Type> started, params System.Type[] expected)
		{
			int at = 0;
			foreach (System.Type type in started)
			{
				if (at < expected.Length && type == expected[at])
				{
					at++;
				}
			}
			Assert.True(at == expected.Length, string.Join(", ", started.Select(t => t.Name)));
		}

		[Fact]
		public void BossesFightWithTheirAttackCycles()
		{
			GameManager manager = FloorScene.Create();
			PlayerCombatController hero = PlayerExtension.GetPlayerCombatController(manager);
			hero.MaxHitpoints = hero.Hitpoints = 1000000f;

			// The blacksmith swings until its special comes, bombs, and past half health saws.
			AssertInOrder(Fight("Blacksmith", 20f, 0.5f), typeof(PowerMeleeAttack), typeof(CarpetBombAttack), typeof(BlacksmithChainsawAttack), typeof(PowerMeleeAttack));
			// The lizard king dashes or leaps, then calls lightning.
			List<System.Type> lizard = Fight("LizardKing", 12f);
			Assert.Contains(lizard, t => t == typeof(LizardBossMultiDash) || t == typeof(LizardBossLeap));
			Assert.Contains(typeof(LizardBossLightning), lizard);
			// The reaper swings, fires its burst and steps through its portal next to the hero.
			AssertInOrder(Fight("Reaper", 12f), typeof(MeleeAttack), typeof(RangedAttack), typeof(ReaperTeleportAttack), typeof(MeleeAttack));

			// The phase shifter blinks out: shifted, it is slowed, does not attack and hurts what
			// stands close, until the shift ends. Its wander is drawn from the seed.
			Random.InitState(7);
			NPCCombatController shifter = Dummy("PhaseShifter", FloorScene.SpawnPosition + new Vector3(0f, 0f, 2f));
			List<Common.EventManagement.BUFF_EVENT_TYPE> shifts = new List<Common.EventManagement.BUFF_EVENT_TYPE>();
			shifter.CharController.GetBuffController().Dispatcher.AddListener<Common.EventManagement.BuffEvent>(e => shifts.Add(e.type));
			Engine.RunFor(1f);
			Assert.Equal(new[] { Common.EventManagement.BUFF_EVENT_TYPE.ADD }, shifts);
			Assert.False(shifter.GetComponent<PhaseShifter>().AttackConditionsMet());
			float hitpoints = hero.Hitpoints;
			Engine.RunFor(5f);
			Assert.True(hero.Hitpoints < hitpoints);
			Assert.Equal(new[] { Common.EventManagement.BUFF_EVENT_TYPE.ADD, Common.EventManagement.BUFF_EVENT_TYPE.REMOVE }, shifts);
		}

		[Fact]
		public void BossAttacksMadeFromTheirRowsBurnWithABeamSummonSpidersRaiseWhirlwindsAndThrowPoison()
		{
			GameManager manager = FloorScene.Create();
			PlayerCombatController hero = PlayerExtension.GetPlayerCombatController(manager);
			hero.MaxHitpoints = hero.Hitpoints = 1000000f;
			NPCCombatController boss = Dummy("Orc", FloorScene.SpawnPosition + new Vector3(0f, 0f, 6f));
			boss.transform.rotation = Quaternion.LookRotation(Vector3.back);
			BaseAttack[] attacks = new[] { "Scorpion/Beam", "MudBoss/SummonProjectiles", "Witch/ThrowPoison", "Spider/Summon" }
				.Select(id => (BaseAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance(id)).ToArray();
			((ThrowPoisonAttack)attacks[2]).projectilePrefab = Resources.Load<GameObject>("Projectiles/ThrownPoison");
			boss.Attacks = attacks;
			System.Array.ForEach(attacks, attack => attack.Initialize());
			GameObject model = boss.CharController.GetModel();

			List<float> damageTaken = new List<float>();
			int whirlwinds = 0;
			foreach (BaseAttack attack in attacks)
			{
				float hitpoints = hero.Hitpoints;
				boss.StartAttack(attack);
				Engine.Frame();
				model.SendMessage("AttackApplyDamage");
				Engine.RunFor(3f);
				damageTaken.Add(hitpoints - hero.Hitpoints);
				whirlwinds = System.Math.Max(whirlwinds, Object.FindObjectsOfType<Game.Gameplay.WhirlwindProjectile>().Length);
			}
			// The beam burns the hero over and over, the whirlwinds rise ahead of the boss and the
			// poison lands at the hero's feet.
			Assert.True(damageTaken[0] > 0 && damageTaken[2] > 0, string.Join(", ", damageTaken));
			Assert.Equal(3, whirlwinds);
			// The summon calls two spiders, and no more while they live.
			Assert.Equal(2, Object.FindObjectsOfType<NPCController>().Count(n => n.name == "Spider"));
			Assert.False(attacks[3].IsInCone(hero.collider));
		}

		[Fact]
		public void TheLizardDashersDashHurtsTheHeroItRunsInto()
		{
			GameManager manager = FloorScene.Create();
			PlayerCombatController hero = PlayerExtension.GetPlayerCombatController(manager);
			NPCCombatController dasher = Dummy("Orc", FloorScene.SpawnPosition + new Vector3(0f, 0f, 6f));
			dasher.transform.rotation = Quaternion.LookRotation(Vector3.back);
			BaseAttack dash = (BaseAttack)ObjectManagerHub.Instance.Static.NPCAttackFactory.GetInstance("LizardDasher/MultiDash");
			dasher.Attacks = new[] { dash };
			dash.Initialize();
			float hitpoints = hero.Hitpoints;
			dasher.StartAttack(dash);
			Engine.Frame();
			dasher.CharController.GetModel().SendMessage("AttackApplyDamage");
			Engine.RunFor(3f);
			Assert.True(hero.Hitpoints < hitpoints);
		}

		[Fact]
		public void TheHerosTrapPoisonsTheEnemyThatStepsInABarrelBreaksDroppingLoot()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			GameObject model = hero.GetComponent<PlayerController>().GetModel();

			// The hero lays a poison trap; an enemy walking in is hurt and poisoned until it is spent.
			new Skill.Skill((SkillDescription)ObjectManagerHub.Instance.Static.SkillInfo.GetBlueprint("poison_trap"), 1).Apply(hero);
			model.SendMessage("SkillAttackTriggerEffect");
			Game.Gameplay.PoisonTrap trap = Object.FindObjectOfType<Game.Gameplay.PoisonTrap>();
			NPCCombatController orc = Dummy("Orc", trap.transform.position + new Vector3(0f, 0f, 6f));
			Engine.RunFor(1f);
			Assert.Equal(100000f, (float)orc.Hitpoints);
			List<Common.EventManagement.BuffEvent> buffs = new List<Common.EventManagement.BuffEvent>();
			orc.CharController.GetBuffController().Dispatcher.AddListener<Common.EventManagement.BuffEvent>(buffs.Add);
			orc.transform.position = trap.transform.position;
			Engine.RunFor(2.5f);
			Assert.True(orc.Hitpoints < 100000f);
			Assert.Contains(buffs, e => e.buff.GetName() == "Poison");
			Engine.RunFor(1f);
			Assert.True(trap == null);
			Object.Destroy(orc.gameObject);

			// A barrel in front of the hero breaks at its swing, leaving its remains and its loot.
			GameObject barrel = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Breakables/Barrel"), hero.transform.position + hero.transform.forward * 1.5f, Quaternion.identity);
			Game.Loot.LootManager loot = ObjectManagerHub.Instance.currentActivity.mLootManager;
			GameObject attackButton = ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(SkillController.AttackButtonIndex).gameObject;
			attackButton.SendMessage("OnPress", true);
			Engine.Frame();
			attackButton.SendMessage("OnPress", false);
			model.SendMessage("AttackApplyDamage");
			Engine.Frame();
			Assert.True(barrel == null);
			Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("BarrelBroken"));
			Assert.Equal(0, Assert.Single(loot.GetCollectedLoot().GetItems()).id);
		}

		static T Shoot<T>(string prefab, GameObject shooter, GameObject target, float damage) where T : Game.Gameplay.Missile
		{
			T missile = ((GameObject)Object.Instantiate(Resources.Load<GameObject>(prefab), shooter.transform.position + Vector3.up, Quaternion.LookRotation(target.transform.position - shooter.transform.position))).GetComponent<T>();
			missile.SetDamage(new Damage(damage, 0f));
			missile.SetTarget(target, shooter);
			return missile;
		}

		[Fact]
		public void AWitchBombBlowsEarlyNextToTheHeroAPiercingArrowFliesOnAndASmokeBombMisleadsTheEnemies()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			PlayerCombatController heroCombat = hero.GetComponent<PlayerCombatController>();

			// Landed beside the hero, the witch's bomb flashes and blows well before its countdown ends.
			Game.Gameplay.WitchBomb bomb = ((GameObject)Object.Instantiate(Resources.Load<GameObject>("Projectiles/WitchBomb"), hero.transform.position + new Vector3(0f, 2f, 6f), Quaternion.identity)).GetComponent<Game.Gameplay.WitchBomb>();
			bomb.damage = new Damage(30f, 0f);
			bomb.SetTarget(hero.transform.position + new Vector3(1f, 0f, 0f));
			float hitpoints = heroCombat.Hitpoints;
			Engine.RunFor(1.5f);
			Assert.True(bomb == null);
			Assert.True(heroCombat.Hitpoints < hitpoints);

			// The hero's arrow bursts on the first enemy, hurting the one beside it, and flies on.
			NPCCombatController first = Dummy("Orc", hero.transform.position + new Vector3(0f, 0f, 4f));
			NPCCombatController beside = Dummy("Orc", hero.transform.position + new Vector3(1.5f, 0f, 4f));
			Game.Gameplay.PierceMissile arrow = Shoot<Game.Gameplay.PierceMissile>("Projectiles/PierceArrow", hero, first.gameObject, 50f);
			Engine.RunFor(0.5f);
			Assert.True(first.Hitpoints < 100000f && beside.Hitpoints < 100000f);
			Vector3 burst = arrow.transform.position;
			Engine.RunFor(0.5f);
			Assert.True(arrow != null && arrow.gameObject.activeSelf && Vector3.Distance(arrow.transform.position, burst) > 3f);

			// A smoke bomb on an enemy makes the enemies in its cloud lose the hero.
			first.GetComponent<BaseAI>().Pause(false);
			beside.GetComponent<BaseAI>().Pause(false);
			first.GetComponent<BaseAI>().Attack(hero);
			Shoot<Game.Gameplay.SmokebombMissile>("Projectiles/Smokebomb", hero, first.gameObject, 1f);
			Engine.RunFor(0.5f);
			Assert.Null(first.GetComponent<BaseAI>().target);
			Assert.True(first.GetComponent<BaseAI>().Paused && beside.GetComponent<BaseAI>().Paused);
			Engine.RunFor(3f);
			Assert.False(first.GetComponent<BaseAI>().Paused);
		}
	}
}
