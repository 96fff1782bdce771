/*
 * Holds inspector-assigned tap-to-continue and skip buttons plus intro speeches.
 */
using UnityEngine;
using Common;


namespace Tutorial {
	public class TutorialSpeechUI : MonoBehaviour {

		public UIButton tapToContinue;
		public UIButton skip;

		public TutorialIntroSpeeches speeches;
	}
}
