using UnityEngine;

namespace Tutorial {
	/// <summary>
	/// Holds a content reference. It has no behaviour of its own.
	/// </summary>
	public class DebugNextUIControl : MonoBehaviour {
	
		public GameObject content;
	
		// Use this for initialization
		void Start () {
	
		}
	
	}
}
