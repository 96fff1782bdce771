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
        int m_HeroIDCounter;
        List<HeroData> m_OwnedHeroes;
        List<HeroData> m_UpgradableHeroes;

        public HeroHandler()
        {
            storageKey = "hero";
        }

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
                default: return false;
            }
            return true;
        }

        public override void Load(string data)
        {
            string dataString = ReadPreference(data);
            if (!string.IsNullOrEmpty(dataString))
            {
                JObject unserializedData = JObject.Parse(dataString);

                JArray ownedHeroesArray = unserializedData.Value<JArray>(k_OwnedIndex);
                JArray upgradableHeroesArray = unserializedData.Value<JArray>(k_UpgradableIndex);

                m_HeroIDCounter = unserializedData.Value<int>(k_HeroIDCounterIndex);

                m_OwnedHeroes = ownedHeroesArray.ToObject<List<HeroData>>(JSONUtil.Settings);
                m_UpgradableHeroes = upgradableHeroesArray.ToObject<List<HeroData>>(JSONUtil.Settings);
            }
            else
            {
                m_HeroIDCounter = 0;
                m_OwnedHeroes = new List<HeroData>();
                for (int i = 0; i < 7; i++)
                {
                    m_OwnedHeroes.Add(HeroFactory.CreateHero(m_HeroIDCounter++));
                }
                m_UpgradableHeroes = new List<HeroData>();
            }
        }

        public override void Save(string data)
        {
            JObject dataJObject = new JObject();
            dataJObject.Add(k_OwnedIndex, ToJsonArray(m_OwnedHeroes.ToArray()));
            dataJObject.Add(k_UpgradableIndex, ToJsonArray(m_UpgradableHeroes.ToArray()));
            dataJObject.Add(k_HeroIDCounterIndex, JToken.FromObject(m_HeroIDCounter));
            WritePreference(data, dataJObject.ToString());
        }

        void All(Request request)
        {
            JObject responseData = new JObject();
            FillOwnedHeroesData(responseData);
            FillUpgradableHeroesData(responseData);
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
                response.Add(k_ReviveCostIndex, JToken.FromObject(heroData.reviveCost));
                response.Add(k_ServerIDIndex, JToken.FromObject(heroId));

                request.HandleResponse(response);
            }
            else
            {
                response.Add(k_ErrorIndex, JToken.FromObject($"{nameof(Revive)} by id {heroId} fail"));
                request.HandleResponse(response);
            }
        }

        void Resurrect(Request request)
        {
            JObject data = request.RawPayload;
            int heroId = data.Value<int>(k_ServerIDIndex);
            
            HeroData heroData = GetOwnedHero(heroId);
            JObject response = new JObject();

            if (heroData != null)
            {
                heroData.alive = true;
                heroData.liveExpectancy--;

                response.Add(k_ResultIndex, JToken.FromObject(k_OK));
                response.Add("hero", JObject.FromObject(heroData));
            }

            request.HandleResponse(response);
        }

        /// <summary>
        /// Replaces an owned hero with the one the client sends ("hero", under its server id).
        /// </summary>
        void Other(Request request)
        {
            JObject data = request.RawPayload;
            bool replaced = ReplaceOwnedHero(data.Value<JObject>("hero"), data.Value<int>(k_ServerIDIndex));
            JObject response = new JObject();
            response.Add(k_ResultIndex, JToken.FromObject(replaced ? k_OK : k_Fail));
            request.HandleResponse(response);
        }

        HeroData GetOwnedHero(int id)
        {
            foreach (HeroData hero in m_OwnedHeroes)
            {
                if (hero.id == id)
                {
                    return hero;
                }
            }
            return null;
        }
    }
}
