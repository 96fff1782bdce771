/*
 * Loads hero level blueprints from JSON. It answers two lookups by level: the XP a level requires,
 * and which level unlocks a given trait pool. ParseBlueprints must run before
 * GetLevelIdForTraitPool because it fills the trait-pool table from the parsed levels.
 */
using System.Collections.Generic;

using Blueprint.Factory;
using Common.Item;
using Common.ObjectManager;
using Common.Util;

using Helpers;

namespace Common.Hero {
	
	
	public class HeroXp : BlueprintLoader  {
		
		/// <summary>
		/// Maps an unlock_trait_pool value to the id of the level that unlocks it. If two levels
		/// name the same pool, the later one in blueprint order wins.
		/// </summary>
		private Dictionary< int, int > mTraitPoolLookup = new Dictionary<int,int>();
		
		public override string GetBlueprintKey() {
			
			return StringTable.GetString2(15106);
		}
		
		public override void ParseBlueprints(byte[] json) {
			
			base.ParseBlueprints(json);

			BlueprintBase[] bps = GetBlueprints();
			foreach( BlueprintBase bp in bps ) {
				
				Level data = bp as Level;
				// A value of -1 means the level unlocks no pool, so it is left out of the table.
				if( (int)data.unlock_trait_pool != -1 ) {
					
					mTraitPoolLookup[ data.unlock_trait_pool ] = data.id;
				}
			}
		}
		
		protected override BlueprintBase ParseBlueprint(Newtonsoft.Json.Linq.JObject pJson) {
			
			Level level = pJson.ToObject<Level>( JSONUtil.Settings );
			
			return level;
		}
		
		/// <summary>
		/// Not supported.
		/// </summary>
		/// <returns>Always null.</returns>
		public ItemEffect[] GetItemEffects( int pID, int pUpgradeIndex ) {

			return null;
		}
		
		public int GetRequiredXp( int pLevel ) {
			
			Level l = GetBlueprint( pLevel ) as Level;
			if( l != null ) {
				return l.required_xp;
			}
			// Returns -1 when no level blueprint exists for pLevel.
			return -1;
		}

		public int GetLevelIdForTraitPool( int pSlots ) {

			if( mTraitPoolLookup.ContainsKey( pSlots ) ) {
				return mTraitPoolLookup[ pSlots ];
			}
			return -1;
		}
	}
}
