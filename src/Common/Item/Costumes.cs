using System.Collections.Generic;
using Blueprint.Factory;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using Server;

namespace Common.Item
{
	/// <summary>
	/// The costumes of the game and those the player has unlocked, which the heroes may wear.
	/// </summary>
	public class Costumes
	{
		private readonly List<int> unlocked = new List<int>();

		/// <summary>
		/// Takes the ids of the unlocked costumes as the game server keeps them.
		/// </summary>
		public void SetCostumes(JArray ids)
		{
			unlocked.Clear();
			foreach (JToken id in ids)
			{
				unlocked.Add((int)id);
			}
		}

		public bool HasCostumeById(int id)
		{
			return unlocked.Contains(id);
		}

		/// <summary>
		/// Unlocks the costume for all heroes and tells the game server (item/unlockCostume).
		/// </summary>
		public void UnlockCostume(int id)
		{
			if (!unlocked.Contains(id))
			{
				unlocked.Add(id);
				GameServer.Send("item/unlockCostume", new JObject { { "id", id } }, null, RequestType.Normal, null);
			}
		}

		/// <summary>
		/// The costumes the game shows (its table's rows that are not hidden), in table order.
		/// </summary>
		public List<CostumeBlueprint> GetAllCostumesBP()
		{
			List<CostumeBlueprint> all = new List<CostumeBlueprint>();
			foreach (BlueprintBase row in ObjectManagerHub.Instance.Static.CostumeFactory.GetBlueprints())
			{
				CostumeBlueprint costume = row as CostumeBlueprint;
				if (costume != null && costume.show)
				{
					all.Add(costume);
				}
			}
			return all;
		}
	}
}
