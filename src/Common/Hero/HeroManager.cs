/*
 * Keeps the player's hero roster in step with the game server, as two lists: owned (living) heroes
 * and unowned (fallen or not held) heroes, plus the active hero. Server answers to getHeroList and
 * setCurrentHeroes both pass through GetHeroListServerCallback, which rebuilds the lists from
 * JSON. A death moves the hero to the unowned list and sends sacrificeHero; its answer sets the
 * hero's coins, refills the roster with newly made heroes and tells the death sequence to go on. A
 * successful reviveHero answer moves the hero back, charges an item or souls and may respawn the
 * player. FindHeroById searches both lists, so both flows can find a hero after it has moved.
 */
using Newtonsoft.Json.Linq;
using Server;
using System.Collections.Generic;
using Common.Util;
using Common.ObjectManager;
using Common.Dungeon;
using Common.Tracking;
using Common.EventManagement;

namespace Common.Hero 
{
	public class HeroManager 
	{
		public static int HeroCounter;

		/// <summary>
		/// The active hero; null until SelectHero or EnsureActiveHero sets it, and it can still
		/// point at a hero that a refresh no longer lists.
		/// </summary>
		private Hero mainHero;
		/// <summary>
		/// GetAliveHeroes hands out this list object itself, so changes made by callers change the
		/// roster.
		/// </summary>
		private List<Hero> ownedHeroList = new List<Hero>();
		/// <summary>
		/// Searched by FindHeroById as well, which the sacrifice and revive answers rely on to find
		/// fallen heroes.
		/// </summary>
		private List<Hero> unownedHeroList = new List<Hero>();
		/// <summary>
		/// Given the whole hero-list response on every refresh.
		/// </summary>
		private HeroDrafting draftData = new HeroDrafting();

		public HeroManager()
		{
			
		}

		#region Server Requests

		public void RequestHeroList()
		{
			// The answer comes back to GetHeroListServerCallback, which replaces the lists.
			Server.GameServer.Send ("getHeroList", null, GetHeroListServerCallback, Server.RequestType.Normal, false);
		}

		/// <summary>
		/// Applies a hero-list response already in hand, taking the same path as a server answer
		/// but sending no request.
		/// </summary>
		public void RequestHeroList(JObject _data)
		{
			GetHeroListServerCallback(_data);
		}

		/// <summary>
		/// An unknown id only logs; otherwise the previous hero's state goes to the server, then
		/// the voice, the stored id in player prefs and a HeroChangedEvent follow.
		/// </summary>
		public void SelectHero(int id)
		{
			Hero hero = FindHeroById(id);
			if (hero != null)
			{
				if (mainHero != null)
				{
					// Must run before the assignment, because ReportActiveHeroState reads
					// mainHero.
					ReportActiveHeroState();
				}

				mainHero = hero;
				ApplyActiveHeroVoice();

				PlayerPrefsUtil.SetInt(Helpers.StringTable.GetString2(14217), mainHero.GetID());
				Events.Instance.Dispatch(new HeroChangedEvent(GetActiveHero()));
			}
			else
			{
				Common.Util.Logger.LogError("Failed to find hero with ID: " + id, LoggerCategory.NO_CATEGORY);
			}
		}

		public List<Hero> GetAliveHeroes()
		{
			return ownedHeroList;
		}

		public Hero GetActiveHero()
		{
			return mainHero;
		}

		/// <summary>
		/// The hero owned longest (the first of the owned list); null without heroes.
		/// </summary>
		public Hero GetFirstHeroAddedToList()
		{
			return ownedHeroList.Count > 0 ? ownedHeroList[0] : null;
		}

		/// <summary>
		/// A dead active hero is dropped and the first owned hero takes its place; with no owned
		/// heroes mainHero stays null.
		/// </summary>
		public void EnsureActiveHero()
		{
			if (mainHero != null)
			{
				if (mainHero.IsDead())
				{
					mainHero = null;
				}
			}

			if (mainHero == null)
			{
				if (ownedHeroList.Count > 0)
				{
					mainHero = ownedHeroList[0];
					ApplyActiveHeroVoice();
				}
			}
		}

		public void ApplyActiveHeroVoice()
		{
			// mainHero must not be null here; the voice is applied only when the sound manager
			// exists.
			if (ObjectManagerHub.Instance.SFXM != null)
			{
				ObjectManagerHub.Instance.SFXM.ApplyHeroCurrentVoice(mainHero.GetGender(), mainHero.GetVoice(), false);
			}
		}

		public int GetAliveHeroCount()
		{
			return ownedHeroList.Count;
		}

		/// <summary>The stack of dialogs and overlays the network's answers show over.</summary>
		public UIManagement.UIManager GetOverlayStackView()
		{
			return ObjectManagerHub.Instance.DialogManager;
		}

		/// <summary>
		/// The living heroes as the server counts them (the lives left), checked against this
		/// roster: a difference is logged, and the server's count is the one that holds.
		/// </summary>
		public int ValidateLives(int livesRemaining)
		{
			// For example, 2 passed with 3 owned logs the difference and returns 2.
			if (livesRemaining != GetAliveHeroCount())
			{
				Common.Util.Logger.LogError("The server counts " + livesRemaining + " living heroes, the roster " + GetAliveHeroCount(), LoggerCategory.NO_CATEGORY);
			}
			return livesRemaining;
		}

		public void AddHero(HeroData data)
		{
			// No duplicate check here; SetRecruitedHeroes makes its own before calling.
			ownedHeroList.Add(new Hero(data));
		}

		/// <summary>
		/// The heroes the server reports recruited join the roster; those already in it are kept.
		/// </summary>
		public void SetRecruitedHeroes(JArray recruitedHeroes)
		{
			foreach (JToken heroJson in recruitedHeroes)
			{
				HeroData data = heroJson.ToObject<HeroData>(JSONUtil.Settings);
				// Both lists are searched, so a recruit whose id is already among the fallen is
				// not added again.
				if (FindHeroById(data.id) == null)
				{
					AddHero(data);
				}
			}
		}

		/// <summary>
		/// Moves every dead owned hero to the unowned list, then creates heroes until the owned
		/// count reaches count; with 3 owned and one dead, 2 remain and one new hero is made.
		/// </summary>
		public void RefillRoster(int count = 3)
		{
			// Iterates a copy because the loop removes from ownedHeroList.
			foreach (Hero hero in ownedHeroList.ToArray())
			{
				if (hero.IsDead())
				{
					unownedHeroList.Add(hero);
					ownedHeroList.Remove(hero);
				}
			}

			while (ownedHeroList.Count < count)
			{
				ownedHeroList.Add(new Hero(Server.DServer.HeroFactory.CreateHero(0)));
			}

			// The server learns of the new heroes (id 0) and answers the roster with their ids.
			Hero[] made = ownedHeroList.FindAll(hero => hero.GetID() == 0).ToArray();
			// When no hero was made, no request is sent.
			if (made.Length > 0)
			{
				JObject data = new JObject();
				AddSelectedHeroesToData(data, made);
				Server.GameServer.Send("setCurrentHeroes", data, GetHeroListServerCallback, Server.RequestType.Normal, false);
			}
		}

		/// <summary>
		/// First copies the regeneration rates from player settings into Hero's static defaults
		/// when present; then each of the "owned" and "unowned" arrays, when present, replaces its
		/// whole list, while a missing key leaves that list as it was.
		/// </summary>
		private void GetHeroListServerCallback(JObject response)
		{
			ObjectManagerHub om = ObjectManagerHub.Instance;
			Static staticData = om.Static;
			PlayerSettings settings = staticData.PlayerSettings;

			Game.Core.RegenerationSettings regenSettings = settings.Regeneration;

			if(regenSettings != null)
			{
				Hero.HEALTH_REGEN_RATE_DEFAULT = regenSettings.healthRegeneration;
				Hero.MANA_REGEN_RATE_DEFAULT = regenSettings.manaRegeneration;
			}

			JArray owned = response.Value<JArray>("owned");
			if (owned != null)
			{
				HeroData[] ownedHeroList = owned.ToObject<HeroData[]>(JSONUtil.IGNORE_ERRORS);

				// The roster is rebuilt from new Hero objects, so references to old ones held
				// elsewhere are no longer part of it.
				this.ownedHeroList.Clear();

				foreach (HeroData data in ownedHeroList)
				{
					AddHero(data);
				}
				// The active hero is the roster's new one of its id (one no longer listed stays as it is).
				if (mainHero != null)
					mainHero = FindHeroById(mainHero.GetID()) ?? mainHero;
			}

			JArray unowned = response.Value<JArray>("unowned");
			if (unowned != null)
			{
				HeroData[] unownedHeroList = unowned.ToObject<HeroData[]>(JSONUtil.IGNORE_ERRORS);

				this.unownedHeroList.Clear();

				foreach (HeroData data in unownedHeroList)
				{
					this.unownedHeroList.Add(new Hero(data));
				}
			}

			// Runs even when neither array was in the response.
			draftData.ApplyHeroFromJson(response);
		}

		/// <summary>
		/// A hero already among the fallen stays there once (the death is reported, then handled).
		/// </summary>
		private void MoveToUnownedList(Hero _hero)
		{
			if (!unownedHeroList.Contains(_hero))
			{
				unownedHeroList.Add(_hero);
			}
			// List.Remove does nothing for a hero not in the owned list, so a repeat call changes
			// nothing.
			ownedHeroList.Remove(_hero);
		}

		/// <summary>
		/// A null hero only logs; otherwise the hero leaves the roster locally first, the dungeon's
		/// session timer records the loss when there is one, and a persistent sacrificeHero request
		/// carries the hero's id.
		/// </summary>
		public void ReportHeroDeath(Hero hero)
		{
			if(hero != null)
			{
				MoveToUnownedList(hero);

				JObject data = new JObject();
				data.Add ("id", hero.GetID());

				DungeonInstance instance = ObjectManagerHub.Instance.currentActivity.mDungeon;

				if(instance != null)
				{
					if(instance.DungeonSessionTimer != null)
					{
						Server.ServerCallback sessionCallback = instance.DungeonSessionTimer.AddHeroesLostInSession(data);
					}
				}

				Server.GameServer.Send(new Server.Request("sacrificeHero", data, SacrificeHeroServerCallback, RequestType.Persistent, false));
			}
			else
			{
				Common.Util.Logger.LogError("No hero to sacrifice!", LoggerCategory.NO_CATEGORY);
			}
		}

		/// <summary>
		/// Local only: moves the hero and shows the death dialog without telling the server.
		/// </summary>
		public void HandleHeroDeath(Hero hero)
		{
			MoveToUnownedList(hero);

			UnityEngine.GameObject popup = ObjectManagerHub.Instance.DialogManager.ShowDialog(DIALOG_TYPE.DIE_DIALOG, null, true, string.Empty, false);
		}

		/// <summary>
		/// The hero is looked up after ReportHeroDeath moved it, so it is found in the unowned
		/// list; the returned amount becomes its coins, and then the roster is refilled to the
		/// default of three.
		/// </summary>
		private void SacrificeHeroServerCallback(JObject response)
		{
			int amount = response.Value<int>("amount");
			int heroID = response.Value<int>("id");

			Hero sacrificedHero = FindHeroById(heroID);
			if (sacrificedHero != null)
			{
				sacrificedHero.SetCoins(amount);
				RefillRoster();

				if(Game.Core.GameManagerBase.GetInstance() != null)
				{
					if(Game.Core.GameManagerBase.GetInstance().GetComponent<Game.Core.PlayerDeathSequence>() != null)
					{
						Game.Core.GameManagerBase.GetInstance().GetComponent<Game.Core.PlayerDeathSequence>().OnServerAcknowledgedDeath();
					}
				}
			}
			else
			{
				Common.Util.Logger.LogError("Failed to find hero with ID: " + heroID, LoggerCategory.NO_CATEGORY);
			}
		}

		/// <summary>
		/// Moves the hero and sends withdrawHero with the caller's callback; a null hero logs and
		/// sends nothing.
		/// </summary>
		public void ReportHeroDeathWithCallback(Hero hero, Server.ServerCallback cb)
		{
			JObject data = new JObject();

			Server.ServerCallback internalCallback = BuildActiveHeroPayload(data);

			if(hero == null)
			{
				Common.Util.Logger.LogError("No hero to withdraw!", LoggerCategory.NO_CATEGORY);
				return;
			}
			unownedHeroList.Add(hero);
			ownedHeroList.Remove(hero);

			data.Add("id", hero.GetID());

			Server.GameServer.Send (new Server.Request("withdrawHero", data, cb, Server.RequestType.Persistent, false));

			return;
		}

		/// <summary>
		/// Only unlocked heroes are serialized, and the "owned" key is always written, as an empty
		/// array when none qualify.
		/// </summary>
		private void AddSelectedHeroesToData(JObject _data, params Hero[] _heroes)
		{
			JArray jsonArray = new JArray();
			
			foreach (Hero h in _heroes)
			{
				if (h.IsUnlocked)
				{
					jsonArray.Add (h.ToJson());
					mainHero.ResetCurrentHealth ();
				}
			}
			
			_data.Add ("owned", jsonArray);
		}

		/// <summary>
		/// Sent without a callback, so the server's answer is not applied; nothing is sent for a
		/// null or locked hero.
		/// </summary>
		public void ReportActiveHeroState()
		{
			if(mainHero != null)
			{
				if(mainHero.IsUnlocked)
				{
					JObject data = new JObject();

					AddSelectedHeroesToData(data, new Hero[]{mainHero});

					Server.GameServer.Send ("setCurrentHeroes", data, null, Server.RequestType.Normal, false);
				}
			}
		}

		/// <summary>
		/// Writes the active hero under "owned" into the caller's object and always returns null.
		/// </summary>
		public Server.ServerCallback BuildActiveHeroPayload(JObject _data)
		{
			JObject data = _data;

			AddSelectedHeroesToData(data, new Hero[]{mainHero});

			return null;
		}

		public void ReviveActiveHero(ReviveCostType type = ReviveCostType.SOULS)
		{
			RequestHeroReviveData (mainHero, type);
		}

		/// <summary>
		/// Static so the nested builder can use it; writes the id and the cost type as an int, or
		/// only logs and leaves data unchanged for a null hero.
		/// </summary>
		public static void AddReviveParameters(JObject data, Hero hero, ReviveCostType type)
		{
			if (hero != null)
			{
				data.Add ("id", hero.GetID());
				data.Add ("type", (int)type);
			}
			else
			{
				Logger.LogError("No hero provided for revive request.", LoggerCategory.NO_CATEGORY);
			}
		}

		private void RequestHeroReviveData(Hero hero, ReviveCostType type = ReviveCostType.SOULS)
		{
			JObject data = new JObject();

			AddReviveParameters(data, hero, type);

			// After the helper has logged, a null hero sends no request.
			if(hero != null)
			{
				Server.GameServer.Send(new Server.Request("reviveHero", data, RequestHeroReviveCallback, RequestType.Persistent, false));
			}
		}

		public HeroReviveCompositeBuilder CreateReviveBuilder(ReviveCostType type)
		{
			// The builder captures the current mainHero, so a later hero switch does not change
			// this request.
			return new HeroReviveCompositeBuilder(mainHero, type, RequestHeroReviveCallback);
		}

		private void RequestHeroReviveCallback(JObject response)
		{
			// Any status other than "success" is logged as it stands and changes nothing.
			string status = response.Value<string>("status");

			if(status == "success")
			{
				HeroData heroData = response.Value<JObject>("hero").ToObject<HeroData>(JSONUtil.IGNORE_ERRORS);

				// Found among the unowned heroes, where a death put it, and moved back to the
				// owned list with the returned reviveCost as its coins.
				Hero hero = FindHeroById (heroData.id);

				if(hero != null)
				{
					// move from unowned to owned lists
					unownedHeroList.Remove(hero);
					ownedHeroList.Add(hero);

					hero.SetCoins(heroData.reviveCost);
					hero.SetUnlocked(true);
					
					ObjectManagerHub om = ObjectManagerHub.Instance;
					
					int reviveType = response.Value<int>("type");
					
					// A type of 1 takes one inventory item and is reported as a scroll revive; any
					// other value charges souls.
					if(reviveType == 1)
					{		          
						bool take = om.InventoryManager.GetInventory().SubstractByCategoryAndFix(32, 1, false);
						ObjectManagerHub.Instance.MetricsTracker.TrackItemCount(32, 1);
						
						((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackHeroEvent(HeroTrackingEventType.Revive, 0, 1);
						Events.Instance.Dispatch(new HeroRevivedEvent(ReviveCostType.SCROLL, 1));
					}
					else
					{
						// The souls charged are the hero's reviveCost passed through a modifier
						// and rounded.
						int soulsCost = om.Logic.GetRoundedModifiedValue(Helpers.StringTable.GetString2(14563), heroData.reviveCost);
						
						bool take = ObjectManagerHub.Instance.InventoryManager.GetCurrencies().TakeCurrency(new Common.Material.Currency(Common.Item.CURRENCY_IDs.SOULS, soulsCost));	
						((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackHeroEvent(HeroTrackingEventType.Revive, soulsCost, 0);
						Events.Instance.Dispatch(new HeroRevivedEvent(ReviveCostType.SOULS, soulsCost));
					}

					//if we are dead, lets respawn
					if(ObjectManagerHub.Instance.currentActivity.mDungeon == null || ObjectManagerHub.Instance.currentActivity.mDungeon.IsSessionFailed == false)
					{
						Game.Core.GameManager manager = Game.Core.GameManager.GetGameManagerInstance();
						if(manager != null)
						{
							manager.SpawnPlayer(hero);

							Game.Core.PlayerController playerController = PlayerExtension.GetPlayerObject(manager).GetComponent<Game.Core.PlayerController>();
							// An invincibility buff with the value 4.0 is added before the
							// controller spawns.
							playerController.GetBuffController().AddBuffInvincibleTime("HeroRevove", new float[] {4.0f});
							playerController.Spawn(true);
							
							DungeonInstance dungeon = ObjectManagerHub.Instance.currentActivity.mDungeon;
							if(dungeon != null)
							{
								if(dungeon.DungeonSessionTimer != null)
								{
									// Restarts the session timer.
									dungeon.DungeonSessionTimer.Resume();
								}
							}

							ObjectManagerHub.Instance.DialogManager.SetHudVisible(true);
						}
						else
						{
							Common.Util.Logger.LogError ("Game Manager is null, Cant spawn player.", LoggerCategory.NO_CATEGORY);
						}
					}
				}
				else
				{
					Common.Util.Logger.LogError("No hero provided for revive request.", LoggerCategory.NO_CATEGORY);
				}
			}
			else
			{
				Common.Util.Logger.LogError(status, LoggerCategory.NO_CATEGORY);
			}
		}

		#endregion

		#region Getters/Setters

		/// <summary>
		/// Searches the owned list first, so an id present in both lists resolves to the owned
		/// hero; returns null when neither list has it.
		/// </summary>
		public Hero FindHeroById(int id)
		{
			foreach (Hero hero in ownedHeroList)
			{
				if (hero.GetID() == id)
				{
					return hero;
				}
			}

			foreach (Hero hero in unownedHeroList)
			{
				if (hero.GetID() == id)
				{
					return hero;
				}
			}

			return null;
		}
		
        public void UpdateAliveHeroes()
        {
        	// Only owned heroes get the full revive; fallen ones are left as they are.
        	foreach(Hero hero in ownedHeroList)
			{
				hero.HandleFullRevive();
			}
        }
		
		public HeroDrafting GetDrafting()
		{
			return draftData;
		}
		#endregion

		/// <summary>
		/// Holds a hero, cost type and callback for a combined request; BuildReviveCallback adds
		/// the revive parameters and returns the callback, or returns null and leaves the data
		/// alone when there is no hero.
		/// </summary>
		public class HeroReviveCompositeBuilder
		{
			private Hero hero;
			private ReviveCostType costType;
			private Server.ServerCallback callback;

			public HeroReviveCompositeBuilder(Hero _hero, ReviveCostType _type, Server.ServerCallback _callback)
			{
				hero = _hero;
				costType = _type;
				callback = _callback;
			}

			public Server.ServerCallback BuildReviveCallback(JObject _data)
			{
				if (hero != null)
				{
					HeroManager.AddReviveParameters(_data, hero, costType);
					return callback;
				}

				return null;
			}
		}
	}
}
