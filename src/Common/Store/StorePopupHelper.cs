/*
 * A Unity component whose two methods each forward to a ToyUtil notice call.
 */
using UnityEngine;
using Common.Util;

namespace Common.Store
{
    public class StorePopupHelper : MonoBehaviour
    {
        public void ShowActSettlement()
        {
            ToyUtil.SendRewardNotice();
        }
       
        public void ShowCommTransation()
        {
            ToyUtil.SendSecondNotice();
        }
    }
}
