/*
 * Keeps the player's dungeon key count, its cap and the absolute time the next key is due, and
 * refills keys lazily: every read of the count or the timer first runs UpdateKeys, which credits
 * the periods that have passed. Server replies re-run Init on the keys object they carry, so
 * server state overwrites local state. Most changes dispatch a DungeonKeysEvent carrying the count
 * and the cap.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using Game.Util;

namespace Common.Dungeon {
	[System.Serializable]
	public class DungeonKeyConfig {
		/// <summary>
		/// Length of one refill period, in the same units as TimeUtil.GetCurrentTime; the refill
		/// timer is advanced by exactly this much per key.
		/// </summary>
		public int replenish_time;
		public int price;
		/// <summary>The keys a new player holds, and the most the refill brings.</summary>
		public int max;
	}

	public class DungeonKeys : ObjectWithDispatcher {
		#region Member Variables

		private int _amount;
		private float _nextReplenish;
		private int _max;

		#endregion
		#region Properties

		#endregion
		#region Constructor

		public DungeonKeys(JObject keyInfo)
		{
			Init(keyInfo);
		}

		public DungeonKeys(int defaultKeyCount)
		{
			_amount = defaultKeyCount;
			// _max stays 0 here, so the first UpdateKeys finds the count at or above the cap and
			// moves this timer to a full period from then.
			_nextReplenish = float.MaxValue;
		}

		private void Init(JObject keyInfo)
		{
			_amount = keyInfo.Value<int>(JsonConstants.DUNGEON_KEY_AMOUNT);
			_max = keyInfo.Value<int>(JsonConstants.DUNGEON_KEY_MAX);
			// The next key falls due this far past now: with replenish_time 600 and an outstanding
			// time of 150, that is 600 - 150 + 2 = 452.
			_nextReplenish = ObjectManagerHub.Instance.Static.PlayerSettings.DungeonKeys.replenish_time - keyInfo.Value<int>(JsonConstants.DUNGEON_TIME_OUTSTANDING) + 2 + TimeUtil.GetCurrentTime();
		}

		#endregion
		#region Methods

		public int GetKeyCount()
		{
			UpdateKeys();
			return _amount;
		}

		public int GetMaxKeys()
		{
			return _max;
		}

		public float GetTimeUntilNextKey()
		{
			UpdateKeys();

			return _nextReplenish - TimeUtil.GetCurrentTime();
		}

		public int ConsumeKeys(int val = 1)
		{
			UpdateKeys();

			// On too few keys nothing is taken and the exception carries both numbers.
			if (_amount >= val) {
				_amount -= val;

				UpdateKeysEvent();
			} else {
				throw new System.InvalidOperationException("attempting to reduce " + val + " from " 
				                                           + _amount + " which insufficient for" );
			}

			return _amount;
		}


		private void UpdateKeys()
		{
			var oldKeyCount = _amount;
			var max = GetMaxKeys();
			var time = TimeUtil.GetCurrentTime();

			// Catch-up loop, one key per elapsed period: with period 600, cap 3, one key and now
			// 700 past the due time, the first pass makes 2 keys and moves the timer 600 on, still
			// behind now; the second makes 3 keys and the loop ends.
			while (time > _nextReplenish) {
				if (_amount >= max) {
					break;
				} else {
					_nextReplenish += ObjectManagerHub.Instance.Static.PlayerSettings.DungeonKeys.replenish_time;
					_amount++;   
				}
			}

			// While full, the timer is kept a full period ahead of now, so a key is not credited
			// the instant one is spent.
			if (_amount >= max) {
				_nextReplenish = time + ObjectManagerHub.Instance.Static.PlayerSettings.DungeonKeys.replenish_time;
			}


			if (oldKeyCount != _amount) {
				UpdateKeysEvent();
			}
		}



		public void RequestKeyRefresh()
		{
			var send = Server.GameServer.Send(Server.Request.DUNGEON_KEYS,
			                           null,
			                           RequestUpdateKeysServerReply,
			                           Server.RequestType.Normal);
		}

		public void SyncKeys()
		{
			// The count is raised to at least the cap locally without an event; the restore reply
			// then re-inits from the server and dispatches.
			_amount = Mathf.Max(_amount, GetMaxKeys());

			var send = Server.GameServer.Send(Server.Request.DUNGEON_KEYS_RESTORE,
			                           null,
			                           DungeonKeysRestoreChangedReply,
			                           Server.RequestType.Normal);
		}

		private void RequestUpdateKeysServerReply(JObject reply)
		{
			var task = reply.Value<int>(JsonConstants.TASK_ID);
			// The reply is dropped unless the overlay reports its task id as succeeded.
			var isSuccess = ObjectManagerHub.Instance.HeroManager.GetOverlayStackView().IsSuccessfulNetworkReply(task);
			if (!isSuccess) {
				return;
			}

			DungeonKeysRestoreChangedReply(reply);
			// The same reply also carries the dungeon list, applied after the keys.
			ObjectManagerHub.Instance.DungeonManager.ApplyDungeonList(reply);
		}

		private void DungeonKeysRestoreChangedReply(JObject reply)
		{
			Init(reply.Value<JObject>(JsonConstants.DUNGEON_KEYS));
			UpdateKeysEvent();
		}


		public void AddMaxKeys(int replenishDiff)
		{
			// Only the cap moves; the next UpdateKeys refills toward it.
			_max += replenishDiff;
			UpdateKeysEvent();
		}

		/// <summary>
		/// Increases amount of keys by amount, no payment
		/// </summary>
		public void AddKeys(int amount)
		{
			// The count may go past the cap; refilling then stays stopped until spending brings it
			// below.
			_amount += amount;
			UpdateKeysEvent();
		}

		#endregion
		#region Helper / CallBacks
		private void UpdateKeysEvent()
		{
			Dispatcher.Dispatch(new DungeonKeysEvent(_amount, _max));
		}
		#endregion
		#region Coroutines

		#endregion
	}
}
