/*
 * Holds at most one running activity and exposes it, by casting, as a dungeon or an arena, along
 * with its loot, stats and floor observer.
 */
using Common.Dungeon;
using Game.Loot;
using Common.UI.Manager;
using Common.Util;
using Game.Arena;

namespace Common.ObjectManager
{
	public class CurrentActivity
	{
		CurrentActivityBase _Activity;

		public DungeonInstance mDungeon {
			get {
				return _Activity as DungeonInstance;
			}
		}

		public ArenaInstance mArena {
			get {
				return _Activity as ArenaInstance;
			}
		}

		public CurrentActivityBase mActivity {
			get {
				return _Activity;
			}
		}

		/// <summary>
		/// This and the next two getters forward to the activity and throw NullReferenceException
		/// while idle, so check HasActivity first.
		/// </summary>
		public LootManager mLootManager {
			get {
				return _Activity.mLootManager;
			}
		}

		public DungeonStats mStats {
			get {
				return _Activity.mStats;
			}
		}

		public DungeonFloorObserver mFloorObserver {
			get {
				return _Activity.mFloorObserver;
			}
		}

		/// <summary>
		/// Only an idle holder accepts an activity; otherwise the current one stays, the argument
		/// is dropped and an error is logged, so call ClearActivity before switching.
		/// </summary>
		public void SetActivity( CurrentActivityBase a )
		{
			if ( _Activity == null )
			{
				_Activity = a;
			}
			else
			{
				Logger.LogError( "Exiting dungeon...", LoggerCategory.NO_CATEGORY );
			}
		}

		public void ClearActivity()
		{
			_Activity = null;
		}

		public bool HasDungeon()
		{
			return null != mDungeon;
		}

		public bool HasArena()
		{
			return null != mArena;
		}

		public bool HasActivity()
		{
			return null != _Activity;
		}

		public bool IsIdle()
		{
			return null == _Activity;
		}
	}
}
