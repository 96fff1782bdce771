/*
 * Holds a shop, the view state to open it in and an optional starting tab. A tab of -1 means no
 * tab was requested, and no setters exist.
 */
using UnityEngine;
using Common.Shop;

namespace Common.UI.Dialogs
{
    public class ShopAndState
    {
        Shop.Shop shop;
        ShopViewModel.State state;

        int tab = -1;

        public ShopAndState(ShopViewModel.State state, Shop.Shop shop, int tab = -1)
        {
            this.shop = shop;
            this.state = state;
            this.tab = tab;
        }

        public Shop.Shop GetShop()
        {
            return shop;
        }

        public ShopViewModel.State GetState()
        {
            return state;
        }

        public int GetTab()
        {
            return tab;
        }
    }
}
