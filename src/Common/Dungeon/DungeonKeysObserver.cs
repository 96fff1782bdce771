/*
 * Polls the key store on a coroutine so UI can react to timed refills: each round waits until the
 * next key is due, reads the count, raises OnKeysUpdate when it differs from the last seen count,
 * then starts a fresh round.
 */
using UnityEngine;
using System.Collections;

using Common.ObjectManager;
using Common.Util;

namespace Common.Dungeon {
	public class DungeonKeysObserver : MonoBehaviour {
		public delegate void DungeonKeyUpdate(int amount);

		public DungeonKeyUpdate OnKeysUpdate;

		private int _currAmount;

		private IEnumerator _UpdateKeysEnumerator;

		void Awake()
		{
			_currAmount = GetCurrentAmount();
		}

		void OnEnable()
		{
			StartUpdate();
		}

		private void StartUpdate()
		{
			_UpdateKeysEnumerator = UpdateKeys();
			var coroutine = StartCoroutine(_UpdateKeysEnumerator);
		}

		void OnDisable()
		{
			if (_UpdateKeysEnumerator != null) {
				StopCoroutine(_UpdateKeysEnumerator);
			}
		}

		private IEnumerator UpdateKeys()
		{

			// The wait is at least 1, so a zero or negative time cannot make the loop spin.
			yield return new WaitForSeconds(Mathf.Max(1, GetNextTime()));
			UpdateAmount(GetCurrentAmount());
			// The new enumerator is stored so OnDisable stops the round that is running.
			StartUpdate();

		}


		public int GetCurrentAmount()
		{
			return ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().GetKeyCount();
		}

		private float GetNextTime()
		{
			return ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().GetTimeUntilNextKey();
		}


		private void UpdateAmount(int newAmount)
		{
			if (newAmount != _currAmount) {
				_currAmount = newAmount;
				if (OnKeysUpdate != null) {
					OnKeysUpdate(_currAmount);
				}
			}
		}
	}
}
