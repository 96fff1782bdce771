/*
 * Represents one hero entry in the keep's pool grid. SetHeroData stores the data, shows its name,
 * and builds a Hero whose default blueprint and model are applied to heroGO.
 */
using Common.Hero;
using Common.Util;
using Village.Buildings;
using UnityEngine;

namespace Village.UI {
    public class HeroPoolReference : MonoBehaviour {

        public GameObject heroGO;
        public UILabel heroName;

        private HeroData heroData;
        private Hero hero;

        public void SetHeroData(HeroData h) {
            heroData = h;
            UpdateInfo();
            UpdateHero();
        }

        public HeroData GetHeroData() {
            return heroData;
        }

        private void UpdateInfo() {
            heroName.text = heroData.name;
        }

        private void UpdateHero() {
            // Each call creates a new Hero, so GetHero returns the one built from the latest data.
            hero = new Hero(heroData);
            hero.UpdateDefaultBp();
            hero.UpdateModel(heroGO);
        }

        public Hero GetHero() {
            return hero;
        }
    }
}
