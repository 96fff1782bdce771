/*
 * Serializable hero records. BasicHeroData holds the id, build, equipped items and costume.
 * HeroData adds identity, stats, traits and timestamps, and keeps xp, level and the three
 * attributes in anti-cheat obscured types. GainXP raises the level from the shared hero XP table,
 * and ToBasicData builds the smaller record.
 */
using System;
using Game.Skill;

using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;


namespace Common.Hero
{
	[Serializable]
	public class BasicHeroData
	{
		public int id;
		public BuildData build;
		public string[] equippedItems;
		public int equippedCostume = 0;
	}

	[Serializable]
	public class HeroData : BasicHeroData
	{
		public string name;
		public int age;
		public Gender gender;
		public int appearanceSeed;
		public ObscuredFloat xp;
		public ObscuredInt level;
		public int type;
		public bool alive;
		public int reviveCost;
		public int liveExpectancy;
		public ObscuredInt strength;
		public ObscuredInt dexterity;
		public ObscuredInt intelligence;
		public HeroTraitData[] traits;
		public int bornTimestamp;
		public int diedTimestamp;
		public int recruitedTimestamp;
		private HeroAppearance appearance = new HeroAppearance();

		public float skinToneX = 0.5f;
		public float skinToneY = 0.5f;

		[JsonProperty("hero_class")]
		public Class heroClass;

		public Common.Hero.HeroAppearance Appearance
		{
			get
			{
				return appearance;
			}
		}

		/// <summary>
		/// The experience turns into levels through the hero levels' table: each next level whose
		/// required_xp the hero's experience reaches is gained.
		/// </summary>
		public void GainXP(float amount)
		{
			xp = xp + amount;
			Common.Hero.HeroXp levels = Common.ObjectManager.ObjectManagerHub.Instance.Static.HeroXp;
			int required;
			// A negative requirement ends the loop at the table's last level, and xp is never
			// reduced. For example, if levels 2 and 3 need 100 and 200, going from 50 to 250 xp
			// raises the level twice in one call.
			while ((required = levels.GetRequiredXp(level + 1)) >= 0 && xp >= required)
			{
				level = level + 1;
			}
		}

		/// <summary>
		/// The new record refers to the same equippedItems array, so changing its elements also
		/// changes this hero's items.
		/// </summary>
		public BasicHeroData ToBasicData()
		{
			return new BasicHeroData()
			{
				id = id,
				build = build,
				equippedItems = equippedItems,
				equippedCostume = equippedCostume
			};
		}
	}
}
