/*
 * Waits for a story quest reward message to be processed, then records tutorial values and swaps
 * the active tutorial keys. If the restart key is active afterwards, it asks the village tutorial
 * control to re-trigger the matching tutorial actions.
 */
using UnityEngine;
using Common.Item;
using Common.ObjectManager;
using Common.UI;
using Common.Messaging;
using Common.Util;
using Common.EventManagement;


namespace Tutorial
{
public class TutorialClaimQuestAction : TutorialAction
{
	public ActionKey[] onSuccessDeactivate;
	public ActionKey[] onSuccessActivate;
	public ActionKey restartOnAction;
	public TutorialValueSet[] onSuccessSets;

	protected override void SetActive(bool active)
	{
		base.SetActive(active);
		if(active)
			Events.Instance.AddListener<MessageEvent>(OnMessageEvent);
		else
			Events.Instance.RemoveListener<MessageEvent>(OnMessageEvent);
	}
	private void OnMessageEvent(MessageEvent e)
	{
		Common.Messaging.Message message = e.message;

		// Other message types, and reward messages at any stage other than Processed, are ignored.
		if(message.GetMessageType() == MessageUtil.MessageType.StoryQuestReward)
		{
			if(e.EventType == MessageEventType.Processed)
			{
				foreach(TutorialValueSet v in onSuccessSets)
					ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(v);

				foreach(ActionKey key in onSuccessDeactivate)
					ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);

				foreach(ActionKey key in onSuccessActivate)
					ObjectManagerHub.Instance.TutorialManager.AddActiveKey(key);

				// This check runs after the keys are swapped, so a key added by onSuccessActivate
				// can itself cause the restart.
				bool result = ObjectManagerHub.Instance.TutorialManager.IsKeyActive(restartOnAction);
				if(result)
					tutorialVillageControl.TriggerAppropriateTutorialActions();
			}
		}
	}
}
}
