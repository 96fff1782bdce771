/*
 * On start, checks the IntroTutorial value against a half-open range. Inside it, the component
 * activates the tutorial, adds its action keys and fires its tracking events; outside it, the
 * listed objects are deactivated.
 */
using UnityEngine;

namespace Tutorial{
	public class TutorialValueTrigger : MonoBehaviour {

		public int largerEqual, lowerThan;
		public GameObject[] elseDeactivate;
		public ActionKey[] triggers;
		public FunnelTrackingEvent[] trackingEvents; 

		void Start () {
			int v = Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.pTutorialValues.GetValue(TutorialValue.IntroTutorial);
			// Example: largerEqual 10 and lowerThan 20 fire for values 10 through 19, while 20
			// takes the else branch.
			if(v >= largerEqual && v < lowerThan){
				Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.SetActive(true);
				foreach(ActionKey key in triggers){
					Common.ObjectManager.ObjectManagerHub.Instance.TutorialManager.AddActiveKey(key);
				}
				foreach(FunnelTrackingEvent trackingEvent in trackingEvents){
					trackingEvent.Trigger();
				}
			}else{
				foreach(GameObject go in elseDeactivate){
					go.SetActive(false);
				}
			}			
		}
	}
}
