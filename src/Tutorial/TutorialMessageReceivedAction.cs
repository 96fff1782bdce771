/*
 * Moves the tutorial on once TutorialUtil reports no dungeon first-time reward. The check runs on
 * activation and again on each message event while the listener is registered. When it passes,
 * valueSet is applied, each key in deactivateActions is removed and followAction is added.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;

namespace Tutorial
{
	public class TutorialMessageReceivedAction : TutorialAction
	{
		public ActionKey followAction;
		public ActionKey[] deactivateActions;
		public TutorialValueSet valueSet;
		
		protected override void SetActive(bool active)
		{
			base.SetActive(active);
			
			if(active)
			{
				ObjectManagerHub.Instance.MessageManager.Dispatcher.AddListener<MessageEvent>(OnMessageEvent);
				ValidateMessages();
			}
			else
			{
				ObjectManagerHub.Instance.MessageManager.Dispatcher.RemoveListener<MessageEvent>(OnMessageEvent);
			}
		}
		
		private void OnMessageEvent(MessageEvent e)
		{
			ValidateMessages();
		}
		
		private void ValidateMessages()
		{
			bool areNewMessages = TutorialUtil.HasDungeonFirstTimeReward();
			if(!areNewMessages)
			{
				ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(valueSet);
				
				foreach(ActionKey a in deactivateActions)
				{
					ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(a);
				}
				
				ObjectManagerHub.Instance.TutorialManager.AddActiveKey(followAction);
			}
		}
	}
}
