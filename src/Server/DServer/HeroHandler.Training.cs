using System.Collections.Generic;
using System.Linq;
using Common.Hero;
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Server.DServer
{
    /// <summary>
    /// Training: a hero learns the trait of its next level from a partner, a living hero of
    /// another player who keeps heroes on this server (the inn). The trait of a level is of the
    /// kind that level teaches, as the training screen names it (TraitUtil.DescriptionForHeroTrait):
    /// armour at 1, item effects at 2 and 3, weapons at 4, damage from 5 up.
    /// </summary>
    public partial class HeroHandler
    {
        /// <summary>
        /// The players whose heroes stand in the inn, kept for every player of this server.
        /// </summary>
        const string k_Inn = "inn";

        string m_Player;

        void JoinInn(string player)
        {
            JArray inn = Inn();
            if (!string.IsNullOrEmpty(player) && !inn.Any(p => (string)p == player))
            {
                inn.Add(player);
                WritePreference(k_Inn, inn.ToString());
            }
        }

        JArray Inn()
        {
            string inn = ReadPreference(k_Inn);
            return string.IsNullOrEmpty(inn) ? new JArray() : JArray.Parse(inn);
        }

        /// <summary>
        /// get_training_partner_list: every living hero of the other players of the inn, with the
        /// traits it can teach the hero asking (hero_id) at its next level.
        /// </summary>
        void Partners(Request request)
        {
            HeroData trainee = GetOwnedHero(request.RawPayload.Value<int>("hero_id"));
            JArray partners = new JArray();
            foreach (string player in Inn())
            {
                // No partner is offered for a level that the hero levels' table lacks (Train refuses it).
                if (trainee == null || player == m_Player || ObjectManagerHub.Instance.Static.HeroXp.GetRequiredXp(trainee.level + 1) < 0)
                {
                    continue;
                }
                foreach (HeroData hero in InnHeroes(player))
                {
                    partners.Add(new JObject
                    {
                        { "player_id", player },
                        { "player_name", Handler<PlayerHandler>().NicknameOf(player) },
                        { "hero_data", JObject.FromObject(hero, JSONUtil.AllowIntegerEnumSerializer) },
                        { "traits", new JArray(TeachableTraits(hero, trainee).ConvertAll(trait => TraitValue(trait))) }
                    });
                }
            }
            request.HandleResponse(new JObject { { "success", true }, { "inn_bootlegs", partners } });
        }

        /// <summary>The players who keep heroes on this server, the player in play among them.</summary>
        public List<string> Players()
        {
            List<string> players = Inn().Values<string>().ToList();
            if (!players.Contains(m_Player))
            {
                players.Add(m_Player);
            }
            return players;
        }

        /// <summary>A player's living hero of the highest level; null for none.</summary>
        public HeroData TopHero(string player)
        {
            return (player == m_Player ? m_OwnedHeroes.FindAll(hero => hero.alive) : InnHeroes(player)).OrderByDescending(hero => (int)hero.level).FirstOrDefault();
        }

        List<HeroData> InnHeroes(string player)
        {
            string stored = ReadPreference(player);
            List<HeroData> heroes = string.IsNullOrEmpty(stored) ? new List<HeroData>() : JObject.Parse(stored).Value<JArray>(k_OwnedIndex).ToObject<List<HeroData>>(JSONUtil.Settings);
            return heroes.FindAll(hero => hero.alive);
        }

        /// <summary>
        /// hero/train: the hero (items) rises to its next level of the hero levels' table and,
        /// unless the open bonus is chosen (trait_id -1), learns the partner's trait of that value.
        /// </summary>
        void Train(Request request)
        {
            JObject payload = request.RawPayload;
            HeroData hero = GetOwnedHero(payload.Value<int>(ServerKeys.ITEMS));
            int traitId = payload.Value<int>(ServerKeys.TRAIT_ID);
            string partnerPlayer = payload.Value<string>(ServerKeys.PLAYER_ID);
            HeroData partner = partnerPlayer == m_Player ? null : InnHeroes(partnerPlayer ?? string.Empty).Find(h => h.id == payload.Value<int>(ServerKeys.HERO_ID));
            HeroXp levels = ObjectManagerHub.Instance.Static.HeroXp;
            HeroTraitBlueprint taught = partner == null || hero == null ? null : TeachableTraits(partner, hero).Find(trait => TraitValue(trait) == traitId);
            if (partner == null || hero == null || levels.GetRequiredXp(hero.level + 1) < 0 || traitId != -1 && taught == null)
            {
                request.HandleResponse(new JObject { { ServerKeys.STATUS, "no training" } });
                return;
            }
            hero.level = hero.level + 1;
            hero.xp = System.Math.Max(hero.xp, levels.GetRequiredXp(hero.level));
            if (taught != null)
            {
                List<HeroTraitData> traits = new List<HeroTraitData>(hero.traits ?? new HeroTraitData[0]);
                traits.Add(new HeroTraitData { id = taught.id, unlocked = true });
                hero.traits = traits.ToArray();
            }
            request.HandleResponse(new JObject { { ServerKeys.STATUS, ServerKeys.OK }, { ServerKeys.HERO, JObject.FromObject(hero, JSONUtil.AllowIntegerEnumSerializer) } });
        }

        /// <summary>
        /// The partner's traits of the kind the trainee's next level teaches, but none the trainee
        /// already has.
        /// </summary>
        static List<HeroTraitBlueprint> TeachableTraits(HeroData hero, HeroData trainee)
        {
            int level = trainee.level + 1;
            HeroTraitCategory category = level == 1 ? HeroTraitCategory.ARMOR : level <= 3 ? HeroTraitCategory.ITEM : level == 4 ? HeroTraitCategory.WEAPON : HeroTraitCategory.DAMAGE;
            List<HeroTraitBlueprint> traits = new List<HeroTraitBlueprint>();
            foreach (HeroTraitData trait in hero.traits ?? new HeroTraitData[0])
            {
                HeroTraitBlueprint blueprint = ObjectManagerHub.Instance.Static.HeroTraitFactory.GetBlueprint(trait.id) as HeroTraitBlueprint;
                if (blueprint != null && blueprint.category == category && !(trainee.traits ?? new HeroTraitData[0]).Any(known => known != null && known.id == trait.id))
                {
                    traits.Add(blueprint);
                }
            }
            return traits;
        }

        /// <summary>
        /// The trait as the training screen names it: the value of the type its kind raises.
        /// </summary>
        static int TraitValue(HeroTraitBlueprint trait)
        {
            switch (trait.category)
            {
            case HeroTraitCategory.ARMOR: return (int)trait.armorType;
            case HeroTraitCategory.WEAPON: return (int)trait.weaponType;
            case HeroTraitCategory.DAMAGE: return (int)trait.damageType;
            default: return (int)trait.effectType;
            }
        }
    }
}
