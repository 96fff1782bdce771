using UnityEngine;

using Common.EventManagement;

using Common.ObjectManager;

using Common.Item;

namespace Common.Hero {
	/// <summary>
	/// Stripped down version of the Hero.
	/// </summary>
	public class SilentHero : Hero {

		public SilentHero( HeroData pData ) : base( pData ) {
		}
		
		/// <summary>
		/// Clears only weapon and offhand items. Stats are then recomputed without them.
		/// </summary>
		public void UnequipNonHandItems() {
			
			for( int i = 0; i < mEquippedItems.Length; i++ ) {
				
				var item = mEquippedItems[i];
				if( item != null ) {
					var type = item.ItemEquipType();
					if( type == EQUIPABLE_ITEM_TYPE.WEAPON || type == EQUIPABLE_ITEM_TYPE.OFFHAND ) {
						mEquippedItems[i] = null;
					}
				}
			}
			
			applyStats( false );
		}
		
		/// <summary>
		/// Left empty, so game events are ignored.
		/// </summary>
		protected override void HandleGameEvent (GameEvent e) {
		}

		/// <summary>
		/// A silent hero tells no one of its changes.
		/// </summary>
		public override void applyStats( bool notify ) {
			base.applyStats( false );
		}

		public static SilentHero CloneHero( Hero pHero ) {
			
			// The JSON round trip of the hero's whole data gives the clone its own HeroData.
			SilentHero hero = new SilentHero( Newtonsoft.Json.Linq.JObject.FromObject( pHero.getHeroData(), Util.JSONUtil.AllowIntegerEnumSerializer ).ToObject< HeroData >( Util.JSONUtil.Settings ) );
			if( hero != null ) {
				ObjectManagerHub.Instance.CacheManager.AddCachedObject( hero );
			}
			return hero;
		}
	}
}
