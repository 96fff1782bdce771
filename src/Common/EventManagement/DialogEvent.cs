/*
 * Carries a dialog event type, held by the base class, together with a DIALOG_TYPE, the dialog's
 * GameObject and an optional message that defaults to empty; each is set once in the constructor
 * and returned by a getter.
 */
using UnityEngine;
using Common.EventManagement;

namespace Common.EventManagement
{
	public class DialogEvent : GameEventWithType<DialogEventType>
	{
		private DIALOG_TYPE dialogType;

		private GameObject dialogObject;

		private string message;

		public DialogEvent(DialogEventType eventType, DIALOG_TYPE dialogType, GameObject dialogObject, string message = "") : base(eventType)
		{
			this.dialogType = dialogType;
			this.dialogObject = dialogObject;
			this.message = message;
		}

		public DIALOG_TYPE GetDialogType()
		{
			return this.dialogType;
		}

		public GameObject GetDialogObject()
		{
			return this.dialogObject;
		}

		public string GetMessage()
		{
			return this.message;
		}
	}
}
