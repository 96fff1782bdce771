/*
 * Narrows the message list to one message type while the TutorialMessageProcessed flag is unset.
 * On activation it stops scrolling and listens for message events. It disables the buttons of
 * every message whose type is not messageType and aims the hint pointer at the button of the first
 * matching message. When a matching message reports Processed, the flag is set, the pointer is
 * hidden, scrolling resumes and three achievement keys are removed. ValidateButtons runs again
 * after every message event. Once the flag is set it enables all buttons.
 */
using UnityEngine;
using Common.UI;
using Common.Messaging;
using Common.EventManagement;
using Common.UI.NGUI;
using Common.Util;
using Common.ObjectManager;

namespace Tutorial
{
    public class TutorialMessageAction : TutorialAction
    {
		public TutorialValueSet[] valueSets;
		public UIScrollView scrollView;
		
		private HintPointer pointer;
		private Transform pointTarget;
		
		public MessageUtil.MessageType messageType;
		
		protected override void SetActive(bool active)
		{
			// Once the message tutorial is done, SetActive returns before base.SetActive, so
			// activation is skipped and deactivation only drops the message listener.
			if(ObjectManagerHub.Instance.TutorialManager.GetFlag(Flag.TutorialMessageProcessed))
			{
				if(!active)
				{
					RemoveListeners();
				}
				return;
			}
			
			if(active)
			{
				scrollView.enabled = false;
				ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>(OnMessageEvent);
				ValidateButtons();
			}
			else
			{
				scrollView.enabled = true;
				ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(OnMessageEvent);
				ValidateButtons();
			}
			
			base.SetActive(active);
			
			if(active)
			{
				if(!ObjectManagerHub.Instance.TutorialManager.GetFlag(Flag.TutorialMessageProcessed))
				{
					// The pointer is placed only after base.SetActive has run.
					UpdatePointer();
				}
			}
		}
		
		
		/// <summary>
		/// Walks the messages held by this object's MessageViewModel and stops at the first one of
		/// messageType. If that message has a UIAdvancedButton, the HintPointer under pointObject
		/// targets it. A matching message without a button still ends the search, so pointObject is
		/// hidden and the failure is logged.
		/// </summary>
		private void UpdatePointer()
		{
			bool pointed = false;
			
			if(null != gameObject)
			{
				MessageViewModel m = gameObject.GetComponent<MessageViewModel>();
				foreach(MessageReference r in m.GetMessages().Values)
				{
					Message msg = r.GetMessage();
					// Logs each visited message's type and its createdName and describerKey data.
					Debug.Log(msg.GetMessageType() + "-" + msg.GetData<string>("createdName") + "-" + msg.GetData<string>("describerKey"));
					if(IsNeededMessage(r.GetMessage()))
					{
						
						UIAdvancedButton b = r.gameObject.GetComponentInChildren<UIAdvancedButton>();
						if(null != b)
						{
							pointer = pointObject.GetComponentInChildren<HintPointer>();
							pointTarget = b.transform;
							
							pointer.SetTarget(pointTarget);
							pointed = true;
						}
						
						break;
					}
				}
			}
			
			if(!pointed)
			{
				Logger.Log("Cannot find collider for tutorial pointer on " + gameObject, LoggerCategory.NO_CATEGORY);
			}
			
			pointObject.SetActive(pointed);
		}
		
		
		protected override void BeforeUnregister()
		{
			// Removing its own key when unregistered keeps the step from staying active.
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
		}
		
		private bool IsNeededMessage(Message msg)
		{
			return msg.GetMessageType() == messageType;
		}
		
		private void ValidateButtons()
		{
			MessageReference[] messages = scrollView.GetComponentsInChildren<MessageReference>();
			
			foreach(MessageReference msgRef in messages)
			{
				ObjectManagerHub om = ObjectManagerHub.Instance;
				TutorialManager tm = om.TutorialManager;
				
				bool isInTutorialMode = !tm.GetFlag(Flag.TutorialMessageProcessed);
				// While the flag is unset, a message of another type gets disable = true and all
				// its buttons are switched off. Once the flag is set, disable is false for every
				// message.
				bool disable = isInTutorialMode && !IsNeededMessage(msgRef.GetMessage());
				
				UIAdvancedButton[] buttons = msgRef.GetComponentsInChildren<UIAdvancedButton>();
				foreach(UIAdvancedButton b in buttons)
				{
					b.isEnabled = !disable;
				}
			}
		}
		
		private void RemoveListeners()
		{
			ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(OnMessageEvent);
		}
		
		private void ReenableScrolling()
		{
			if(null != scrollView)
			{
				scrollView.enabled = true;
			}
		}
		
		/// <summary>
		/// Removes the three achievement keys, applies every value set in order, and only then
		/// removes this action's own key.
		/// </summary>
		private void GotoNextTutorialStep()
		{
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.AchievementsLeave);
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.AchievementsKlickReward);
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.AchievementsKlickIcon);
			
			foreach(TutorialValueSet valueSet in valueSets)
			{
				ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(valueSet);
			}
			
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);
		}
		
		
		private void OnMessageEvent(MessageEvent e)
		{
			if(IsNeededMessage(e.message))
			{
				if(e.EventType == MessageEventType.Processed)
				{
					// Setting this flag makes later SetActive calls return early, and it makes
					// ValidateButtons enable all buttons.
					ObjectManagerHub.Instance.TutorialManager.SetFlag(Flag.TutorialMessageProcessed, true);
					if(null != pointObject)
					{
						pointObject.SetActive(false);
					}
					if(null != scrollView)
					{
						scrollView.enabled = true;
					}
					
					ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.AchievementsLeave);
					ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.AchievementsKlickReward);
					ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.AchievementsKlickIcon);
					
					if(null != inactiveActions)
					{
						inactiveActions.Clear();
					}
				}
			}

			
			// Runs for every message event, matching or not, so button states follow the list as
			// it changes.
			ValidateButtons();
		}
	}
}
