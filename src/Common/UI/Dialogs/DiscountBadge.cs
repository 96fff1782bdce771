/*
 * Shows a discount badge that hides itself when the discount is zero or less. When changeColor is
 * set, it also tints its fill by discount band.
 */
using UnityEngine;
using Common.Util;

namespace Common.UI.Dialogs
{
    public class DiscountBadge : MonoBehaviour
    {
        public bool changeColor = false;

        public UILabel discount;

        public UISprite fill;

        static Color highDiscountColor = Util.ColorUtil.FromRgb(122, 15, 1);
        static Color mediumDiscountColor = Util.ColorUtil.FromRgb(1, 74, 10);
        static Color lowDiscountColor = Util.ColorUtil.FromRgb(85, 1, 170);

        public void Set(int discount)
        {
            this.discount.text = Util.TextUtil.FormatFloatWithDigits(-discount, 0, 1, true);

            gameObject.SetActive(discount > 0);

            UpdateFill(discount);
        }

        private void UpdateFill(int discount)
        {
            if (!changeColor)
                return;

            Color c;
            // Bands are checked from the highest down. For example, 60 or 50 gives the high color,
            // 30 gives the medium color, and 10 gives the low color.
            if (discount >= 50)
            {
                c = highDiscountColor;
            }
            else if (discount >= 25)
            {
                c = mediumDiscountColor;
            }
            else
            {
                c = lowDiscountColor;
            }

            fill.color = c;
        }
    }
}
