/*
 * Starts a device login when the scene runs, then removes this component.
 */
using UnityEngine;

namespace Login
{
	public class GateKeeper : MonoBehaviour
	{
		void Start ()
		{
			new DeviceLogin ();

			Destroy (this);
		}
	}
}
