/*
 * Deactivates its GameObject whenever it is enabled while the current quality level is below
 * minimumLevel, comparing the enums' numeric values.
 */
using UnityEngine;

namespace Game.Core {
	public class QualityLevelThreshold : MonoBehaviour {
        public QualityManager.QualityLevel minimumLevel = QualityManager.QualityLevel.MediumQuality;

		void OnStart () {
			// Disable gameobject if below set quality level
			OnEnable();
		}
		
		void OnEnable () {
			if (QualityManager.qualityLevel < minimumLevel) {
                gameObject.SetActive(false);
            }
		}
	}
}
