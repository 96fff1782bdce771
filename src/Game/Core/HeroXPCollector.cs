/*
 * Turns spent souls into hero experience. It listens for inventory currency events and, for each
 * negative souls change, gives the active hero that much XP; spending 50 souls grants 50 XP.
 */
using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Game.Skill;
using UnityEngine;

namespace Game.Core
{
	public class HeroXPCollector : MonoBehaviour
	{
		private void Awake()
		{
			ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.AddListener<CurrencyEvent>(OnCurrencyAdded);
		}
		
		private void OnCurrencyAdded(CurrencyEvent e)
		{
			if (e.currencyType != CURRENCY_IDs.SOULS || e.amount >= 0)
			{
				return;
			}
			
			ObjectManagerHub.Instance.HeroManager.GetActiveHero().getHeroData().GainXP(-e.amount);
		}
	    
	    private void OnDestroy()
	    {
	        // Unsubscribes only while the hub still exists.
	        if(ObjectManagerHub.Instance != null)
	        {
				ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.RemoveListener<CurrencyEvent>(OnCurrencyAdded);
	        }
	    }
	}
}
