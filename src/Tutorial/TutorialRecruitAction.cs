/*
 * While active, this step listens for recruits on the KeepUIViewModel on the same object. Each
 * recruit applies every value set in onRecruiteSets in order. The recruited hero's data is not
 * used.
 */
using UnityEngine;
using Village.UI;
using Common.ObjectManager;

namespace Tutorial
{
    public class TutorialRecruitAction : TutorialAction
    {
		public TutorialValueSet[] onRecruiteSets;
		
		protected override void SetActive(bool active)
		{
			base.SetActive(active);
			
			if(active)
			{
				GetComponent<KeepUIViewModel>().onRecruited += RecruitedEvent;
			}
			else
			{
				GetComponent<KeepUIViewModel>().onRecruited -= RecruitedEvent;
			}
		}
		
		private void RecruitedEvent(Common.Hero.HeroData heroData)
		{
			foreach(TutorialValueSet valueSet in onRecruiteSets)
			{
				ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(valueSet);
			}
		}
	}
}
