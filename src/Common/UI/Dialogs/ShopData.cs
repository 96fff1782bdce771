/*
 * Carries a ShopAndState on a dialog object. ShopViewModel reads it in InitViewModel through the
 * explicit IData interface.
 */
using UnityEngine;
using Common.Shop;
using Common.UI.Manager;

namespace Common.UI.Dialogs
{
    public class ShopData : MonoBehaviour, IData<ShopAndState>
    {
        ShopAndState shopState;

        void IData<ShopAndState>.SetData(ShopAndState data)
        {
            shopState = data;
        }

        ShopAndState IData<ShopAndState>.GetData()
        {
            return shopState;
        }

        public ShopViewModel.State GetState()
        {
            return shopState.GetState();
        }
    }
}
