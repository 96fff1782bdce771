/*
 * Shows one special trait as a card. SetData fills the icon, background, header, description and
 * index from the trait and its path colors. UpdateState then toggles the unlocked marker and
 * applies the grey lists according to whether the trait is unlocked. The card listens to its
 * family tree's dispatcher so that every FamilyTreeEvent reruns UpdateState. It drops the old
 * tree's listener when bound to a new tree and again on destroy.
 */
using Common.EventManagement;
using Village.Familytree;
using Common.Util;
using System.Collections.Generic;
using UnityEngine;
using Common.UI.Dialogs;

public class SpecialTraitReference : MonoBehaviour {
    public UISprite icon;
    public UISprite bg;
    public UILabel header;
    public UILabel description;
    public UILabel index;
    public GameObject unlocked;
    public List<UIWidget> lightGreys;
    public List<UIWidget> darkGreys;
    public List<UIWidget> widgetsToRestore;

    public enum State {
        Locked,
        Unlocked,
    }

    private SpecialTrait trait;
    private FamilyTree tree;
    /// <summary>
    /// Widget colors keyed by widget GameObject. SaveWidgetColors fills this map, and
    /// RestoreWidgetColors and ApplyWidgetColors read from it.
    /// </summary>
    private Dictionary<GameObject, Color> previousWidgetColor = new Dictionary<GameObject, Color>();

    private static Color lightgrey = ColorUtil.FromRgb(158, 158, 158);
    private static Color darkgrey = ColorUtil.FromRgb(59, 59, 59);

    public void SetData(SpecialTrait trait, FamilyTree tree) {
        // A null trait leaves the card exactly as it was, including its tree subscription.
        if (trait != null) {
            this.trait = trait;
            SetupTree(tree);
            if (icon != null) {
                UISprite i = icon;
                Color color = TraitUtil.GetIconColor(trait.PathId);
                index.color = color;
                i.color = color;
                icon.spriteName = trait.idString;
            }
            if (bg != null)
                bg.color = TraitUtil.GetOuterFill(trait.PathId);
            InfoData info = trait.GetInfoText();
            header.text = info.header;
            description.text = info.text;
            index.text = TextUtil.FormatInteger(trait.Index);

            // Restoring runs before the grey lists are saved again. A card rebound to another
            // trait therefore saves colors from a restored state rather than from the previous
            // trait's greys.
            ColorUtil.RestoreWidgetColors(previousWidgetColor, widgetsToRestore);
            ColorUtil.SaveWidgetColors(ref previousWidgetColor, lightGreys);
            ColorUtil.SaveWidgetColors(ref previousWidgetColor, darkGreys);
            UpdateState();
        }
    }

    private void SetupTree(FamilyTree tree) {
        // The listener is removed from the old tree first, so a rebound card stops reacting to the
        // tree it no longer shows. The tree passed in must not be null, because it is dereferenced
        // right after.
        if (this.tree != null) {
            this.tree.Dispatcher.RemoveListener<FamilyTreeEvent>(OnFamilyTree);
        }
        this.tree = tree;
        this.tree.Dispatcher.AddListener<FamilyTreeEvent>(OnFamilyTree);
    }

    public SpecialTrait GetSpecialTrait() {
        return trait;
    }

    public void UpdateState() {
        unlocked.SetActive(trait.IsUnlocked());
        // Each list gets its own grey, and both calls receive the same unlocked flag as the
        // marker.
        ColorUtil.ApplyWidgetColors(previousWidgetColor, lightGreys, lightgrey, trait.IsUnlocked());
        ColorUtil.ApplyWidgetColors(previousWidgetColor, darkGreys, darkgrey, trait.IsUnlocked());
    }

    public bool IsUnlocked() {
        return trait.IsUnlocked();
    }

    private void OnFamilyTree(FamilyTreeEvent e) {
        UpdateState();
    }

    void OnDestroy() {
        if (tree != null) {
            tree.Dispatcher.RemoveListener<FamilyTreeEvent>(OnFamilyTree);
        }
    }
}
