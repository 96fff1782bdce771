/*
 * Fits a QuantitiesView's layout to the top dialog whenever the UIManager reports a dialog being
 * activated, deactivated, spawned or destroyed. Each relayout asks QuantitiesViewHelper for the
 * gold, imbuing, fates, souls and equip layouts. On the outside dartboard dialog in a dungeon
 * level, it also waits for the view's next new-elements event so it can turn on upgrade buttons
 * once. Release detaches both listeners.
 */
using Common.EventManagement;
using UIManagement;

namespace Common.UI.Elements {
public class QuantitiesConfig
{
    QuantitiesView m_Widget;
    UIManager m_UIManager;
    bool m_IgnoreDialogs;
    
    public QuantitiesConfig(QuantitiesView widget, UIManager manager)
    {
        m_Widget = widget;
        m_UIManager = manager;
        IgnoreDialogs = false;
        
        // The dispatcher holds the listener, so the finalizer can't run before Release removes it.
        m_UIManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
	}
    
	public bool IgnoreDialogs
	{
		get
		{
			return m_IgnoreDialogs;
		}
		set
		{
			m_IgnoreDialogs = value;
		}
	}

    /// <summary>
    /// Events whose dialog type the helper marks invalid are ignored, and any other event type
    /// falls through the switch with no effect.
    /// </summary>
    public void OnDialogEvent(DialogEvent evt)
    {
        if (QuantitiesViewHelper.IsInvalid(evt.GetDialogType()))
        {
            return;
        }

        switch (evt.EventType)
        {
            case DialogEventType.Activated:
            case DialogEventType.Deactivated:
            case DialogEventType.Spawned:
            case DialogEventType.Destroyed:
                RefreshDialogLayout();
                break;
        }
    }

    public void RefreshDialogLayout()
    {
		// While IgnoreDialogs is true, every relayout is skipped, including those triggered by
		// dialog events; it starts false.
		if(IgnoreDialogs)
		{
			return;
		}
        var activeDialog = m_UIManager.GetTopDialogType();
        if (!QuantitiesViewHelper.IsInvalid(activeDialog))
        {
            LayoutForDialog(activeDialog);
        }
    }

    private void LayoutForDialog(DIALOG_TYPE dialog)
    {
        m_Widget.SetLayout(
            QuantitiesViewHelper.GetGoldLayout(dialog),
            QuantitiesViewHelper.GetImbuingLayout(dialog),
            QuantitiesViewHelper.GetFatesLayout(dialog),
			QuantitiesViewHelper.GetSoulsLayout(dialog),
			QuantitiesViewHelper.GetEquipLayout(dialog)
            );
        // In any other case the pending listener is removed, so the one-shot meter setup only runs
        // while this layout is current.
        if (dialog == DIALOG_TYPE.DARTBOARD_OUTSIDE_DIALOG && Common.Util.DungeonUtil.IsDungeonLevel())
        {
            Events.Instance.AddListener<QuantitiesViewEvent>(UpdateSoulsDisplayOnNewElementCreated);
        }
        else
        {
            Events.Instance.RemoveListener<QuantitiesViewEvent>(UpdateSoulsDisplayOnNewElementCreated);
        }
    }

    private void UpdateSoulsDisplayOnNewElementCreated(QuantitiesViewEvent evt)
    {
        // The handler removes itself on the first new-elements event, so the meters are set up
        // once per registration.
        if (evt.EventType == QuantitiesViewEventType.NewElementsCreated)
        {
            Events.Instance.RemoveListener<QuantitiesViewEvent>(UpdateSoulsDisplayOnNewElementCreated);
            var soulMeter = m_Widget.GetMeter(QuantityFacade.Type.Souls);
            if (soulMeter != null)
            {
                soulMeter.ShowUpgradeButtonIfFull = true;
            }
            var fateMeter = m_Widget.GetMeter(QuantityFacade.Type.Gold);
            if (fateMeter != null)
            {
                fateMeter.ShowUpgradeButtonIfFull = true;
            }
        }
    }

    public void Release()
    {
        m_UIManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
        Events.Instance.RemoveListener<QuantitiesViewEvent>(UpdateSoulsDisplayOnNewElementCreated);
    }

    ~QuantitiesConfig()
    {
        m_UIManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
    }
}
}
