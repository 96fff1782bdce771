/*
 * Holds a player's skill loadout as five skill ids: two active slots, two passive slots and one
 * ultimate. BuildData is the serializable plain-int form. Build keeps the same ids in ObscuredInt
 * fields along with a display name. It is built from data or from explicit values, and ToData
 * converts it back. The name is not stored in BuildData, so a Build made from data gets the
 * default name "New Setup".
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Game.Skill
{
    [System.Serializable]
	public class BuildData
	{
		public int active1;
		public int active2;
		public int passive1;
		public int passive2;
		public int ultimate;
	}
	
	public class Build
	{
		/// <summary>
		/// ObscuredInt converts implicitly to and from int, and the constructors, ToData, LogState
		/// and GetSlotIds all rely on that conversion.
		/// </summary>
		public ObscuredInt active1;
        public ObscuredInt active2;
        public ObscuredInt passive1;
        public ObscuredInt passive2;
        public ObscuredInt ultimate;
		
		public string name = "New Setup";
		
		public Build(BuildData data)
		{
			this.active1 = data.active1;
			this.active2 = data.active2;
			this.passive1 = data.passive1;
			this.passive2 = data.passive2;
			this.ultimate = data.ultimate;
		}
		
		public Build(string name, int a1, int a2, int p1, int p2, int u)
		{
			this.name = name;
			this.active1 = a1;
			this.active2 = a2;
			this.passive1 = p1;
			this.passive2 = p2;
			this.ultimate = u;
		}
		
		public BuildData ToData()
		{
			return new BuildData()
			{
				active1 = active1,
				active2 = active2,
				passive1 = passive1,
				passive2 = passive2,
				ultimate = ultimate
			};
		}

        public void LogState()
        {
            Common.Util.Logger.Log(name + " active1:" + active1 + " active2:" + active2 + " passive1:" + passive1 + " passive2:" + passive2 + " ultimate:" + ultimate, Common.Util.LoggerCategory.NO_CATEGORY);
        }

        /// <summary>
        /// The ids come out in a fixed order: active1, active2, passive1, passive2, ultimate.
        /// </summary>
        public List<int> GetSlotIds()
        { 
            return new List<int>
            {
                active1,
                active2,
                passive1,
                passive2,
                ultimate
            };
        }
		
		public static Build CreateDefault()
		{
			// This is the loadout used when no saved data exists; it names the slots in the same
			// order as the second constructor.
			return new Build("Starting Setup", 2, 8, 14, 15, 19);
		}
	}
}
