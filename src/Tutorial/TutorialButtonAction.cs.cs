/*
 * While active, listens for clicks on one UI button; each click writes the configured tutorial
 * values, removes then adds tutorial action keys, and fires a tracking event.
 */
using Common.ObjectManager;
using Common.UI;
using Common.UI.NGUI;
using Common.Util;
using Common.Item;
using Game.Util;
using UnityEngine;
using System.Reflection;



namespace Tutorial
{
	public class TutorialButtonAction : TutorialAction
{
	private EventDelegate _onClickDelegate;

	public UIButton button;
	public TutorialValueSet[] valueSets;
	public FunnelTrackingEvent trackEvent;

	public ActionKey[] deactivateActions;
	public ActionKey[] activateActions;


	protected override void SetActive(bool active)
	{
		base.SetActive(active);
		// The delegate returned on activation is kept so deactivation removes exactly that
		// registration; if none was ever added, nothing is removed.
		if(active)
			_onClickDelegate = EventUtil.AddDelegate(button.onClick, this, "OnButtonClicked");
		else if(_onClickDelegate != null)
			EventUtil.RemoveDelegate(button.onClick, _onClickDelegate);
	}

	/// <summary>
	/// SetActive binds this handler by the name string "OnButtonClicked", so the method name must
	/// match that string.
	/// </summary>
	[Common.Obfuscation.DoNotRename]
	void OnButtonClicked()
	{
		if(valueSets != null)
		{
			foreach(TutorialValueSet v in valueSets)
				ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(v);
		}

		foreach(ActionKey key in deactivateActions)
			ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(key);

		foreach(ActionKey key in activateActions)
			ObjectManagerHub.Instance.TutorialManager.AddActiveKey(key);

		trackEvent.Trigger();
	}
}
}
