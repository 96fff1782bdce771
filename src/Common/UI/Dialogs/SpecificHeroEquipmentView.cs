/*
 * Fills the equipment slot GameObjects with a hero's equipped items by matching each slot's name.
 * It also redraws every slot when an item upgrade event arrives, listening from Start until
 * OnDestroy.
 */
using System;
using UnityEngine;

using Common.Hero;
using Common.Item;
using Common.EventManagement;

namespace Common.UI.Dialogs {
  public class SpecificHeroEquipmentView : MonoBehaviour {
    public GameObject ItemGrid;
    
    public GameObject[] equipmentSlots;

    void Start() {
      Events.Instance.AddListener<ItemUpgraded>(OnAlchemyUpgrade);
    }
    
    protected Hero.Hero hero;

    protected Hero.Hero CurrentHero {
      get { return hero; }
    }

    public void SetHero(Hero.Hero hero) {
      this.hero = hero;

      EquipableItem[] items = hero.GetEquippedItems();
      foreach (EquipableItem item in items) {
        if (item != null) {
          // The item's index in the equipped array becomes an ITEM_SLOT name, which must equal a
          // slot GameObject's name; null entries are skipped, so those slots keep what they showed
          // before.
          UpdateItemReference(Enum.GetName(typeof(ITEM_SLOT), Array.IndexOf(items, item)), item);
        }
      }
    }

    protected void UpdateItemReference(String name, EquipableItem item) {
      ItemReference r = FindSlot(name);
      if (r != null) {
        r.SetItem(item);
      }
    }

    /// <summary>
    /// A linear search that returns the first slot whose name matches exactly, or null if none
    /// does.
    /// </summary>
    protected ItemReference FindSlot(string name) {
      foreach(GameObject slot in equipmentSlots) {
        string slotName = slot.name;
        bool nameEqualsName = slotName.Equals(name);
        if (nameEqualsName) {
          ItemReference s = slot.GetComponent<ItemReference>();
          return s;
        }
      }

      return null;
    }

    private void OnAlchemyUpgrade(ItemUpgraded e)
    {
      // Every slot is redrawn whichever item changed; the matching ItemReference has already
      // applied the new data through its own listener.
      foreach (var slot in equipmentSlots) {
        ItemReference itemRef = slot.GetComponent<ItemReference>();
        itemRef.UpdateItem();
      }
    }

    void OnDestroy()
    {
      Events.Instance.RemoveListener<ItemUpgraded>(OnAlchemyUpgrade);
    }
  }
}
