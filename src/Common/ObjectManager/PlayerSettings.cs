using Common.Dungeon;
using Common.Item;
using Common.Util;
using Game.Core;
using Game.Loot;
using System.Collections.Generic;
using UIManagement;

namespace Common.ObjectManager
{
	/// <summary>
	/// Player settings served through Static.PlayerSettings. DungeonKeys, IconRendering,
	/// Regeneration and the string fields start null until assigned.
	/// </summary>
	public class PlayerSettings
	{
		public DungeonKeyConfig DungeonKeys;
		public int SaveSlot;
		public string NameTag;
		public string Title;
		public string Tag;
		public float MusicVolume;
		public float SoundVolume;
		public IconRenderSettings IconRendering;
		public RegenerationSettings Regeneration;
		/// <summary>The gold price of the hero drafted in the keep (HeroDrafting's reroll).</summary>
		public int HeroDraftPrice;
		/// <summary>What each level of a floor's power-up adds to the stat it raises, as a share of the stat.</summary>
		public float PowerUpStep;
		/// <summary>
		/// The dictionaries start empty, never null, so lookups and adds need no null check.
		/// </summary>
		public Dictionary<int, InventorySlotUnlock> UnlockedSlots = new Dictionary<int, InventorySlotUnlock>();
		public Dictionary<MessageUtil.MessageType, int> MessageCounts = new Dictionary<MessageUtil.MessageType, int>();
		public Dictionary<string, DistributionData> LootDistributions = new Dictionary<string, DistributionData>();
		public Dictionary<string, string> Overrides = new Dictionary<string, string>();
		public Dictionary<string, bool> Flags = new Dictionary<string, bool>();
	}
}
