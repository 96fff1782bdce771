/*
 * While active, switches the crafting view model to tutorial recipe requests and waits for it to
 * reach the Result state. It then restores normal requests, activates the result keys and fires a
 * tracking event.
 */
using Common.UI;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Common.EventManagement;
using Common.UI.NGUI;
using Village.UI;



namespace Tutorial
{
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
			// Unsubscribing here makes the step fire only once, even if Result is reached again
			// before deactivation.
			viewModel.useTutorialRecipeRequest = false;
			viewModel.onStateChanged -= OnStateChanged;

			foreach(ActionKey key in onCraftingResults)
				ObjectManagerHub.Instance.TutorialManager.AddActiveKey(key);

			onCraftingEvent.Trigger();
		}
	}
}
}
