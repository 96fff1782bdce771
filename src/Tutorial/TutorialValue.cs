/*
 * Tutorial progress is held as integers keyed by the TutorialValue enum, together with
 * serializable condition and assignment records. TutorialValues stores each value as a string in
 * one JObject keyed by the enum's number, and it reads missing keys as 0. With saveOnServer,
 * setting a value also writes it to PlayerPrefs, and unless customInit is set it sends the whole
 * JObject as JSON to the client variables.
 */
using System;
using UnityEngine;
using Common.Util;
using Newtonsoft.Json.Linq;

namespace Tutorial{
	/// <summary>
	/// Each member's integer value is both the JObject key and part of the PlayerPrefs key, so
	/// reordering members moves stored progress.
	/// </summary>
	public enum TutorialValue
	{
		TutorialDungeon,
		IntroTutorial,
		HeroTrained,
		PotionTutorial,
		RecruitTutorial,
		PassiveSkillEquipped,
		UltimateSkillEquipped
	}

	[Serializable]
	public class TutorialCondition{
		public TutorialValue valueType;
		public CompareType compareType;
		public int value;
	}

	[Serializable]
	public class TutorialValueSet{
		public TutorialValue valueType;
		public int value;
		public bool saveOnServer;
	}

	public partial class TutorialValues{

		JObject tutorialStates;

		public TutorialValues(){
			setDefaultValues();
		}

		/// <summary>
		/// Every condition must hold. The loop stops at the first failure, and an empty array
		/// returns true.
		/// </summary>
		public bool CheckConditions(TutorialCondition[] conditions){
			foreach(TutorialCondition cond in conditions){
				bool isConditionFulfilled = CheckCondition(cond);
				if(!isConditionFulfilled){
					return false;
				}
			}
			return true;
		}

		public bool CheckCondition(TutorialCondition cond){
			int val = GetValue(cond.valueType);
			switch(cond.compareType){
			case CompareType.Equals:
				return val == cond.value;
			case CompareType.GreaterEq:
				return val >= cond.value;
			case CompareType.Greater:
				return val > cond.value;
			case CompareType.LowerEq:
				return val <= cond.value;
			case CompareType.Lower:
				return val < cond.value;
			}
			// A compare type not handled above fails the condition.
			return false;
		}

		public void SetValue(TutorialValueSet set){
			SetValue(set.valueType, set.value, set.saveOnServer);
		}

		private string getKey(TutorialValue type){
			return string.Format(Helpers.StringTable.GetString2(116620), (int)type);
		}

		private void saveValueToPlayerPrefs(TutorialValue type, int value){
			PlayerPrefsUtil.SetInt(getKey(type), value);			
		}

		private int getValueFromPlayerPrefs(TutorialValue type){
			return PlayerPrefsUtil.GetInt(getKey(type), 0);
		}

		/// <summary>
		/// Example: SetValue(IntroTutorial, 90, true) stores "90" under key "1", saves it to
		/// PlayerPrefs and uploads the full JSON. With customInit true, only the upload is skipped.
		/// </summary>
		public void SetValue(TutorialValue key, int value, bool saveOnServer, bool customInit = false){
			int intKey = (int)key;
			tutorialStates[intKey.ToString()] = value.ToString();

			if(saveOnServer){
				saveValueToPlayerPrefs(key, value);
			}

			if(saveOnServer && !customInit){
				Common.ObjectManager.ObjectManagerHub.Instance.ClientVariables.SetVariable(ClientData.ClientVariableType.TutorialStates, tutorialStates.ToString(Newtonsoft.Json.Formatting.None));
			}
		}

		public int GetValue(TutorialValue key){
			int intKey = (int)key;
			JToken val;
			if(tutorialStates.TryGetValue(intKey.ToString(), out val)) {
				return int.Parse(Extensions.Value<string>(val));
			}
			return 0;
		}

	}
}
