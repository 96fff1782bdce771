using Common.EventManagement;
using Common.ObjectManager;
using Tutorial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TutorialTests
	{
		[Fact]
		public void DialogTriggerOfTheActiveStepSetsItsValueAndHandsOverToTheNextStep()
		{
			Engine.Reset();
			PlayerPrefs.DeleteAll();
			ObjectManagerHub hub = new GameObject("Hub").AddComponent<ObjectManagerHub>();
			TutorialManager tutorial = hub.TutorialManager;

			TutorialAction welcome = new GameObject("Welcome").AddComponent<TutorialAction>();
			welcome.key = ActionKey.VillageIntroLock;
			welcome.dialogTriggerActions = new[] { new TutorialAction.DialogTriggerAction {
				dialogType = DIALOG_TYPE.SET_USERNAME_DIALOG,
				eventType = DialogEventType.Destroyed,
				conditions = new[] { new TutorialCondition { valueType = TutorialValue.IntroTutorial, compareType = CompareType.Lower, value = 15 } },
				resultSets = new[] { new TutorialValueSet { valueType = TutorialValue.IntroTutorial, value = 15 } },
				resultActions = new[] { ActionKey.VillageHeroRecruitIntro },
				deactivateActions = new[] { ActionKey.VillageIntroLock } } };
			TutorialAction recruit = new GameObject("Recruit").AddComponent<TutorialAction>();
			recruit.key = ActionKey.VillageHeroRecruitIntro;
			Engine.Frame();

			tutorial.AddActiveKey(ActionKey.VillageIntroLock);
			Assert.False(welcome.IsActive);
			tutorial.SetActive(true);
			tutorial.AddActiveKey(ActionKey.VillageIntroLock);
			Assert.True(welcome.IsActive);

			hub.DialogManager.Dispatcher.Dispatch(new DialogEvent(DialogEventType.Spawned, DIALOG_TYPE.SET_USERNAME_DIALOG, null));
			Assert.True(welcome.IsActive);
			hub.DialogManager.Dispatcher.Dispatch(new DialogEvent(DialogEventType.Destroyed, DIALOG_TYPE.SET_USERNAME_DIALOG, null));

			Assert.False(welcome.IsActive);
			Assert.True(recruit.IsActive);
			Assert.Equal(15, tutorial.pTutorialValues.GetValue(TutorialValue.IntroTutorial));

			// The condition (below 15) no longer holds, so the trigger does nothing a second time.
			tutorial.AddActiveKey(ActionKey.VillageIntroLock);
			hub.DialogManager.Dispatcher.Dispatch(new DialogEvent(DialogEventType.Destroyed, DIALOG_TYPE.SET_USERNAME_DIALOG, null));
			Assert.True(welcome.IsActive);

			tutorial.SetActive(false);
			Assert.False(recruit.IsActive);
			Assert.Empty(tutorial.GetActiveKeys());
		}
	}
}
