/*
 * PopUpDataRef carries a PopUpData on a dialog object. PopUpViewModel reads it in InitViewModel to
 * set texts, build one button per ButtonData and run the open, close and back hooks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Common.UI.Dialogs
{
		public class PopUpDataRef: MonoBehaviour, Common.UI.Manager.IData<PopUpData>
		{
				public PopUpData data;

				public void SetData (PopUpData data)
				{
						this.data = data;
				}

				public PopUpData GetData ()
				{
						return data;
				}
		}

		[Serializable]
		public class PopUpData
		{
				public string header;
				public string text;
				/// <summary>
				/// When true, the text is passed through LocaUtil.Localize; when false it is shown
				/// as given.
				/// </summary>
				public bool localize = true;
				public bool closeOnBgClick;
				public List<ButtonData> buttons = new List<ButtonData> ();
				/// <summary>
				/// Methods named here are called on this target through Invoke with no delay, on
				/// open and when the dialog is destroyed.
				/// </summary>
				public MonoBehaviour invokeTarget;
				public string invokeFunctionOnOpen;
				public string invokeFunctionOnClose;
				public EventDelegate.Callback onOpen;
				public EventDelegate.Callback onClose;
				public EventDelegate.Callback onHistoryBack;
				/// <summary>
				/// Added to the depth of every panel of the dialog when not zero.
				/// </summary>
				public int panelDepthOffset;
		}

		[Serializable]
		public class ButtonData
		{
				public GameObject buttonPrefab;
				public string caption;
				public EventDelegate.Callback onButtonClick;
				public bool closeOnClick;
				public bool localize = true;
				public MonoBehaviour invokeTarget;
				public string invokeFunction;
		}
}
