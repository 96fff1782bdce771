using Common.Calc;
using Common.Entity.Calc;
using Common.UI;
using Common.Item;
using Common.ObjectManager;
using Common.Matching;
using Common.Util.View;
using Common.Util;
using Common.EventManagement;
using Common.Entity;
using Common.Matching.Events;
using Common.Entity.Match;
using Common.Util.Notification;
using Common.Idle;
using Common.StatSystem;
using Common.Monster;
using Common.Worker;
using Common.Worker.Calc;
using Common.Helpers;
using Common.UI.NGUI;
using Storm;
using Common.Entity.Idle;
using GameUtil;
using Common.VC;
using Common.VC.UI;
using DarkMatter;
using Village.UI;
using Common.Entity.Calc.Conversion;



namespace Tutorial
{
/// <summary>
/// While active, it makes the crafting view use the tutorial recipe request. When the view reaches
/// its result state, it activates follow-up keys and fires a funnel event.
/// </summary>
public class TutorialCraftingResultAction : TutorialAction
{
	public Village.UI.CraftingViewModel viewModel;
	public ActionKey[] onCraftingResults;
	public FunnelTrackingEvent onCraftingEvent;

	protected override void SetActive(bool active)
	{
		base.SetActive(active);
		if(active)
		{
			viewModel.useTutorialRecipeRequest = true;
			viewModel.onStateChanged += OnStateChanged;
		}
		else
		{
			viewModel.useTutorialRecipeRequest = false;
			viewModel.onStateChanged -= OnStateChanged;
		}
	}
	private void OnStateChanged(CraftingState newState)
	{
		if(newState == CraftingState.Result)
		{
			// Unhooks as soon as Result is reached, so a later Result cannot re-add keys or
			// re-fire the event. The later SetActive(false) repeats the -=, which is a no-op for
			// an absent delegate.
			viewModel.useTutorialRecipeRequest = false;
			viewModel.onStateChanged -= OnStateChanged;

			foreach(ActionKey key in onCraftingResults)
				ObjectManagerHub.tutorial.AddActiveKey(key);

			onCraftingEvent.Trigger();
		}
	}
}
}
