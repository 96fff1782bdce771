/*
 * Plain holder for a pickup's loot, its two display texts and its reward object.
 */
using Common.Material;
using UnityEngine;

namespace Common.UI.Dialogs
{
    public class GenericPickupData
    {
        public Loot loot;
        public string primaryText;
        public string secondaryText;
        public GameObject rewardObject;
    }
}
