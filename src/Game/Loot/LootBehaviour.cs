using System.Collections.Generic;
using Common.ObjectManager;
using UnityEngine;

namespace Game.Loot
{
	/// <summary>
	/// Makes a monster or a breakable drop its share of the current activity's loot when it dies
	/// or breaks. The tags (the monster group) and the loot value describe the dropper.
	/// </summary>
	public class LootBehaviour : MonoBehaviour
	{
		public List<string> tags = new List<string>();

		public float lootValue;

		public void AddTag(string tag)
		{
			if (!tags.Contains(tag))
			{
				tags.Add(tag);
			}
		}

		public void SetLootValue(float value)
		{
			lootValue = value;
		}

		/// <summary>Outside an activity nothing drops.</summary>
		public void SpawnLoot()
		{
			CurrentActivity activity = ObjectManagerHub.Instance.currentActivity;
			if (activity != null && activity.HasActivity() && activity.mLootManager != null)
			{
				activity.mLootManager.DropLoot(this);
			}
		}
	}
}
