/*
 * Animates one flying currency icon that bursts outward in a random direction and then steers
 * toward a target. It finishes when it comes within 0.1 units of the target or after `maxLifeSpan`
 * seconds, whichever is first. On finishing it sets `IsDone`, adds 1 to the XP or skulls meter and
 * deactivates itself.
 */
namespace Common.UI.Elements
{
    using System;
    using Common.Item;
    using Common.ObjectManager;
    using Common.Util;
    using UnityEngine;

	public class CurrencyUnit : MonoBehaviour
    {
    	public UISprite _icon;
		public float explodeDuration = 0.5f;
		public float inertia = 1f;
		public float maxSpeed = 0.01f;
		public float maxLifeSpan = 5f;

		private Vector3 _velocity;
		private Vector3 _target;
		private bool _isDone;

		private CURRENCY_IDs _currencyId;
		private float _time = 0f;

		public bool IsDone {get{return _isDone;}}

		public void Init(CURRENCY_IDs currencyId, Vector3 start, Vector3 target, float explodeDuration, float startSpeed, float maxSpeed, float inertia)
		{
			if (_icon == null)
			{
				// A sprite is only added when none was assigned, and it is scaled to 75%.
				_icon = gameObject.AddComponent<UISprite>();
				_icon.MakePixelPerfect();
			    _icon.transform.localScale = Vector3.one * 0.75f;
			}

			_icon.spriteName = CurrencyUtil.GetCurrencyKey(currencyId);

		    _icon.RemoveFromPanel();
			// The high depth keeps the flying icon drawn above the HUD widgets around it.
			_icon.depth = 10000;

			// explode
			_velocity = new Vector3(UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f, UnityEngine.Random.value - 0.5f).normalized * startSpeed;
			_currencyId = currencyId;
			this.inertia = inertia;
			this.maxSpeed = maxSpeed;
			_target = target;
			transform.position = start;

            gameObject.layer = LayerMask.NameToLayer("UI3D");

		    // Caps the flight at `maxLifeSpan` seconds (5 by default), so the unit still reports
		    // done if it never reaches the target.
		    Invoker.Invoke(FinishAndDisable, maxLifeSpan);
		}

		void Update()
		{
            if (Vector3.Distance(transform.position, _target) <= 0.1f)
            {
                FinishAndDisable();
				return;
			}

			_time += Time.deltaTime;

			if(_time <= explodeDuration)
			{
				// explode phase
				if(_velocity.magnitude > 0.25f)
				{
					// Each frame removes the fraction `_time`/`explodeDuration` of the current
					// speed, so braking grows stronger as the phase goes on. Halfway through, the
					// speed halves in one frame. Braking stops once speed drops to 0.25 or below.
					_velocity = _velocity - (_velocity * (_time / explodeDuration));
				}
			}
			else
			{
				// seek
				Vector3 seek = (_target - transform.position).normalized * (1 / inertia);
				// Accelerates toward the target at 1/`inertia` units per second squared, capped at
				// `maxSpeed`. With the values passed by `CurrencyCollectAnimation` (`inertia`
				// 0.005 and `maxSpeed` 4), that is 200 units/s² with a top speed of 4.
				_velocity = Vector3.ClampMagnitude(_velocity + (seek * Time.deltaTime), maxSpeed);
			}

			transform.position = transform.position + (_velocity * Time.deltaTime);
		}

	    private void FinishAndDisable()
	    {
            _isDone = true;
            IncreaseMeter();
            gameObject.SetActive(false);
	    }

		private void IncreaseMeter()
		{
			QuantityMeter meter = null;
			// Only XP and skulls have a meter here; for other currencies the unit finishes without
			// adding to any meter.
			switch(_currencyId)
			{
			case CURRENCY_IDs.XP:
				meter = ObjectManagerHub.Instance.DialogManager.Quantities.GetMeter(QuantityFacade.Type.Xp);
				break;
			case CURRENCY_IDs.SKULLS:
				meter = ObjectManagerHub.Instance.DialogManager.Quantities.GetMeter(QuantityFacade.Type.Skulls);
				break;
			}

			if(meter != null)
			{
				meter.Value = meter.Value + 1;
			}
		}
	}
}
