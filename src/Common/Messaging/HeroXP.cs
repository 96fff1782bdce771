/*
 * Attachment that grants XP to one hero, chosen by id, and looks the hero up lazily through the
 * hero manager.
 */
using Common.ObjectManager;
using Common.Util;
using Newtonsoft.Json.Linq;
using Common.Hero;

namespace Common.Messaging {
	public class HeroXP : Attachment {
	
		private Common.Hero.Hero _hero;
		private int _xp;
		private int heroId;
		
		public HeroXP(JObject data) : base(data) { }
		
		public override bool Apply() {
			CheckHero ();
			// If the hero still cannot be found, no XP is granted and Apply returns CanApply(),
			// which is true.
			if (_hero != null) {
				_hero.getHeroData().GainXP(_xp);
				return true;
			}
			else
				return CanApply ();
		}

		public override bool CanApply() {
			return true;
		}

		public override void Load(JObject data) {
			heroId = data["hero_id"].ToObject<int>();
			_xp = data["xp"].ToObject<int>();
			CheckHero ();
		}

		public override string GetDescription ()
		{
			CheckHero ();
			// Without a resolved hero, the description falls back to a template that names no
			// hero.
			if (_hero != null) {
				string template = CommonStrings.XP_FOR_HERO;
				string[] tokens = new string[4];
				tokens[0] = CommonStrings.INTEGER_XP;
				tokens[1] = TextUtil.FormatInteger(_xp);
				tokens[2] = CommonStrings.RENAME_ME;
				tokens[3] = _hero.GetName ();
				return LocaUtil.Localize(template,tokens);
			}
			else {
				string template = CommonStrings.XP_FOR_ANY_HERO;
				string[] tokens = new string[2];
				tokens[0] = CommonStrings.INTEGER_XP;
				tokens[1] = TextUtil.FormatInteger(_xp);
				return LocaUtil.Localize(template,tokens);
			}
		}

		private void CheckHero ()
		{
			// Looks the hero up only while it is unresolved, so a hero missing at Load can still
			// be found later by Apply or GetDescription.
			if (_hero == null) {
				_hero = ObjectManagerHub.Instance.HeroManager.FindHeroById (heroId);
			}
		}
	}
}
