/*
 * Builds a new hero with a random class, gender, stats, age and look. It gets a first name from
 * the list for its gender, the default build, level 1 and a set of distinct traits from the trait
 * table. The name lists are static and filled by InitNames at the start of each CreateHero call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blueprint.Factory;
using Common.ObjectManager;
using Common.Hero;
using Game.Skill;
using Common.Util;
using UnityEngine;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace Server.DServer
{
  public class HeroFactory
  {
    private static JArray femaleFirstNames;
    private static JArray maleFirstNames = null;

    public HeroFactory ()
    {
    }

    private static void InitNames()
    {
      // Each list is filled only while it is null, so repeated calls keep one entry per gender.
      if (HeroFactory.femaleFirstNames == null)
      {
        femaleFirstNames = new JArray();
        HeroFactory.femaleFirstNames.Add("TestFEMALE");
      }

      if (HeroFactory.maleFirstNames == null)
      {
        maleFirstNames = new JArray();
        HeroFactory.maleFirstNames.Add("TestMale");
      }
    }

    private static JArray ReadNames(string jsonFile)
    {
      TextAsset fnJson = ResourceUtil.Load<TextAsset>(jsonFile);
      JObject jsonObject = JsonConvert.DeserializeObject<JObject>(fnJson.text);
      // Returns the resource's firstNames entry as an array; a resource without that key yields
      // null.
      return (JArray)jsonObject["firstNames"];
    }

    public static HeroData CreateHero(int id = 0)
    {
      InitNames();
      HeroData data = new HeroData();

      // Basic attributes
      data.heroClass = EnumUtil.RandomEnum<Class>();
      data.equippedItems = new string[12];
      // The integer Range excludes its upper bound, so each stat falls in 8 to 11, life expectancy
      // in 60 to 79 and age in 18 to 29.
      data.strength = (int)UnityEngine.Random.Range(8, 12);
      data.intelligence = (int)UnityEngine.Random.Range(8, 12);
      data.dexterity = (int)UnityEngine.Random.Range(8, 12);
      data.liveExpectancy = UnityEngine.Random.Range(60, 80);
      data.age = UnityEngine.Random.Range(18, 30);
      data.alive = true;
      data.gender = EnumUtil.RandomEnum<Gender>();

      // A gender other than these two leaves the name unset.
      if (data.gender == Gender.MALE)
      {
        data.name = (string)maleFirstNames[UnityEngine.Random.Range(0, maleFirstNames.Count)];
      }
      else if(data.gender == Gender.FEMALE)
      {
        data.name = (string)femaleFirstNames[UnityEngine.Random.Range(0, femaleFirstNames.Count)];
      }
      
      data.id = id;

      // Build and skills.
      data.build = Build.CreateDefault().ToData();

      // A new hero stands at the first level of the hero levels' table, looks as its seed draws
      // it, and has one locked trait of the trait table for each trait pool that table opens.
      Static tables = ObjectManagerHub.Instance.Static;
      data.level = 1;
      data.appearanceSeed = UnityEngine.Random.Range(0, int.MaxValue);
      List<BlueprintBase> traits = new List<BlueprintBase>(tables.HeroTraitFactory.GetBlueprints());
      List<HeroTraitData> drawn = new List<HeroTraitData>();
      // Pools are tried from 1 until the level table answers -1 or the traits run out. Each drawn
      // trait is removed from the list, so a hero never gets the same trait twice; if pools 1 and
      // 2 exist, the hero gets two different traits.
      for (int pool = 1; tables.HeroXp.GetLevelIdForTraitPool(pool) != -1 && traits.Count > 0; pool++)
      {
        BlueprintBase trait = traits[UnityEngine.Random.Range(0, traits.Count)];
        traits.Remove(trait);
        drawn.Add(new HeroTraitData { id = trait.id });
      }
      data.traits = drawn.ToArray();

      return data;
    }
  }
}
