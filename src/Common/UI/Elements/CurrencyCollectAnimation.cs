/*
 * Flies currency icons from a start point to that currency's meter, letting one animation play at
 * a time across all instances. `Play` either starts at once by setting the static `_instance` and
 * target, or queues a replay when another animation is running. While a component is `_instance`,
 * its `Update` creates one `CurrencyUnit` per unit of `_amount` on its first frame. It then polls
 * them until every unit reports done. Finishing destroys the units, clears `_instance`, calls
 * `onFinished` and starts at most one queued replay.
 */
namespace Common.UI.Elements
{
    using System;
    using System.Collections.Generic;
    using Common.EventManagement;
    using Common.Item;
    using Common.ObjectManager;
    using Common.Util;
    using UIManagement;
    using UnityEngine;

	public class CurrencyCollectAnimation : MonoBehaviour
	{
		public float explodeDuration = 0.125f;
		public float startSpeed = 1.15f;
		public float maxSpeed = 4f;
		public float inertia = 0.005f;
		public System.Action onFinished;

		private Vector3 _start;
		private Vector3 _target;

		private CURRENCY_IDs _currency;
		private int _amount;
		/// <summary>
		/// Shared by every instance, and only created the first time a `Play` has to wait.
		/// </summary>
		private static Queue<System.Action> _queue;

		private CurrencyUnit[] _currencyUnits;

		private UIAtlas _iconAtlas;

	    /// <summary>
	    /// Static, so a running animation on any component blocks `Play` on every other one, and on
	    /// this one too.
	    /// </summary>
	    private static CurrencyCollectAnimation _instance = null;

	    public static CurrencyCollectAnimation Create(GameObject go)
        {
            CurrencyCollectAnimation anim = go.GetComponent<CurrencyCollectAnimation>();
            if (anim != null)
            {
                return anim;
            }
            return go.AddComponent<CurrencyCollectAnimation>();
        }

        /// <summary>
        /// Stores the arguments on this component before checking whether it may start. A queued
        /// replay therefore reads whatever these fields hold when it is dequeued, not the values of
        /// the call that queued it.
        /// </summary>
        public void Play(Vector3 start, CURRENCY_IDs currency, int amount, UIAtlas atlas)
        {
            _start = start;
            _currency = currency;
            _amount = amount;
            _iconAtlas = atlas;

            if (_instance != null)
            {
                if (_queue == null)
                {
                    _queue = new Queue<System.Action>();
                }
                _queue.Enqueue(PlayWithCachedValues);
            }
            else
            {
                // Icons fly to the place of the currency's meter icon, where the meters register
                // it (UIPositions); the meters keep the layout of the top dialog.
                _target = ObjectManagerHub.Instance.DialogManager.GetPosition(GetMeterPosition(_currency)).position;
                // Claiming `_instance` is all that starts the animation; the units themselves are
                // made later, in `Update`.
                _instance = this;
            }

        }

        /// <summary>
        /// Re-enters `Play` with the stored fields. `_instance` is already null when this runs from
        /// the queue, so the call starts instead of queuing again.
        /// </summary>
        private void PlayWithCachedValues()
        {
            Play(_start, _currency, _amount, _iconAtlas);
        }

        /// <summary>
        /// The place of the currency's meter, as QuantityMeter registers it; XP's is at the
        /// achievements.
        /// </summary>
        private static UIPositions.Positions GetMeterPosition(CURRENCY_IDs currency)
        {
            switch (currency)
            {
                case CURRENCY_IDs.SOULS:
                    return UIPositions.Positions.SOULS;
                case CURRENCY_IDs.SKULLS:
                    return UIPositions.Positions.SKULLS;
                case CURRENCY_IDs.XP:
                    return UIPositions.Positions.ACHIEVEMENTS;
            }
            // Any currency not named above, gold included, flies to the gold position.
            return UIPositions.Positions.GOLD;
        }

        void Update()
        {
            if (_instance == this)
            {
                // Units are built lazily on the first frame this component owns `_instance`. With
                // `_amount` 0 the array is empty, so `doneAll` stays true and the animation
                // finishes on that same frame.
                if (_currencyUnits == null)
                {
                    CreateCurrencyUnit();
                }

                bool doneAll = true;
                foreach (CurrencyUnit unit in _currencyUnits)
                {
                    if (!unit.IsDone)
                    {
                        doneAll = false;
                        break;
                    }
                }

                if (doneAll)
                {
                    FinishAndCleanUp();
                }
            }
        }

        private void FinishAndCleanUp()
        {
            // `_instance` is cleared before `onFinished` and the dequeue, so the next queued
            // `Play` can start from inside this call.
            Reset();
            ObjectUtil.ExecuteIfNotNull(onFinished);

            if (_queue != null)
            {
                if (_queue.Count > 0)
                {
                    // Only one queued entry is started per finish; the rest wait for later
                    // finishes.
                    _queue.Dequeue()();
                }
            }
        }

        private void Reset()
        {
            _instance = null;

            if (_currencyUnits != null)
            {
                foreach (CurrencyUnit a in _currencyUnits)
                {
                    GameObject go = a.gameObject;
                    Destroy(go);
                }
            }
            _currencyUnits = null;
        }

		private void CreateCurrencyUnit()
		{
			_currencyUnits = new CurrencyUnit[_amount];
			for(int i = 0; i < _amount; i++)
			{
				// Each unit is parented under the secondary HUD. Its atlas is set after `Init`,
				// which has already chosen the sprite name.
				_currencyUnits[i] = new GameObject().AddComponent<CurrencyUnit>();
				_currencyUnits[i].transform.parent = ObjectManagerHub.Instance.DialogManager.GetHudSecondary().transform;
				_currencyUnits[i].Init(_currency, _start, _target, explodeDuration, startSpeed, maxSpeed, inertia);
				_currencyUnits[i]._icon.atlas = _iconAtlas;
			}
		}
	}
}
