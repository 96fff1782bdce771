/*
 * Drives a dungeon floor built by FloorScene through its play in xUnit tests: spawning and camera,
 * music, joystick and attack input, combo damage, HUD elements, pickups and the server's wallet,
 * death and revive, the vendor, cutscenes and the start room's tour and exits. Each test builds
 * the floor with FloorScene.Create or EnterFloor, and passes a lambda that adds level objects
 * before the game manager wakes. It then advances time with Engine.Frame, Run and RunFor, and
 * checks state through ObjectManagerHub.Instance. Server state is set and read with
 * MetaGameTests.Ask, so wallet and inventory checks compare the client with what the server holds.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Hero;
using Common.Item;
using Newtonsoft.Json.Linq;
using Common.ObjectManager;
using Game.AI;
using Game.Audio;
using Game.Core;
using Game.Skill;
using Game.UI;
using Game.UI.HUDElements;
using Game.Util;
using Game.Gameplay;
using Game.Level;
using UIManagement;
using Common.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FloorTests
	{
		[Fact]
		public void TheFloorSpawnsTheHeroAtItsSpawnPointWithTheCameraAndHidesThePreloader()
		{
			// Create logs in a new player, enters from the world map and runs two frames, so the
			// hero is already spawned here.
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);

			Assert.Equal(FloorScene.SpawnPosition, hero.transform.position);
			// The spawn marker is gone once the hero has been placed at it.
			Assert.Null(GameObject.Find("PlayerSpawn"));
			Assert.True(hero.GetComponent<PlayerController>().Spawned);
			Assert.True(PlayerExtension.GetPlayerCombatController(manager).IsAlive());
			Assert.True(RenderSettings.fog);
			CameraControl camera = ObjectManagerHub.Instance.CameraControl;
			// Grey is the fog colour FloorScene puts on FloorParams, and the camera's background
			// takes it.
			Assert.Equal(Color.grey, camera.camera.backgroundColor);
			Engine.RunFor(1f);
			// After a second the camera has settled at the hero plus its offset scaled by the
			// zoom, within half a unit.
			Assert.True(Vector3.Distance(camera.transform.position, hero.transform.position + camera.vOffset * camera.fZoomFactor) < 0.5f);
			Assert.False(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.PRELOADER));
			// The pre-dungeon dialog of the map's entry stays over the floor, the combat HUD hidden
			// under it, until its button is tapped.
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			Assert.False(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			// The button is found by its child name and clicked by message, as a tap would do.
			ui.GetDialog(DIALOG_TYPE.PRE_DUNGEON_DIALOG).transform.Find("Button").SendMessage("OnClick");
			Engine.Frame();
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.PRE_DUNGEON_DIALOG));
			Assert.True(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
		}
	
		/// <summary>
		/// Lists the music types of the music channel's sources that are playing and not fading
		/// out, so a track on its way out after a change does not count. There is one entry per
		/// source, so one track can appear more than once.
		/// </summary>
		static List<SoundEffectType> PlayingMusic()
		{
			List<SoundEffectType> playing = new List<SoundEffectType>();
			foreach (AudioSource source in ObjectManagerHub.Instance.SFXM.GetChannel(SoundChannelType.Music).sources)
			{
				AudioSourceControl control = source.GetComponent<AudioSourceControl>();
				if (source.isPlaying && !control.IsFadingOut())
				{
					playing.Add(control.bgMusicType);
				}
			}
			return playing;
		}

		/// <summary>A monster whose only part here is its AI's death (it stays disabled).</summary>
		class TestMonster : BaseAI
		{
			/// <summary>
			/// The empty overrides keep the AI from setting itself up, attacking or updating;
			/// callers only use the base class's Die on it.
			/// </summary>
			protected override void OnAwake()
			{
			}

			public override void SetAttackState()
			{
			}

			protected override void OnUpdate()
			{
			}
		}

		[Fact]
		public void TheFloorPlaysTheStartRoomMusicAndItsAmbientLoopAndABossBringsItsMusicUntilItDies()
		{
			GameManager manager = FloorScene.Create(() =>
			{
				// The reaper's spawner stands 30 units ahead of the spawn point, away from the
				// hero until the hero is moved next to it.
				FloorFightTests.LevelObject<Game.NPC.NPCSpawner>("ReaperSpawn", FloorScene.SpawnPosition + new Vector3(0f, 0f, 30f)).NPCToSpawn = "Reaper";
			});
			Engine.RunFor(2f);
			// Distinct folds several sources that carry the start-room track into one entry. The
			// boss check below takes the list as it is, so there exactly one source may play.
			Assert.Equal(new[] { SoundEffectType.MusicStartroom }, PlayingMusic().Distinct());
			// Single fails unless the ambient channel holds exactly one source.
			AudioSource ambient = ObjectManagerHub.Instance.SFXM.GetChannel(SoundChannelType.Ambient).sources.Single();
			Assert.True(ambient.isPlaying && ambient.loop);

			// The reaper of the level engages the hero who comes near it, and falls at the attack button.
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			// A million hitpoints keep the hero alive through the reaper's attacks while the fight
			// runs.
			PlayerExtension.GetPlayerCombatController(manager).MaxHitpoints = PlayerExtension.GetPlayerCombatController(manager).Hitpoints = 1000000f;
			GameObject boss = GameObject.Find("Reaper");
			// The hero is placed 3 units short of the boss along z, close enough to engage it.
			hero.transform.position = boss.transform.position - new Vector3(0f, 0f, 3f);
			Engine.RunFor(2f);
			Assert.Equal(new[] { SoundEffectType.MusicBoss }, PlayingMusic());

			// Kills the engaged boss; two seconds later the music list must be empty.
			ArenaTests.FightTheWave(manager);
			Engine.RunFor(2f);
			Assert.Empty(PlayingMusic());
		}
	
		/// <summary>
		/// Feeds one touch into UICamera's global handlers: either a press at (x, y) followed by a
		/// zero drag, or a release. Touch id 0 and the position are set first, because the handlers
		/// read them from UICamera.currentTouch.
		/// </summary>
		static void Touch(bool pressed, float x, float y)
		{
			UICamera.currentTouchID = 0;
			UICamera.currentTouch.pos = new Vector2(x, y);
			if (pressed)
			{
				UICamera.onPress(null, true);
				UICamera.onDrag(null, Vector2.zero);
			}
			else
			{
				UICamera.onPress(null, false);
			}
		}

		[Fact]
		public void TheJoystickMovesTheHeroAndTheAttackButtonMakesItAttack()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			LQActionButtonsController hud = ObjectManagerHub.Instance.DialogManager.ActionButtons;
			TouchJoystick joystick = manager.InputManager.GetTouchJoystick();

			Engine.RunFor(2f);
			Vector3 start = hero.transform.position;
			// A press right of the stick's centre: the hero walks to the screen's right.
			Vector3 stick = UICamera.mainCamera.WorldToViewportPoint(joystick.transform.position);
			Touch(true, stick.x * Screen.width + 100, stick.y * Screen.height);
			// The stick is held for half a second, then half a second more passes after release.
			// In that time the hero must move between 2 and 2.6 units in x and stay within half a
			// unit in z.
			Engine.RunFor(0.5f);
			Touch(false, 0, 0);
			Engine.RunFor(0.5f);
			Vector3 walked = hero.transform.position - start;
			Assert.InRange(walked.x, 2f, 2.6f);
			Assert.InRange(walked.z, -0.5f, 0.5f);

			// A press on the attack button has started an attack within two frames.
			hud.GetButton(SkillController.AttackButtonIndex).SendMessage("OnPress", true);
			Engine.Run(2);
			PlayerCombatController combat = hero.GetComponent<PlayerCombatController>();
			Assert.True(combat.CurrentAttack.IsActive());

			// The HUD's exit leaves for the next floor, where the attack button works as well.
			hud.transform.Find("Pause/Exit").SendMessage("OnClick");
			// EnterFloor with no level name builds the next floor's objects beside those in play.
			// The HUD is fetched anew from the hub for that floor.
			manager = FloorScene.EnterFloor(null, null);
			ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(SkillController.AttackButtonIndex).SendMessage("OnPress", true);
			Engine.Run(2);
			Assert.True(PlayerExtension.GetPlayerObject(manager).GetComponent<PlayerCombatController>().CurrentAttack.IsActive());
		}
	
		[Fact]
		public void AHeldAttackRunsTheCombosHitsWhatStandsInFrontAndTheHeroDiesFromDamage()
		{
			GameManager manager = FloorScene.Create();
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			PlayerCombatController combat = hero.GetComponent<PlayerCombatController>();
			// With no crits, each swing's loss stays inside its combo range.
			combat.CritChance = 0f;
			GameObject model = hero.GetComponent<PlayerController>().GetModel();
			GameObject attackButton = ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(SkillController.AttackButtonIndex).gameObject;
			GameObject crate = new GameObject("Crate");
			// The crate stands 1.5 units in front of the hero, within the swing's reach, and its
			// sphere collider lets the hit find it.
			crate.transform.position = hero.transform.position + hero.transform.forward * 1.5f;
			crate.AddComponent<SphereCollider>();
			Destructable target = crate.AddComponent<Destructable>();
			target.Hitpoints = 1000;

			// Bare hands: the unarmed combo's two swings, the second one harder.
			attackButton.SendMessage("OnPress", true);
			Engine.Frame();
			Assert.Same(combat.Attacks[0], combat.CurrentAttack);
			// The damage event is sent to the model by hand, so the hit is applied at once.
			model.SendMessage("AttackApplyDamage");
			Assert.InRange(1000 - target.Hitpoints, 70, 100);
			// Holding the button past the first attack's duration moves the combo on to its second
			// swing.
			Engine.RunFor(combat.CurrentAttack.AttackDuration + 0.1f);
			Assert.Same(combat.Attacks[1], combat.CurrentAttack);
			int before = target.Hitpoints;
			model.SendMessage("AttackApplyDamage");
			Assert.InRange(before - target.Hitpoints, 105, 150);

			// A pause breaks the combo: the next press starts it again.
			attackButton.SendMessage("OnPress", false);
			// 1.5 seconds without the button is long enough to break the combo.
			Engine.RunFor(1.5f);
			attackButton.SendMessage("OnPress", true);
			Engine.Frame();
			Assert.Same(combat.Attacks[0], combat.CurrentAttack);
			attackButton.SendMessage("OnPress", false);

			// Armed: a sword crafted in the village is in the hero's hand on the next floor. Its
			// combo's first swing deals the sword's damage with the hero's own, raised by the
			// hero's swordsman trait (+10%).
			MetaGameTests.Ask("item/update", "{ inventory: [ { itemId: 400, quantity: 6, itemGuid: '' }, { itemId: -1, quantity: -1, itemGuid: '' }, { itemId: -1, quantity: -1, itemGuid: '' } ] }");
			// Each constructEquipableItem request below crafts a weapon into the inventory. The
			// swing helper later picks the first item of the weapon type it wants.
			MetaGameTests.Ask("inventory/set", "{ '0': 2000 }");
			MetaGameTests.Ask("Crafting/constructEquipableItem", "{ recipe_id: 1, level: 0 }");
			MetaGameTests.Ask("Crafting/constructEquipableItem", "{ recipe_id: 3, level: 0 }");
			MetaGameTests.Ask("Crafting/constructEquipableItem", "{ recipe_id: 4, level: 0 }");
			// Set inside the level lambda and read after it, so the base attribute returned is
			// that of the hero who was equipped.
			Hero armed = null;
			System.Func<WEAPON_TYPE, float> swing = type =>
			{
				// Each call rebuilds the floor for the stored player (newPlayer false) and
				// reassigns the outer manager, hero, combat, crate and target. The asserts after
				// each call therefore read the newest floor.
				manager = FloorScene.Create(() =>
				{
					armed = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
					armed.getHeroData().traits = new[] { new HeroTraitData { id = 3, unlocked = true } };
					// The first inventory item of the requested weapon type goes to the right
					// hand; First throws if none was crafted.
					armed.Equip(ObjectManagerHub.Instance.InventoryManager.GetInventory().slots.Select(slot => slot.GetItem() as EquipableItem).First(item => item != null && item.GetWeaponType() == type), ITEM_SLOT.RIGHTHAND, false);
					crate = FloorFightTests.LevelObject<Destructable>("Crate", FloorScene.SpawnPosition + new Vector3(0f, 0f, 1.5f)).gameObject;
					crate.AddComponent<SphereCollider>();
					target = crate.GetComponent<Destructable>();
					target.Hitpoints = 1000;
				}, false);
				hero = PlayerExtension.GetPlayerObject(manager);
				combat = hero.GetComponent<PlayerCombatController>();
				combat.CritChance = 0f;
				attackButton = ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(SkillController.AttackButtonIndex).gameObject;
				attackButton.SendMessage("OnPress", true);
				Engine.Frame();
				Assert.Same(combat.Attacks[0], combat.CurrentAttack);
				hero.GetComponent<PlayerController>().GetModel().SendMessage("AttackApplyDamage");
				attackButton.SendMessage("OnPress", false);
				// The hero's own attribute, which the asserts below add to the weapon's damage
				// range.
				return armed.GetBaseAttributeValue();
			};
			float own = swing(WEAPON_TYPE.SWORD);
			Assert.Equal(1f, (float)combat.Attacks[0].attackSpeed);
			// Worked example: with own at 20, the sword's range runs from (90 + 20) × 1.1 − 1 =
			// 120 to (130 + 20) × 1.1 + 1 = 166.
			Assert.InRange(1000 - target.Hitpoints, (90 + own) * 1.1f - 1f, (130 + own) * 1.1f + 1f);
			// Each weapon of the crafting table swings its own combo (its animation set and its row
			// of the combo table): a dagger fast and light, a greatsword slow and hard.
			own = swing(WEAPON_TYPE.DAGGER);
			Assert.Equal(1.4f, (float)combat.Attacks[0].attackSpeed);
			// Same shape with the factor 0.8 over 70 to 100 at attack speed 1.4. The greatsword
			// below uses 1.3 over 150 to 210 at 0.7.
			Assert.InRange(1000 - target.Hitpoints, (70 + own) * 0.8f - 1f, (100 + own) * 0.8f + 1f);
			own = swing(WEAPON_TYPE.GREATSWORD);
			Assert.Equal(0.7f, (float)combat.Attacks[0].attackSpeed);
			Assert.InRange(1000 - target.Hitpoints, (150 + own) * 1.3f - 1f, (210 + own) * 1.3f + 1f);

			// TakeDamage returns whether the hit killed. 100 leaves the hero standing, and the
			// loss is asserted between 90 and 100 rather than exactly 100.
			Assert.False(combat.TakeDamage(new Damage(100f, 0f), crate));
			Assert.InRange(combat.MaxHitpoints - combat.Hitpoints, 90f, 100f);
			// 10000 kills the hero. Two frames later the hero object is gone and the manager
			// carries the death sequence.
			Assert.True(combat.TakeDamage(new Damage(10000f, 0f), crate));
			Engine.Run(2);
			Assert.True(PlayerExtension.GetPlayerObject(manager) == null);
			Assert.NotNull(manager.GetComponent<PlayerDeathSequence>());
			Assert.True(ObjectManagerHub.Instance.HeroManager.GetActiveHero().IsDead());
		}
	
		/// <summary>
		/// The monster is disabled at once, so its AI never updates; callers only call Die on it.
		/// </summary>
		static TestMonster CreateMonster(string name)
		{
			TestMonster monster = new GameObject(name).AddComponent<TestMonster>();
			monster.enabled = false;
			return monster;
		}

		[Fact]
		public void TheCombatHudShowsTheBossBarComboMeterDamageTextNavArrowAndPauseText()
		{
			CombatController boss = null;
			Transform exit = null;
			GameManager manager = FloorScene.Create(() =>
			{
				// A boss that stands still: its fight is not this test's.
				GameObject bossObject = new GameObject("Boss");
				// The boss stays inactive until all its components are wired, because Unity holds
				// back Awake on an inactive object until it is activated. Its controllers then
				// wake with the model and category already set.
				bossObject.SetActive(false);
				GameObject model = new GameObject("Model");
				model.AddComponent<Animator>();
				model.transform.parent = bossObject.transform;
				bossObject.AddComponent<NavMeshAgent>();
				NPCController npc = bossObject.AddComponent<NPCController>();
				npc.category = NPCController.NPCCategory.DungeonBoss;
				npc.model = model;
				boss = bossObject.AddComponent<NPCCombatController>();
				// A disabled combat controller keeps the boss out of the fight; its hitpoints are
				// set by hand below.
				boss.enabled = false;
				bossObject.SetActive(true);
				GameObject exits = new GameObject("Exits");
				// The exit hangs under an object with the level-transitions tag, 20 units in −x
				// from the spawn point, where the nav arrow points.
				exits.tag = Tags.LevelTransitions;
				exit = new GameObject("Exit").AddComponent<LevelTransition>().transform;
				exit.parent = exits.transform;
				exit.position = FloorScene.SpawnPosition + new Vector3(-20f, 0f, 0f);
			});
			// The pre-dungeon dialog's button gives the HUD back.
			ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.PRE_DUNGEON_DIALOG).transform.Find("Button").SendMessage("OnClick");
			Engine.Frame();
			LQActionButtonsController hud = ObjectManagerHub.Instance.DialogManager.ActionButtons;
			GameObject hero = PlayerExtension.GetPlayerObject(manager);

			Assert.True(hud.BossHealthBarActive && hud.BossHealthBar.activeSelf);
			// A quarter of the boss's hitpoints must fill a quarter of the bar, checked to three
			// decimals.
			boss.Hitpoints = boss.MaxHitpoints / 4;
			Engine.Frame();
			Assert.Equal(0.25f, hud.BossHealthBar.GetComponent<BossHealthBar>().fill.fillAmount, 3);

			// Unmodified damage keeps the number exact, so the floating text reads 42.
			hero.GetComponent<PlayerCombatController>().TakeUnmodifiedDamage(new Damage(42f, 0f), boss.gameObject);
			Assert.Contains(Object.FindObjectsOfType<DamageDisplay>(), d => d.damageLabel.text == "42");

			ComboMultiplierDisplay combo = hud.comboDisplay.GetComponent<ComboMultiplierDisplay>();
			// Two monster deaths give a combo multiplier of 2.
			CreateMonster("Goblin1").Die();
			CreateMonster("Goblin2").Die();
			Engine.RunFor(1f);
			Assert.True(combo.elementsContainer.activeSelf);
			Assert.Equal("2", combo.labelMultiplier.text);

			NavArrow navArrow = hero.GetComponentInChildren<NavArrow>();
			Engine.RunFor(3f);
			Assert.True(navArrow.arrowTransform.gameObject.activeSelf);
			// With the exit straight along −x, the arrow's yaw is 270 degrees in Unity's
			// convention (0 along +z, 90 along +x), compared to whole degrees.
			Assert.Equal(270f, navArrow.arrowTransform.eulerAngles.y, 0);

			PauseTextController pauseText = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.GAME_UI).GetComponentInChildren<PauseTextController>();
			// The pause text names wing 1, using the localised wing-name text with its number
			// filled in.
			Assert.Equal(LocaUtil.GetText(LocaKeys.ui.START_ROOM_WING_NAME, "%NUMBER%", "1"), pauseText.wingInfo.text);
		}
	
		/// <summary>The crate's loss from the first swing of a fresh combo, drawn from the seed.</summary>
		static int FirstSwing(PlayerCombatController combat, Destructable crate)
		{
			GameObject attackButton = ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(SkillController.AttackButtonIndex).gameObject;
			// The loss is measured against the crate's hitpoints before the press, so earlier
			// swings do not count.
			int before = crate.Hitpoints;
			attackButton.SendMessage("OnPress", true);
			Engine.Frame();
			// Seeding right before the hit, after the frame that starts the attack, gives every
			// call the same random roll. Two calls therefore differ only by the hero's modifiers.
			Random.InitState(5);
			combat.GetComponent<PlayerController>().GetModel().SendMessage("AttackApplyDamage");
			attackButton.SendMessage("OnPress", false);
			// 1.5 seconds without the button end the combo, so the next call starts again at the
			// first swing.
			Engine.RunFor(1.5f);
			return before - crate.Hitpoints;
		}

		[Fact]
		public void TheHerosDamageTraitRaisesItsHitsOfThatDamageType()
		{
			Destructable crate = null;
			GameManager manager = FloorScene.Create(() =>
			{
				// The hero has unlocked its fire trait (+15% fire damage).
				ObjectManagerHub.Instance.HeroManager.GetActiveHero().getHeroData().traits = new[] { new HeroTraitData { id = 4, unlocked = true } };
				// The crate is 1.5 units ahead of the spawn point, within the first swing's reach.
				crate = FloorFightTests.LevelObject<Destructable>("Crate", FloorScene.SpawnPosition + new Vector3(0f, 0f, 1.5f));
				crate.gameObject.AddComponent<SphereCollider>();
				crate.Hitpoints = 1000;
			});
			PlayerCombatController combat = PlayerExtension.GetPlayerCombatController(manager);
			combat.CritChance = 0f;

			int physical = FirstSwing(combat, crate);
			// Only the damage type changes between the two swings.
			combat.DamageType = DamageType.FIRE;
			int fire = FirstSwing(combat, crate);
			Assert.InRange(physical, 70, 100);
			// Worked example: a physical loss of 80 needs a fire loss between 91 and 93, since 80
			// × 1.15 = 92, give or take one.
			Assert.InRange(fire, physical * 1.15f - 1f, physical * 1.15f + 1f);
		}

		[Fact]
		public void ReEnteringAFloorWithTheHeroInPlayResetsItAtTheSpawnPoint()
		{
			GameManager manager = FloorScene.Create();
			GameObject before = PlayerExtension.GetPlayerObject(manager);
			before.transform.position = new Vector3(30f, 0f, 30f);
			// The floor's manager goes with the hero still in play, and the floor comes again.
			Object.Destroy(manager.gameObject);
			Engine.Frame();
			Assert.True(ObjectManagerHub.Instance.HeroManager.GetActiveHero().IsSpawned());
			manager = FloorScene.EnterFloor(null, null);

			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			// A new hero object replaces the old one, back at the spawn point with full hitpoints.
			Assert.True(hero != null && hero != before);
			Assert.Equal(FloorScene.SpawnPosition, hero.transform.position);
			PlayerCombatController combat = hero.GetComponent<PlayerCombatController>();
			Assert.Equal((float)combat.MaxHitpoints, (float)combat.Hitpoints);
		}

		/// <summary>The count of the item in the inventory the server keeps.</summary>
		internal static int OnServer(int itemId)
		{
			// Sums the quantity over every slot that holds the item, so a stack split across slots
			// counts in full; the item/all answer is read as JSON.
			return MetaGameTests.Ask("item/all", null).Value<JArray>("inventory").Where(slot => slot.Value<int>("itemId") == itemId).Sum(slot => slot.Value<int>("quantity"));
		}

		[Fact]
		public void WhatARunsEnemyAndBarrelDropIsPickedUpIntoTheWalletAndBackpackAndOnTheServerByTheMap()
		{
			// A player with 480 gold on the server enters the crypt, whose loot table gives 25
			// gold, 5 souls, a potion and a cloth cubelet.
			WorldMapScene.Login();
			// The gold is set on the server after a login. Create with newPlayer false then starts
			// the program again, so the stored 480 is loaded.
			MetaGameTests.Ask("inventory/set", "{ '0': 480 }");
			StartRoomExit exit = null;
			// The lambda is kept so the second run builds the same orc and exit; each build
			// reassigns exit.
			System.Action level = () =>
			{
				FloorFightTests.LevelObject<Game.NPC.NPCSpawner>("OrcSpawn", FloorScene.SpawnPosition + new Vector3(0f, 0f, 8f)).NPCToSpawn = "Orc";
				exit = FloorFightTests.LevelObject<StartRoomExit>("StartRoomExit", FloorScene.SpawnPosition + new Vector3(0f, 0f, -20f));
				// The exit's trigger box lets the hero leave by walking into it.
				Trigger(exit);
			};
			GameManager manager = FloorScene.Create(level, false);
			GameObject hero = PlayerExtension.GetPlayerObject(manager);
			Currencies wallet = ObjectManagerHub.Instance.InventoryManager.GetCurrencies();
			Inventory backpack = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			// The cloth cubelet's item id comes from the cubelet type at level 1.
			int cloth = InventoryManager.GetCubeletItemId(CUBELET_IDs.CLOTH, 1);

			// The orc falls at the attack button: the first dropper drops the run's currencies and
			// the potion.
			ArenaTests.FightTheWave(manager);
			Assert.NotNull(Object.FindObjectOfType<GoldPickup>());
			Assert.NotNull(Object.FindObjectOfType<SoulsPickup>());
			Assert.NotNull(Object.FindObjectOfType<ItemPickup>());
			// A barrel in front of the hero breaks at its swing and drops the cubelet.
			Object.Instantiate(Resources.Load<GameObject>("Prefabs/Breakables/Barrel"), hero.transform.position + hero.transform.forward * 1.5f, Quaternion.identity);
			GameObject attackButton = ObjectManagerHub.Instance.DialogManager.ActionButtons.GetButton(SkillController.AttackButtonIndex).gameObject;
			attackButton.SendMessage("OnPress", true);
			Engine.Frame();
			// The press starts the swing, and the damage event is sent after the release, as in
			// the combo test.
			attackButton.SendMessage("OnPress", false);
			hero.GetComponent<PlayerController>().GetModel().SendMessage("AttackApplyDamage");
			Engine.Frame();
			Assert.NotNull(Object.FindObjectOfType<CubeletPickup>());

			// All fly to the hero, the souls to the hero HUD's souls meter: the currencies into the
			// wallet, the potion and the cubelet into the backpack, each once.
			Engine.RunFor(5f);
			Assert.True(Object.FindObjectOfType<Pickup>() == null);
			// Worked example: 480 + 25 = 505 gold.
			Assert.Equal(505, wallet.GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(5, wallet.GetAmount(CURRENCY_IDs.SOULS));
			Assert.Equal("5", ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.HERO_HUD).GetComponent<Common.UI.Dialogs.HeroViewModel>().soulsMeter.meter.label.text);
			Assert.Equal(1, backpack.GetItemCount(0));
			Assert.Equal(1, backpack.GetItemCount(cloth));

			// The hero falls; the death dialog's revive is paid with a soul picked up in this run,
			// and the hero comes back.
			FallAndWaitForTheDeathDialog(manager).reviveWithSoulsButton.SendMessage("OnClick");
			// One second lets the revived hero come back before its combat controller is read.
			Engine.RunFor(1f);
			Assert.True(PlayerExtension.GetPlayerCombatController(manager).IsAlive());
			hero = PlayerExtension.GetPlayerObject(manager);

			// The hero leaves by the start room's exit; on the map the server holds it all.
			hero.transform.position = exit.transform.position;
			Engine.Run(3);
			Assert.Equal(ObjectManagerHub.WorldMapScene, Application.loadedLevelName);
			JArray onServer = MetaGameTests.Ask("inventory/get", null).Value<JArray>("currencies");
			// The server holds the 505 gold. Its souls are the 5 picked up minus the 1 the revive
			// cost, which makes 4.
			Assert.Equal(505, onServer[(int)CURRENCY_IDs.GOLD].Value<int>("amount"));
			Assert.Equal(4, onServer[(int)CURRENCY_IDs.SOULS].Value<int>("amount"));
			Assert.Equal(1, OnServer(0));
			Assert.Equal(1, OnServer(cloth));

			// A second run of the session: its orc drops the run's loot, which the server adds.
			WorldMapScene.Create();
			WorldMapTests.OpenArea().enterButton.SendMessage("OnClick");
			// The map's enter button is clicked again, and EnterFloor builds the kept level
			// without a new login.
			manager = FloorScene.EnterFloor(level, null);
			hero = PlayerExtension.GetPlayerObject(manager);
			ArenaTests.FightTheWave(manager);
			Engine.RunFor(5f);
			hero.transform.position = exit.transform.position;
			Engine.Run(3);
			// 505 + 25 = 530 gold on the server after the second run, and the potion count is 2.
			Assert.Equal(530, MetaGameTests.Ask("inventory/get", null).Value<JArray>("currencies")[(int)CURRENCY_IDs.GOLD].Value<int>("amount"));
			Assert.Equal(2, OnServer(0));

			// After a restart the game shows it, and the keep's upgrade (500 gold) is paid from it.
			VillageTests.EnterVillage(false);
			wallet = ObjectManagerHub.Instance.InventoryManager.GetCurrencies();
			// After the restart the client reads the server's state: 530 gold and 4 + 5 = 9 souls.
			Assert.Equal(530, wallet.GetAmount(CURRENCY_IDs.GOLD));
			Assert.Equal(9, wallet.GetAmount(CURRENCY_IDs.SOULS));
			Assert.Equal(2, ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(0));
			Assert.Equal(1, ObjectManagerHub.Instance.InventoryManager.GetInventory().GetItemCount(cloth));
			UIDialogTrigger keep = VillageTests.AddBuilding("keep", Village.Buildings.BUILDING_IDs.KEEP, DIALOG_TYPE.BUILDING_OVERVIEW_DIALOG);
			Engine.Frame();
			VillageTests.OpenFromOverview(keep, 1, DIALOG_TYPE.UPGRADE_DIALOG).GetComponent<Village.UI.UpgradeViewModelNew>().buttonBuy.SendMessage("OnClick");
			Engine.Run(3);
			Assert.Equal(2, ObjectManagerHub.Instance.BuildingManager.VillageLevel());
			// The keep's 500 gold leaves 530 − 500 = 30 on the server, and the village is at level
			// 2.
			Assert.Equal(30, MetaGameTests.Ask("inventory/get", null).Value<JArray>("currencies")[(int)CURRENCY_IDs.GOLD].Value<int>("amount"));
		}

		[Fact]
		public void AnItemThatStacksInTheFullBackpackFliesToTheHeroAndAnotherStaysOnTheFloor()
		{
			GameManager manager = FloorScene.Create(() =>
			{
				FloorFightTests.LevelObject<Game.NPC.NPCSpawner>("OrcSpawn", FloorScene.SpawnPosition + new Vector3(0f, 0f, 8f)).NPCToSpawn = "Orc";
			});
			Inventory backpack = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			// One of item 0 goes in first, so the potion has a stack to join. Every other empty
			// slot then takes one of item 300, which leaves no free slot.
			backpack.AddByCategoryAndUpdateCount(0, 1, true);
			foreach (InventorySlot slot in backpack.slots.Where(s => s.IsEmpty()))
			{
				slot.itemId = 300;
				slot.storedCount = 1;
			}
			// The orc drops the potion, a barrel the cubelet.
			GameObject.Find("Orc").GetComponent<NPCCombatController>().TakeDamage(new Damage(10000f, 0f), PlayerExtension.GetPlayerObject(manager), true, false);
			GameObject barrel = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Breakables/Barrel"), FloorScene.SpawnPosition + new Vector3(-3f, 0f, 0f), Quaternion.identity);
			// One point of damage breaks the barrel.
			barrel.GetComponent<BreakableObject>().TakeDamage(new Damage(1f, 0f));

			Engine.RunFor(5f);
			// The cubelet found no room and stays as a pickup. The potion joined the backpack's
			// one, which makes 2.
			Assert.True(Object.FindObjectOfType<ItemPickup>() is CubeletPickup);
			Assert.Equal(2, backpack.GetItemCount(0));
		}

		[Fact]
		public void APowerUpTakenByTheHeroRaisesTheStatItNamesByATenthAndSaysSo()
		{
			GameManager manager = FloorScene.Create();
			PlayerCombatController combat = PlayerExtension.GetPlayerCombatController(manager);
			float damage = combat.DamageOutMultiplier, regen = combat.HealthRegen, health = combat.MaxHitpoints;
			// The power-up sits on a TextMesh level object 6 units to the side. After a frame its
			// text names the stat it raises.
			PowerUp powerUp = FloorFightTests.LevelObject<TextMesh>("PowerUp", FloorScene.SpawnPosition + new Vector3(6f, 0f, 0f)).gameObject.AddComponent<PowerUp>();
			Trigger(powerUp);
			Engine.Frame();
			string stat = powerUp.GetComponent<TextMesh>().text;

			PlayerExtension.GetPlayerObject(manager).transform.position = powerUp.transform.position;
			Engine.Run(2);
			Assert.True(powerUp == null);
			// Only the named stat may grow by a tenth and the others must be unchanged, checked to
			// 4, 4 and 2 decimals.
			Assert.Equal(stat == "Strength" ? damage * 1.1f : damage, combat.DamageOutMultiplier, 4);
			Assert.Equal(stat == "Resolve" ? regen * 1.1f : regen, combat.HealthRegen, 4);
			Assert.Equal(stat == "Valour" ? health * 1.1f : health, combat.MaxHitpoints, 2);
			// Exactly one level-up message ending in INCREASED! appears.
			Assert.Single(Object.FindObjectsOfType<LevelUp>(), m => m.GetComponent<TextMesh>().text.EndsWith("INCREASED!"));
		}

		[Fact]
		public void SoulsSpentOnTheFloorGoToTheHerosExperience()
		{
			FloorScene.Create();
			// With the collector in place, 5 souls are added and 3 are taken, so the hero's xp
			// rises by 3.
			new GameObject("XPCollector").AddComponent<HeroXPCollector>();
			HeroData hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero().getHeroData();
			float xp = hero.xp;
			Currencies wallet = ObjectManagerHub.Instance.InventoryManager.GetCurrencies();
			wallet.ModifyCurrency((int)CURRENCY_IDs.SOULS, 5);
			Assert.True(wallet.TakeCurrency(new Common.Material.Currency(CURRENCY_IDs.SOULS, 3)));
			Assert.Equal(xp + 3f, (float)hero.xp);
		}

		static DieUIController FallAndWaitForTheDeathDialog(GameManager manager)
		{
			// 100000 damage kills the hero outright.
			PlayerExtension.GetPlayerCombatController(manager).TakeDamage(new Damage(100000f, 0f));
			// Time slows to a halt; the dialog comes once the server has taken the death.
			Engine.RunFor(6f);
			GameObject dialog = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.DIE_DIALOG);
			Assert.NotNull(dialog);
			return dialog.GetComponent<DieUIController>();
		}

		[Fact]
		public void AFallenHerosDeathDialogAsksTheServerForTheReviveOrLeavesForTheWorldMap()
		{
			GameManager manager = FloorScene.Create();
			Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();

			DieUIController dieDialog = FallAndWaitForTheDeathDialog(manager);
			Assert.True(hero.IsDead());
			// A new player holds no souls: the server refuses the revive, and no hero comes back.
			dieDialog.reviveWithSoulsButton.SendMessage("OnClick");
			Engine.RunFor(1f);
			Assert.False(ObjectManagerHub.Instance.DialogManager.IsDialogOpen(DIALOG_TYPE.DIE_DIALOG));
			Assert.True(hero.IsDead());
			Assert.True(PlayerExtension.GetPlayerObject(manager) == null);

			manager = FloorScene.Create();
			// This player is past the intro dungeon, as its end leaves it: the exit leads to the map.
			ObjectManagerHub.Instance.pContent.SetValue(false);
			dieDialog = FallAndWaitForTheDeathDialog(manager);
			// The current run is kept, to show below that the next entry starts a different one.
			Common.Dungeon.DungeonInstance run = ObjectManagerHub.Instance.currentActivity.mDungeon;
			Assert.Equal(ObjectManagerHub.Instance.HeroManager.GetActiveHero().GetName(), dieDialog.heroName.text);
			dieDialog.transform.Find("Exit").SendMessage("OnClick");
			Engine.Frame();
			GameObject confirm = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.GENERIC_POPUP_DIALOG);
			// The second button under the popup's Buttons child is the one clicked to leave.
			confirm.transform.Find("Buttons").GetComponentsInChildren<UIButton>()[1].SendMessage("OnClick");
			Engine.Run(2);
			Assert.Equal(ObjectManagerHub.WorldMapScene, Application.loadedLevelName);
			// No game manager remains once the world map is loaded.
			Assert.True(GameManagerBase.GetInstance() == null);
			// The run is over: the next entry from the map starts a new one.
			WorldMapScene.Create();
			WorldMapTests.Click(WorldMapTests.OpenArea().enterButton);
			Assert.NotNull(ObjectManagerHub.Instance.currentActivity.mDungeon);
			Assert.NotSame(run, ObjectManagerHub.Instance.currentActivity.mDungeon);
		}
	
		/// <summary>The floor, for a player whose wallet on the server holds the souls as the game starts.</summary>
		static GameManager FloorWithSouls(int souls)
		{
			FloorScene.Create();
			// The souls are sent straight to the server, keyed by the currency id as a JSON
			// property; one frame lets the request go out before the restart.
			Server.GameServer.Send("inventory/set", new JObject { { ((int)CURRENCY_IDs.SOULS).ToString(), souls } }, null, Server.RequestType.Normal, null);
			Engine.Run(1);
			// Create with newPlayer false starts the program again, so the stored souls are loaded
			// into the wallet.
			return FloorScene.Create(null, false);
		}

		[Fact]
		public void TheDungeonVendorOpensFromItsTriggerAndSellsASlotsItemForItsPriceToAPlayerWhoHoldsIt()
		{
			// The player comes from the village (its camera at the main view) with no souls; the
			// floor holds an orc and the vendor, a trigger of its dialog.
			VillageTests.EnterVillage();
			UIDialogTrigger vendor = null;
			GameManager manager = FloorScene.Create(() =>
			{
				FloorFightTests.LevelObject<Game.NPC.NPCSpawner>("OrcSpawn", FloorScene.SpawnPosition + new Vector3(0f, 0f, 8f)).NPCToSpawn = "Orc";
				vendor = new GameObject("Vendor").AddComponent<UIDialogTrigger>();
				vendor.dialog = DIALOG_TYPE.DUNGEON_VENDOR_DIALOG;
				vendor.dialogsToClose = new List<DIALOG_TYPE>();
			}, false);
			// The orc falls at the attack button, and its 5 souls are picked up.
			ArenaTests.FightTheWave(manager);
			Engine.RunFor(5f);
			vendor.SendMessage("OnClick");
			Engine.Run(2);
			// The vendor's stock comes from the server (Data/Dungeons/vendor): a potion for 2 souls first.
			VendorSlotRef slot = ObjectManagerHub.Instance.DialogManager.GetDialog(DIALOG_TYPE.DUNGEON_VENDOR_DIALOG).GetComponentInChildren<VendorSlotRef>();
			Assert.Equal("health_potion", slot.GetItem().idString);
			Assert.Equal(slot.GetItem().BaseSpriteName(), slot.itemIcon.sprite.spriteName);

			// The souls picked up in this run buy two; with one soul left, the third is not sold.
			Inventory inventory = ObjectManagerHub.Instance.InventoryManager.GetInventory();
			int potions = inventory.GetItemCount(0);
			// Worked example: 5 souls buy a potion for 2, then another, which leaves 5 − 2 − 2 =
			// 1, so the third click buys nothing.
			for (int i = 0; i < 3; i++)
			{
				slot.SendMessage("OnClick");
				Engine.Run(2);
			}
			Assert.Equal(potions + 2, inventory.GetItemCount(0));
			Assert.Equal(1, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SOULS));
		}

		[Fact]
		public void APlayerWithEnoughSoulsRevivesTheFallenHeroWhoComesBackToTheFloor()
		{
			// 3 souls; the revive costs 1, as its label shows, which leaves 2.
			GameManager manager = FloorWithSouls(3);
			Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
			int alive = ObjectManagerHub.Instance.HeroManager.GetAliveHeroCount();

			DieUIController dieDialog = FallAndWaitForTheDeathDialog(manager);
			// The fall takes one hero off the alive count until the revive.
			Assert.Equal(alive - 1, ObjectManagerHub.Instance.HeroManager.GetAliveHeroCount());
			Assert.Equal("1", dieDialog.soulCostLabel.text);
			dieDialog.reviveWithSoulsButton.SendMessage("OnClick");
			Engine.RunFor(1f);

			Assert.False(hero.IsDead());
			Assert.Equal(alive, ObjectManagerHub.Instance.HeroManager.GetAliveHeroCount());
			PlayerCombatController combat = PlayerExtension.GetPlayerCombatController(manager);
			Assert.True(combat.IsAlive());
			Assert.Equal(2, ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(CURRENCY_IDs.SOULS));
			// The revived hero is protected for its grace time.
			float full = combat.Hitpoints;
			// Damage right after the revive leaves the hitpoints unchanged; after four seconds the
			// same hit lands.
			combat.TakeDamage(new Damage(50f, 0.5f));
			Assert.Equal(full, (float)combat.Hitpoints);
			Engine.RunFor(4f);
			combat.TakeDamage(new Damage(50f, 0.5f));
			Assert.True(combat.Hitpoints < full);
		}

		/// <summary>
		/// Gives the component's object a 3-unit trigger box, so a hero walking in fires it. The
		/// box is returned for callers that keep it.
		/// </summary>
		static BoxCollider Trigger(Component at)
		{
			BoxCollider box = at.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(3f, 3f, 3f);
			return box;
		}

		[Fact]
		public void AWalkInCutsceneShowsTheBossThenOpensTheGateAndTheExitButtonLeavesTheFloor()
		{
			InGameCutscene cutscene = null;
			GameObject gate = null;
			GameManager manager = FloorScene.Create(() =>
			{
				GameObject cutsceneObject = new GameObject("BossCutscene");
				// Built inactive; the walk-in trigger switches it on through a ToggleBehaviour.
				cutsceneObject.SetActive(false);
				cutscene = cutsceneObject.AddComponent<InGameCutscene>();
				cutscene.tween = cutsceneObject.AddComponent<TweenTransform>();
				cutscene.tween.enabled = false;
				cutscene.cameraTarget = FloorFightTests.LevelObject<Transform>("BossView", new Vector3(0f, 10f, 40f));
				cutscene.playerTarget = FloorFightTests.LevelObject<Transform>("Stand", FloorScene.SpawnPosition + new Vector3(0f, 0f, 3f));
				gate = new GameObject("Gate");
				ToggleBehaviour openGate = gate.AddComponent<ToggleBehaviour>();
				openGate.activateObjects = new GameObject[0];
				openGate.deactivateObjects = new[] { gate };
				// When the cutscene finishes, the gate's toggle deactivates the gate.
				cutscene.onFinished = new[] { new BehaviourMapping { obj = openGate, state = BehaviourState.ACTION } };

				ToggleBehaviour showCutscene = FloorFightTests.LevelObject<ToggleBehaviour>("ShowCutscene", Vector3.zero);
				showCutscene.activateObjects = new[] { cutscene.gameObject };
				showCutscene.deactivateObjects = new GameObject[0];
				// The walk-in trigger sits on the spawn point, so the hero fires it on spawning
				// and the cutscene runs from the start.
				PlayerTrigger walkIn = FloorFightTests.LevelObject<PlayerTrigger>("CutsceneTrigger", FloorScene.SpawnPosition);
				Trigger(walkIn);
				walkIn.triggerMapping = new[] { new BehaviourMapping { obj = showCutscene, state = BehaviourState.ACTION } };

				GameObject exits = new GameObject("Exits");
				exits.tag = Tags.LevelTransitions;
				// The exit lives under the object tagged for level transitions. Its scene is
				// Floor2, which the pause menu's exit loads.
				LevelTransition exit = FloorFightTests.LevelObject<LevelTransition>("Exit", new Vector3(0f, 0f, 60f));
				exit.transform.parent = exits.transform;
				exit.scene = "Floor2";
				Trigger(exit);
			});
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			GameObject hero = PlayerExtension.GetPlayerObject(manager);

			Engine.RunFor(0.5f);
			Assert.True(cutscene.gameObject.activeSelf);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.CUTSCENE_UI));
			Assert.False(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			Assert.False(hero.GetComponentInChildren<NavArrow>(true).gameObject.activeSelf);
			Engine.RunFor(2f);
			// The camera has gone to look at the boss.
			CameraControl camera = ObjectManagerHub.Instance.CameraControl;
			// The camera is on the boss view within 1.5 units, and the hero has been moved to its
			// stand.
			Assert.True(Vector3.Distance(camera.transform.position, cutscene.cameraTarget.position + camera.vOffset * camera.fZoomFactor) < 1.5f);
			Assert.True(Vector3.Distance(hero.transform.position, cutscene.playerTarget.position) <= 1f);

			Engine.RunFor(3f);
			Assert.False(cutscene.gameObject.activeSelf);
			Assert.False(gate.activeSelf);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.CUTSCENE_UI));
			Assert.True(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			Assert.True(hero.GetComponentInChildren<NavArrow>(true).gameObject.activeSelf);

			// The exit loads Floor2 at once and shows the preloader.
			ui.GetDialog(DIALOG_TYPE.GAME_UI).transform.Find("Pause/Exit").SendMessage("OnClick");
			Assert.Equal("Floor2", Application.loadedLevelName);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.PRELOADER));
		}
	
		/// <summary>
		/// Runs once with a camera tween on the walk and once without, so both paths walk the node.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void OnTheFirstEntryTheHeroIsWalkedThroughTheCutscenesNodesOnce(bool cameraTween)
		{
			MovePlayerBehaviour walk = null;
			GameObject gate = null;
			GameManager manager = FloorScene.Create(() =>
			{
				GameObject walkObject = new GameObject("WalkIn");
				// Inactive until its nodes are set, since Unity holds back Awake on an inactive
				// object until it is activated.
				walkObject.SetActive(false);
				walk = walkObject.AddComponent<MovePlayerBehaviour>();
				if (cameraTween)
				{
					walk.camTweener = walkObject.AddComponent<TweenTransform>();
					walk.camTweener.enabled = false;
				}
				// Half a second passes after start before the walk begins.
				walk.waitSecsAfterStart = 0.5f;
				gate = new GameObject("Gate");
				ToggleBehaviour openGate = gate.AddComponent<ToggleBehaviour>();
				openGate.activateObjects = new GameObject[0];
				openGate.deactivateObjects = new[] { gate };
				walk.nodes = new List<MovePlayerBehaviour.AnimationNode>
				{
					new MovePlayerBehaviour.AnimationNode
					{
						target = FloorFightTests.LevelObject<Transform>("Stand", FloorScene.SpawnPosition + new Vector3(0f, 0f, 4f)),
						camTarget = FloorFightTests.LevelObject<Transform>("GateView", new Vector3(0f, 10f, 30f)),
						triggers = new[] { new BehaviourMapping { obj = openGate, state = BehaviourState.ACTION } }
					}
				};
				walkObject.SetActive(true);
			});
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			GameObject hero = PlayerExtension.GetPlayerObject(manager);

			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.CUTSCENE_UI));
			Assert.False(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			Engine.RunFor(4f);
			Assert.False(gate.activeSelf);
			// The node list is empty once it has been walked, so the walk does not play again.
			Assert.Empty(walk.nodes);
			Assert.True(Vector3.Distance(hero.transform.position, FloorScene.SpawnPosition + new Vector3(0f, 0f, 4f)) <= 1f);
			Engine.RunFor(3f);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.CUTSCENE_UI));
			Assert.True(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			// No fixed camera transform is left on the cutscene layer once it ends.
			Assert.Null(ObjectManagerHub.Instance.CameraControl.cutSceneLayer.FixedTransform);
			Assert.Equal(1, Common.Settings.SettingsUtil.getIAPCountFromDungeon(ObjectManagerHub.Instance.currentActivity.mDungeon));
		}

		[Fact]
		public void TheStartRoomsTourShowsItsSightsThenHandsTheControlsBackAndATeleporterLeadsIntoItsWing()
		{
			StartRoomAnimation tour = null;
			StartRoomTeleporter teleporter = null;
			GameManager manager = FloorScene.Create(() =>
			{
				// The first wing's machine, as its prefab holds it.
				GameObject machine = new GameObject("WingMachine");
				new GameObject("TARGET").AddComponent<MeshRenderer>().transform.parent = machine.transform;
				GameObject teleporters = new GameObject("Teleporters");
				GameObject teleporterObject = new GameObject("Teleporter");
				// Inactive until its fields are set, since Unity holds back Awake on an inactive
				// object until it is activated.
				teleporterObject.SetActive(false);
				teleporterObject.transform.parent = teleporters.transform;
				teleporterObject.transform.position = FloorScene.SpawnPosition + new Vector3(-8f, 0f, 8f);
				teleporter = teleporterObject.AddComponent<StartRoomTeleporter>();
				teleporter.teleporterTops = new[] { machine };
				// The teleporter's own transform serves as both locator and teleporter; the
				// asserts find the wing machine by name under it.
				teleporter.locator = teleporter.teleporter = teleporter.transform;
				teleporter.connectionEffect = new GameObject("Connection");
				teleporter.entryTrigger = Trigger(teleporter);
				// Entry and lock share one trigger box.
				teleporter.lockTrigger = teleporter.entryTrigger;
				teleporter.teleporterEffectAnimation = teleporterObject.AddComponent<PlaySimpleAnimations>();
				teleporter.lockControl = new GameObject("Lock");
				teleporterObject.SetActive(true);

				GameObject tourObject = new GameObject("StartRoomAnimation");
				tourObject.SetActive(false);
				tour = tourObject.AddComponent<StartRoomAnimation>();
				tour.camTweener = tourObject.AddComponent<TweenTransform>();
				tour.camTweener.enabled = false;
				tour.startRoomTeleporter = teleporters.transform;
				tour.bossGateTarget = FloorFightTests.LevelObject<Transform>("BossGateView", FloorScene.SpawnPosition + new Vector3(0f, 0f, 15f));
				tour.dungeonVendor = FloorFightTests.LevelObject<Transform>("VendorView", FloorScene.SpawnPosition + new Vector3(8f, 0f, 8f));
				tour.exitTarget = FloorFightTests.LevelObject<Transform>("ExitView", FloorScene.SpawnPosition + new Vector3(0f, 0f, -8f));
				tour.vendorSpeechBubbleFeeder = FloorFightTests.LevelObject<SpeechBubbleFeeder>("Vendor", Vector3.zero);
				tour.vendorSpeechBubbleFeeder.controller = tour.vendorSpeechBubbleFeeder.gameObject.AddComponent<SpeechBubbleController>();
				// Waits of 0.5 s each let the tour reach the teleporter within the 1.2 seconds run
				// below.
				tour.startDelay = tour.waitTeleporterSecs = tour.waitBossGateSecs = 0.5f;
				tourObject.SetActive(true);
			});
			UIManager ui = ObjectManagerHub.Instance.DialogManager;
			CameraControl camera = ObjectManagerHub.Instance.CameraControl;
			GameObject hero = PlayerExtension.GetPlayerObject(manager);

			// The first wing is open: its teleporter works.
			Assert.True(teleporter.entryTrigger.enabled && teleporter.teleporterEffectAnimation.enabled);
			Assert.NotNull(teleporter.locator.Find("Machine"));
			// The tour begins once the loading screen is gone: the camera follows it, the HUD is away.
			Assert.Same(tour.transform, camera.alternateTarget);
			Assert.True(ui.IsDialogOpen(DIALOG_TYPE.CUTSCENE_UI));
			Assert.False(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			Engine.RunFor(1.2f);
			// At the teleporter, the wing's name shows.
			Assert.True(Vector3.Distance(tour.transform.position, teleporter.transform.position) < 0.1f);
			string wingName = LocaUtil.GetText(LocaKeys.ui.START_ROOM_WING_NAME, "%NUMBER%", "1");
			Assert.Contains(Object.FindObjectsOfType<TextOverlayBase>(), o => o.text.StartsWith(wingName));

			// Six more seconds finish the tour. The camera's alternate target is cleared, the HUD
			// comes back, and level 0 is recorded as seen.
			Engine.RunFor(6f);
			Assert.Null(camera.alternateTarget);
			Assert.False(ui.IsDialogOpen(DIALOG_TYPE.CUTSCENE_UI));
			Assert.True(ui.GetDialog(DIALOG_TYPE.GAME_UI).activeSelf);
			Assert.Contains(0, Common.Settings.SettingsUtil.GetSeenLevels());
			// The hero walks again, and into the teleporter.
			hero.transform.position = teleporter.transform.position;
			Engine.Run(2);
			Assert.Equal("crypt_wing1", Application.loadedLevelName);
		}

		[Fact]
		public void TheStartRoomsBossGateShowsTheClosedBossWingAndItsExitEndsTheRunForTheWorldMap()
		{
			GameObject closedGateEffect = null;
			GameObject wingWall = null;
			StartRoomExit exit = null;
			BossWingTransition wingDoorway = null;
			GameManager manager = FloorScene.Create(() =>
			{
				exit = FloorFightTests.LevelObject<StartRoomExit>("StartRoomExit", FloorScene.SpawnPosition + new Vector3(0f, 0f, 10f));
				Trigger(exit);
				GameObject gate = new GameObject("BossGate");
				gate.SetActive(false);
				closedGateEffect = new GameObject("Chains");
				// The chains are the gate's only effect object, asserted active after the first
				// frame.
				gate.AddComponent<BossGateIndicator>().bossKilledEffects = new[] { closedGateEffect };
				gate.SetActive(true);
				// Before the boss wing opens, the way to its gate is clear.
				wingWall = new GameObject("WingWall");
				ToggleBehaviour removeWall = FloorFightTests.LevelObject<ToggleBehaviour>("RemoveWall", Vector3.zero);
				removeWall.activateObjects = new GameObject[0];
				removeWall.deactivateObjects = new[] { wingWall };
				BossWingUnlockedTrigger wingTrigger = FloorFightTests.LevelObject<BossWingUnlockedTrigger>("BossWingTrigger", Vector3.zero);
				wingTrigger.openedMappings = new[] { new BehaviourMapping { obj = removeWall, state = BehaviourState.ACTION } };
				wingDoorway = FloorFightTests.LevelObject<BossWingTransition>("BossWingDoorway", new Vector3(0f, 0f, 40f));
				Trigger(wingDoorway);
			});
			Engine.Frame();
			Assert.True(closedGateEffect.activeSelf);
			Assert.False(wingWall.activeSelf);

			// The boss wing's door swings into its doorway: the camera circles the hero once.
			CameraControl camera = ObjectManagerHub.Instance.CameraControl;
			// At 180 degrees a second, one full circle takes 360 / 180 = 2 seconds, hence the
			// 2.1-second wait before the rotation is checked as over.
			camera.fRotationSpeed = 180f;
			// The door is created 5 units off the doorway and then moved into it, so it enters the
			// doorway's trigger instead of starting inside it; the WINGDOOR tag marks it.
			GameObject door = FloorFightTests.LevelObject<Rigidbody>("WingDoor", wingDoorway.transform.position + new Vector3(5f, 0f, 0f)).gameObject;
			door.tag = "WINGDOOR";
			door.AddComponent<BoxCollider>();
			door.transform.position = wingDoorway.transform.position;
			Engine.Run(2);
			Assert.True(camera.bRotate);
			Engine.RunFor(2.1f);
			Assert.False(camera.bRotate);

			// The hero walks out through the start room's exit.
			PlayerExtension.GetPlayerObject(manager).transform.position = exit.transform.position;
			Engine.Run(2);
			// Leaving by the start room's exit ends the run: the current activity holds no
			// dungeon, and the world map is loaded.
			Assert.False(ObjectManagerHub.Instance.currentActivity.HasDungeon());
			Assert.Equal(ObjectManagerHub.WorldMapScene, Application.loadedLevelName);
		}
	}
}
