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
			CustomERPCampaignKPI.Instance.GetEventDispatcher().AddListener<CurrencyEvent>(OnCurrencyAdded);
		}
		
		private void OnCurrencyAdded(CurrencyEvent e)
		{
			// Only soul spending charges the skill, by exactly the amount spent.
			if (e.CurrencyType != CURRENCY_IDs.SOULS || e.TransactionType != CurrencyEvent.Type.REMOVE)
			{
				return;
			}
			
			ObjectManagerHub.Instance.Game.GetPlayerSkillController().GetSkillQController().AddToSkillAmount(e.Amount);
		}
	    
	    private void OnDestroy()
	    {
	        // Listener removal is skipped once the hub is gone.
	        if(ObjectManagerHub.Instance != null)
	        {
				CustomERPCampaignKPI.Instance.GetEventDispatcher().RemoveListener<CurrencyEvent>(OnCurrencyAdded);
	        }
	    }
	}
}
