/*
 * Keeps each player's heroes on the server: the owned roster, the fallen heroes in
 * m_UpgradableHeroes, and at most one waiting recruit, plus a counter that hands out hero ids.
 * Handle sends each request type to a method that changes these lists and answers with JSON. Load
 * must run before any request, because it fills the lists from the stored record or builds a
 * starting roster, and Save writes them back. Heroes are moved between the lists, not duplicated:
 * Revive and Withdraw move an owned hero to the fallen list, Resurrect moves it back, and Draft
 * moves the recruit into the owned list.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Hero;
using Common.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
    public partial class HeroHandler : RequestHandler
    {
        /// <summary>
        /// The next hero id. Each hero the server creates takes the current value and raises it by
        /// one, and the counter is saved and loaded with the lists.
        /// </summary>
        int m_HeroIDCounter;
        List<HeroData> m_OwnedHeroes;
        /// <summary>
        /// Heroes taken out of play by Revive and Withdraw. Resurrect looks for its hero only in
        /// this list.
        /// </summary>
        List<HeroData> m_UpgradableHeroes;
        /// <summary>
        /// The recruit offered in the hero room: the first comes when a hero is withdrawn (the intro's
        /// support hero), then each is drawn by rerollHero; null once drafted.
        /// </summary>
        HeroData m_DraftHero;

        public HeroHandler()
        {
            storageKey = "hero";
        }

        /// <summary>
        /// Any other type returns false without answering the request. Every known type is answered
        /// by its own method.
        /// </summary>
        public override bool Handle(string type, Request request)
        {
            switch (type)
            {
                case "all": All(request); break;
                case "owned": Owned(request); break;
                case "upgradable": Upgradable(request); break;
                case "revive": Revive(request); break;
                case "resurrect": Resurrect(request); break;
                case "other": Other(request); break;
                case "withdraw": Withdraw(request); break;
                case "reroll": Reroll(request); break;
                case "draft": Draft(request); break;
                case "unlock_trait": UnlockTrait(request); break;
                case "partners": Partners(request); break;
                case "train": Train(request); break;
                default: return false;
            }
            return true;
        }

        /// <summary>
        /// The argument is used both as the player key kept in m_Player and as the preference key
        /// the record is read from.
        /// </summary>
        public override void Load(string data)
        {
            m_Player = data;
            string dataString = ReadPreference(data);
            if (!string.IsNullOrEmpty(dataString))
            {
                JObject unserializedData = JObject.Parse(dataString);

                JArray ownedHeroesArray = unserializedData.Value<JArray>(k_OwnedIndex);
                JArray upgradableHeroesArray = unserializedData.Value<JArray>(k_UpgradableIndex);

                m_HeroIDCounter = unserializedData.Value<int>(k_HeroIDCounterIndex);

                m_OwnedHeroes = ownedHeroesArray.ToObject<List<HeroData>>(JSONUtil.Settings);
                m_UpgradableHeroes = upgradableHeroesArray.ToObject<List<HeroData>>(JSONUtil.Settings);
                // A record saved with no recruit holds a null "draft" token, and a record without
                // the key has no token at all. Both load as no recruit.
                JToken draft = unserializedData["draft"];
                m_DraftHero = draft == null || draft.Type == JTokenType.Null ? null : draft.ToObject<HeroData>(JSONUtil.Settings);
            }
            else
            {
                // Id 0 is no hero's: the game's new heroes (HeroManager.RefillRoster) carry it.
                m_HeroIDCounter = 1;
                m_OwnedHeroes = new List<HeroData>();
                // A new player starts with seven heroes holding ids 1 to 7, which leaves the
                // counter at 8.
                for (int i = 0; i < 7; i++)
                {
                    m_OwnedHeroes.Add(HeroFactory.CreateHero(m_HeroIDCounter++));
                }
                m_UpgradableHeroes = new List<HeroData>();
                m_DraftHero = null;
            }
        }

        /// <summary>
        /// When there is no recruit it is written as null, which Load reads back as no recruit.
        /// After the record is written, JoinInn is called with the same key.
        /// </summary>
        public override void Save(string data)
        {
            JObject dataJObject = new JObject();
            dataJObject.Add(k_OwnedIndex, ToJsonArray(m_OwnedHeroes.ToArray()));
            dataJObject.Add(k_UpgradableIndex, ToJsonArray(m_UpgradableHeroes.ToArray()));
            dataJObject.Add(k_HeroIDCounterIndex, JToken.FromObject(m_HeroIDCounter));
            dataJObject.Add("draft", m_DraftHero == null ? null : JObject.FromObject(m_DraftHero, JSONUtil.AllowIntegerEnumSerializer));
            WritePreference(data, dataJObject.ToString());
            JoinInn(data);
        }

        /// <summary>
        /// Answers with the owned heroes, the fallen heroes and the draft block at once. Owned and
        /// Upgradable each answer with a single list.
        /// </summary>
        void All(Request request)
        {
            JObject responseData = new JObject();
            FillOwnedHeroesData(responseData);
            FillUpgradableHeroesData(responseData);
            FillDraftData(responseData);
            request.HandleResponse(responseData);
        }

        void Owned(Request request)
        {
            JObject responseData = new JObject();
            FillOwnedHeroesData(responseData);
            request.HandleResponse(responseData);
        }

        void Upgradable(Request request)
        {
            JObject responseData = new JObject();
            FillUpgradableHeroesData(responseData);
            request.HandleResponse(responseData);
        }

        void FillOwnedHeroesData(JObject data)
        {
            data.Add(k_OwnedIndex, ToJsonArray(m_OwnedHeroes.ToArray()));
        }

        void FillUpgradableHeroesData(JObject data)
        {
            data.Add(k_UpgradableIndex, ToJsonArray(m_UpgradableHeroes.ToArray()));
        }

        /// <summary>
        /// The hero is replaced by a new object deserialized from the merged JSON, removed and then
        /// appended, so it moves to the end of the owned list. Returns false, changing nothing,
        /// when no owned hero has the id.
        /// </summary>
        bool ReplaceOwnedHero(JObject hero, int id)
        {
            HeroData heroData = GetOwnedHero(id);

            if (heroData != null)
            {
                m_OwnedHeroes.Remove(heroData);
                m_OwnedHeroes.Add(hero.ToObject<HeroData>());

                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes an owned hero out of play: it is marked not alive, its revive cost is set to 1,
        /// and it moves to the fallen list, where Resurrect can bring it back for that cost. An
        /// unknown id is answered through TryHandleError instead.
        /// </summary>
        void Revive(Request request)
        {
            JObject data = request.RawPayload;
            JObject response   = new JObject();

            int heroId = data.Value<int>(k_ServerIDIndex);
            HeroData heroData = GetOwnedHero(heroId);

            if (heroData != null)
            {
                heroData.alive = false;
                heroData.reviveCost = 1;
                m_OwnedHeroes.Remove(heroData);
                m_UpgradableHeroes.Add(heroData);
                response.Add(k_ReviveCostIndex, JToken.FromObject(heroData.reviveCost));
                response.Add(k_ServerIDIndex, JToken.FromObject(heroId));

                request.HandleResponse(response);
            }
            else
            {
                response.Add(k_ErrorIndex, JToken.FromObject($"{nameof(Revive)} by id {heroId} fail"));
                request.TryHandleError(response);
            }
        }

        void Resurrect(Request request)
        {
            JObject data = request.RawPayload;
            int heroId = data.Value<int>(k_ServerIDIndex);
            
            // Only fallen heroes are searched, so an owned hero's id gets the "no fallen hero"
            // status.
            HeroData heroData = m_UpgradableHeroes.Find(hero => hero.id == heroId);
            JObject response = new JObject();
            int type = data.Value<int>("type");

            // A fallen hero comes back for a revive scroll (type 1, item 32) or for its revive cost
            // in souls.
            if (heroData == null)
            {
                response.Add("status", "no fallen hero " + heroId);
            }
            else if (type == 1 ? !Handler<ItemHandler>().Take(32, 1) : !Handler<InventoryHandler>().Pay(Common.Item.CURRENCY_IDs.SOULS, heroData.reviveCost))
            {
                response.Add("status", "not enough to revive " + heroId);
            }
            else
            {
                // Reached only after the payment went through, and payment is tried only once the
                // hero was found. Each resurrection lowers liveExpectancy by one and puts the hero
                // back among the owned.
                heroData.alive = true;
                heroData.liveExpectancy--;
                m_UpgradableHeroes.Remove(heroData);
                m_OwnedHeroes.Add(heroData);

                response.Add(k_ResultIndex, JToken.FromObject(k_OK));
                response.Add("status", "success");
                response.Add("type", type);
                response.Add("hero", JObject.FromObject(heroData, JSONUtil.AllowIntegerEnumSerializer));
            }

            // Every outcome is answered through HandleResponse. The "status" text tells them
            // apart, and only a success carries the result, type and hero.
            request.HandleResponse(response);
        }

        /// <summary>
        /// The heroes the client sends ("owned": each hero's id, build, equipped items and
        /// costume) replace those parts of the owned heroes with their ids (setCurrentHeroes).
        /// </summary>
        void Other(Request request)
        {
            // UpdateOwnedHeroes applies every hero it can match before reporting false. A "fail"
            // answer can therefore still list owned heroes that were changed.
            bool replaced = UpdateOwnedHeroes(request.RawPayload.Value<JArray>(k_OwnedIndex));
            JObject response = new JObject();
            response.Add(k_ResultIndex, JToken.FromObject(replaced ? k_OK : k_Fail));
            FillOwnedHeroesData(response);
            request.HandleResponse(response);
        }

        /// <summary>
        /// Each sent hero is merged with JObject.Merge over the server's own serialized copy, so
        /// fields the client leaves out keep the server's values. A hero with id 0 gets a
        /// server-made hero under the next id, and the fields sent with it are not used. Any other
        /// unknown id makes the result false but does not stop the loop. An empty array returns
        /// true.
        /// </summary>
        public bool UpdateOwnedHeroes(JArray owned)
        {
            bool replaced = true;
            foreach (JObject sent in owned)
            {
                int id = sent.Value<int>(k_ServerIDIndex);
                HeroData heroData = GetOwnedHero(id);
                if (heroData != null)
                {
                    JObject hero = JObject.FromObject(heroData, JSONUtil.AllowIntegerEnumSerializer);
                    hero.Merge(sent);
                    // The hero was just found by this same id, so the replacement finds it again.
                    replaced &= ReplaceOwnedHero(hero, id);
                }
                else if (id == 0)
                {
                    // A hero the game made to refill its roster (HeroManager.RefillRoster) joins
                    // the owned heroes under an id of the server's.
                    m_OwnedHeroes.Add(HeroFactory.CreateHero(m_HeroIDCounter++));
                }
                else
                {
                    replaced = false;
                }
            }
            return replaced;
        }

        /// <summary>
        /// The hero leaves the owned heroes (withdrawHero); the active hero's state comes with it.
        /// The answer's draft keys bring a recruit in its place, drawn unless one is offered.
        /// </summary>
        void Withdraw(Request request)
        {
            int id = request.RawPayload.Value<int>(k_ServerIDIndex);
            if (request.RawPayload[k_OwnedIndex] != null)
            {
                // The client's roster is merged first, so the withdrawn hero carries its latest
                // state into the fallen list.
                UpdateOwnedHeroes(request.RawPayload.Value<JArray>(k_OwnedIndex));
            }
            HeroData heroData = GetOwnedHero(id);
            JObject response = new JObject();
            if (heroData != null)
            {
                m_OwnedHeroes.Remove(heroData);
                m_UpgradableHeroes.Add(heroData);
                // A recruit already on offer stays. A new one, taking the next id, is created only
                // when none is waiting.
                m_DraftHero = m_DraftHero ?? HeroFactory.CreateHero(m_HeroIDCounter++);
                response.Add(k_ResultIndex, k_OK);
                response.Add(k_ServerIDIndex, id);
                FillDraftData(response);
            }
            else
            {
                // This failure is answered through HandleResponse with the error key, not through
                // TryHandleError as in Revive.
                response.Add(k_ErrorIndex, $"{nameof(Withdraw)} by id {id} fail");
            }
            request.HandleResponse(response);
        }

        /// <summary>
        /// Draws a new recruit (rerollHero) at the draft price of the settings. The game gives back
        /// the current recruit's price and pays it again (HeroDrafting), so it keeps the same gold.
        /// </summary>
        void Reroll(Request request)
        {
            // Any waiting recruit is discarded, and every reroll uses up one hero id.
            m_DraftHero = HeroFactory.CreateHero(m_HeroIDCounter++);
            JObject response = new JObject();
            FillDraftData(response);
            request.HandleResponse(response);
        }

        /// <summary>
        /// The recruit joins the owned heroes (draftHero); an error without one.
        /// </summary>
        void Draft(Request request)
        {
            JObject response = new JObject();
            if (m_DraftHero == null)
            {
                response.Add(k_ErrorIndex, "no hero to draft");
            }
            else
            {
                // The recruit object itself moves into the owned list and the slot is cleared. A
                // second draft with no withdraw or reroll in between gets the error.
                m_OwnedHeroes.Add(m_DraftHero);
                m_DraftHero = null;
                FillOwnedHeroesData(response);
                FillDraftData(response);
            }
            request.HandleResponse(response);
        }

        /// <summary>
        /// The owned hero unlocks one of its locked traits (unlockHeroTrait) for the trait's price
        /// in gold; its answer is the hero. The hero's level is the game's to check: its
        /// experience is kept by the game.
        /// </summary>
        void UnlockTrait(Request request)
        {
            int id = request.RawPayload.Value<int>(k_ServerIDIndex);
            int traitId = request.RawPayload.Value<int>("trait_id");
            HeroData heroData = GetOwnedHero(id);
            // The position is -1 when there is no such owned hero, the hero has no traits, or none
            // of its traits has the id. Null trait entries are skipped.
            int position = heroData == null || heroData.traits == null ? -1 : System.Array.FindIndex(heroData.traits, trait => trait != null && trait.id == traitId);
            Common.ObjectManager.Static tables = Common.ObjectManager.ObjectManagerHub.Instance.Static;
            // The tests short-circuit, so traits[position] is read only for a found position.
            // Gold, priced by the trait blueprint's unlockCost, is paid only for a trait that is
            // still locked.
            if (position < 0 || heroData.traits[position].unlocked
                || !Handler<InventoryHandler>().Pay(Common.Item.CURRENCY_IDs.GOLD, ((HeroTraitBlueprint)tables.HeroTraitFactory.GetBlueprint(traitId)).unlockCost))
            {
                request.HandleResponse(Error("cannot unlock trait " + traitId + " of hero " + id));
                return;
            }
            heroData.traits[position].unlocked = true;
            request.HandleResponse(new JObject { { "hero", JObject.FromObject(heroData, JSONUtil.AllowIntegerEnumSerializer) } });
        }

        /// <summary>
        /// Adds one object under a string-table key. The recruit is included only when there is
        /// one, while the draft price from the player settings is always included, so the client
        /// sees the price even with no recruit.
        /// </summary>
        void FillDraftData(JObject data)
        {
            JObject draft = new JObject();
            if (m_DraftHero != null)
            {
                draft.Add(Helpers.StringTable.GetString2(11493), JObject.FromObject(m_DraftHero, JSONUtil.AllowIntegerEnumSerializer));
            }
            draft.Add(Helpers.StringTable.GetString2(14085), Common.ObjectManager.ObjectManagerHub.Instance.Static.PlayerSettings.HeroDraftPrice);
            data.Add(Helpers.StringTable.GetString2(14058), draft);
        }

        /// <summary>The player's living heroes.</summary>
        public int LivingCount()
        {
            // Fallen heroes are held in the other list, so they never count here.
            return m_OwnedHeroes.Count(hero => hero.alive);
        }

        public HeroData GetOwnedHero(int id)
        {
            // A linear search of the owned list only. Returns null when no owned hero has the id,
            // fallen heroes included.
            foreach (HeroData hero in m_OwnedHeroes)
            {
                if (hero.id == id)
                {
                    return hero;
                }
            }
            return null;
        }

        /// <summary>
        /// A family tree path's upgrade: each owned hero gains the path's increase of its attribute,
        /// as the game gives it (TraitPath.ApplyEffectToHeroes).
        /// </summary>
        public void RaiseAttribute(Common.Item.ITEM_EFFECT_TYPE attribute, int increase)
        {
            // Only owned heroes gain; fallen heroes keep their values. Any attribute other than
            // the three changes nothing. Example: an increase of 2 on a hero with strength 10
            // gives 12.
            foreach (HeroData hero in m_OwnedHeroes)
            {
                switch (attribute)
                {
                    case Common.Item.ITEM_EFFECT_TYPE.STRENGTH: hero.strength = hero.strength + increase; break;
                    case Common.Item.ITEM_EFFECT_TYPE.DEXTERITY: hero.dexterity = hero.dexterity + increase; break;
                    case Common.Item.ITEM_EFFECT_TYPE.INTELLECT: hero.intelligence = hero.intelligence + increase; break;
                }
            }
        }
    }
}
