using UnityEngine;

namespace UIManagement
{
	/// <summary>
	/// One link of a dialog's call chain: the open dialog that called, and the object of it that
	/// made the call.
	/// </summary>
	public class Caller
	{
		public DIALOG_TYPE type;

		public GameObject caller;

		public Caller(DIALOG_TYPE type, GameObject caller)
		{
			this.type = type;
			this.caller = caller;
		}
	}
}
