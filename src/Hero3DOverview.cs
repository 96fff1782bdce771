/*
 * Switches the hero overview between two groups of objects using the open-attributes and
 * close-attributes buttons. Opening deactivates openObjects and activates closedObjects, and
 * closing reverses this.
 */
using Common.UI.Dialogs;
using Common.Util;
using System.Collections.Generic;
using UnityEngine;

public class Hero3DOverview : MonoBehaviour
{
    public HeroDisplayChooser chooser;
    public UIButton openAttributes;
    public UIButton closeAttributes;
    public List<GameObject> openObjects;
    public List<GameObject> closedObjects;

    private void OnCloseAttributes()
    {
        this.ToggleObjects(true);
    }

    private void OnOpenAttributes()
    {
        this.ToggleObjects(false);
    }

    private void Start()
    {
        EventDelegate.Add(this.openAttributes.onClick, new EventDelegate.Callback(this.OnOpenAttributes));
        EventDelegate.Add(this.closeAttributes.onClick, new EventDelegate.Callback(this.OnCloseAttributes));
    }

    /// <summary>
    /// True activates openObjects and deactivates closedObjects, so exactly one group is shown
    /// after each click.
    /// </summary>
    private void ToggleObjects(bool toggle)
    {
        GameObjectUtil.SetActive(toggle, this.openObjects.ToArray());
        GameObjectUtil.SetActive(!toggle, this.closedObjects.ToArray());
    }
}
