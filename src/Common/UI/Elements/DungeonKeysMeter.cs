/*
 * A quantity meter for the dungeon keys with a countdown to the next restored key and a wide plus
 * button that opens the consumables dialog. The countdown lives in _nextRestoreTime, a whole
 * second on the unscaled clock that ResetTimer sets from the inventory after each quantity event
 * and each value refresh. Every frame Update refreshes the values once that second arrives and
 * then re-runs DoLayout, which anchors the fill, plus button and labels to the meter's alignment.
 */
using System;
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;

namespace Common.UI.Elements
{
    public class DungeonKeysMeter : QuantityMeter
    {
        private UILabel _timerLabel;
        private BoxCollider _plusCollider;
        /// <summary>
        /// Second of Time.unscaledTime at which the next key is due; int.MaxValue when the
        /// inventory has no dungeon keys, so the countdown never ends.
        /// </summary>
        private int _nextRestoreTime = 0;

        public DungeonKeysMeter()
        {
        }

        protected override void Awake()
        {
            base.Awake();
            // The meter of the dungeon keys.
            quantity = new QuantityFacade(QuantityFacade.Type.Torches);
            _timerLabel = transform.Find("Timer Label").GetComponent<UILabel>();
            _plusCollider = plus.GetComponent<BoxCollider>();
            // The centre is moved by half the width, so the 156 by 60 collider reaches rightward
            // from the plus object's origin instead of sitting centred on it.
            _plusCollider.size = new Vector3(156, 60, 1);
            _plusCollider.center = new Vector3(_plusCollider.size.x / 2f, 0, 0);
        }

        public override void DoLayout()
        {
            // The plus button and the timer show only while the meter is not full.
            showPlusButton = Value != maxValue;
            
            base.DoLayout();

            const int plusSize = 161;

			// Left alignment pins the fills 5 units in from the left edge and the plus button from
			// -2 to 161 there; the other branch mirrors this on the right edge and flips the plus
			// sprite.
			if (alignment == Alignment.Left)
			{
				fill.leftAnchor.relative = fillPrevious.leftAnchor.relative = 0;
				fill.rightAnchor.relative = fillPrevious.rightAnchor.relative = 0;
				fill.leftAnchor.absolute = fillPrevious.leftAnchor.absolute = 5;

                if (showPlusButton)
                {
					plus.leftAnchor.relative = 0;
					plus.rightAnchor.relative = 0;
					plus.leftAnchor.absolute = -2;
					plus.rightAnchor.absolute = plusSize;
					plus.flip = UIBasicSprite.Flip.Nothing;
                }
            }
            else
            {
				fill.leftAnchor.relative = fillPrevious.leftAnchor.relative = 1;
				fill.rightAnchor.relative = fillPrevious.rightAnchor.relative = 1;
				fill.rightAnchor.absolute = fillPrevious.rightAnchor.absolute = -5;

                if (showPlusButton)
                {
					plus.leftAnchor.relative = 1;
					plus.rightAnchor.relative = 1;
					plus.leftAnchor.absolute = -plusSize;
					plus.rightAnchor.absolute = 2;

					plus.flip = UIBasicSprite.Flip.Horizontally;
                }
            }

            // The labels go to the edge opposite the fill's start; with left alignment the timer
            // sits 82 to 150 units in from the right edge.
            if (alignment == Alignment.Left)
            {
				label.pivot = UIWidget.Pivot.Center;
				_timerLabel.pivot = UIWidget.Pivot.BottomRight;

                label.leftAnchor.relative = 1;
                label.rightAnchor.relative = 1;
                _timerLabel.leftAnchor.relative = 1;
                _timerLabel.rightAnchor.relative = 1;

                label.leftAnchor.absolute = -48;
				label.rightAnchor.absolute = -8;
                _timerLabel.leftAnchor.absolute = -150;
                _timerLabel.rightAnchor.absolute = -82;
            }
            else
            {
				label.pivot = UIWidget.Pivot.Center;
				_timerLabel.pivot = UIWidget.Pivot.BottomLeft;

                label.leftAnchor.relative = 0;
                label.rightAnchor.relative = 0;
                _timerLabel.leftAnchor.relative = 0;
                _timerLabel.rightAnchor.relative = 0;

				label.rightAnchor.absolute = 48;
                label.leftAnchor.absolute = 8;
				_timerLabel.rightAnchor.absolute = 150;
                _timerLabel.leftAnchor.absolute = 82;
            }

            _timerLabel.enabled = showPlusButton;
        }

        public override void RefreshValues()
        {
            base.RefreshValues();
			ResetTimer();
        }

        protected override void Update()
        {

            int currentTime = Mathf.FloorToInt(Time.unscaledTime);
            // Reaching the due second refreshes the values, and that sets a new due second;
            // int.MaxValue never gets here.
            int previousCheck = _nextRestoreTime - currentTime;
            if (previousCheck <= 0)
            {
                RefreshValues();
            }

            base.Update();
            DoLayout();
        }

        protected override void FormatLabelText()
        {	        
			if (showMaxValue && maxValue != int.MaxValue)
                label.text = TextUtil.FormatRatio(Mathf.RoundToInt(currentValueInternal), maxValue);
            else
                label.text = TextUtil.FormatInteger(Mathf.RoundToInt(currentValueInternal));


			if (Value != maxValue)
			{

				int currentTime = Mathf.FloorToInt(Time.unscaledTime);
				int previousCheck = _nextRestoreTime - currentTime;

				// Example: due at second 130 and now 55 gives 75 seconds, shown as 1:15.
				TimeSpan timeSpan = new TimeSpan(0, 0, previousCheck);
				_timerLabel.text = String.Format("{0}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);

			}
			else
			{
				   _timerLabel.text = string.Empty;
			}
        }

        protected override void OnQuantityEvent(QuantityEvent e)
        {
            base.OnQuantityEvent(e);
            ResetTimer();

        }

        private void ResetTimer()
        {
			int currentTime = Mathf.FloorToInt(Time.unscaledTime);
            if ( ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys() != null )
            {
				// The floored unscaled time is added to the time until the next key, so the
				// countdown keeps running while the time scale changes.
				_nextRestoreTime = Mathf.FloorToInt(ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys().GetTimeUntilNextKey() + currentTime);
            }
            else
            {
				_nextRestoreTime = int.MaxValue;
            }
        }

        protected override void OnShopRequested(UIMeterEvent e)
        {
			DungeonKeysUtil.ShowConsumablesDialog(gameObject);
        }
    }

}
