/*
 * Handles a click that loads a named scene through the loading screen. Once the intro tutorial is
 * done, the click first fires funnel tracking events whose stage range matches. Then it either
 * goes straight to the scene or requires an active hero first.
 */
using System;
using Common.UI;
using Common.ObjectManager;
using Common.Util;
using Common.UI.Dialogs;
using Common.UI.Manager;
using Common.EventManagement;
using Tutorial;
using UnityEngine;

namespace UIManagement
{
	public class UISceneTrigger : MonoBehaviour
	{
		[Serializable]
		public class TrackingCondition
		{
			/// <summary>
			/// Each range is half-open, from largerEqual up to but not including lowerThan. With 2
			/// and 5, stages 2, 3 and 4 trigger; the default 0 and 0 never triggers.
			/// </summary>
			public int largerEqual = 0;
			public int lowerThan = 0;
			public FunnelTrackingEvent trackEvents = FunnelTrackingEvent.NOTHING;
		}

		public bool		checkCurrentHero;
		public String 	sceneName;
		public String 	message;
		public LoadingScreen.Mode loadingScreenMode;
		public TrackingCondition[] trackingConditions;

		private void OnClick()
		{
			ObjectManagerHub om = ObjectManagerHub.Instance;
			TutorialManager tm = om.TutorialManager;
			
			// Tracking is skipped until the intro is completed. Scene loading below does not
			// depend on it.
			if (tm.IsIntroCompleted())
			{
				ObjectManagerHub omT = ObjectManagerHub.Instance;
				TutorialManager tmT = omT.TutorialManager;
				TutorialValues tv = tmT.pTutorialValues;

				int introTut = tv.GetValue(TutorialValue.IntroTutorial);

				int stage = introTut;
				
				// Every matching condition fires, so overlapping ranges can trigger several events
				// for one click.
				foreach (TrackingCondition tc in trackingConditions)
				{
					if (stage >= tc.largerEqual && stage < tc.lowerThan)
					{
						tc.trackEvents.Trigger();
					}
				}
			}

			// When the hero check is on and there is no active hero, only a localized notice
			// appears and no scene loads.
			if (checkCurrentHero)
			{	
				ObjectManagerHub om1 = ObjectManagerHub.Instance;
				Common.Hero.HeroManager hrM = om1.HeroManager;
				Common.Hero.Hero hr = hrM.GetActiveHero();
				if(hr != null)
				{
					GotoScene();
				}
				else
				{
					GameObject girlAnimPopup1 = PopUpUtil.ShowLocalizedNotice();
				}
			}
			else
			{
				GotoScene();
				return;
			}
		}

		public void GotoScene()
		{
			LoadingScreen.Show(this.sceneName, this.message, this.loadingScreenMode);
		}
	}
}
