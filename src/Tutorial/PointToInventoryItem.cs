/*
 * Guides the player to equip the equipable item whose recipe blueprint id equals blueprintId.
 * Start subscribes to hero, inventory and dialog events, then the first Update scans the
 * inventory. If the item is in the inventory and shown under searchParent, hintPointer is placed
 * on its icon and tweens toward the equip target; otherwise only exitHintPointer shows. Equip and
 * unequip events swap the two pointers. When the hero overview dialog is destroyed, the tutorial
 * keys are set according to whether the active hero has the item equipped.
 */
namespace Tutorial {
  using Common;
  using Common.EventManagement;
  using Common.Hero;
  using Common.Item;
  using Common.ObjectManager;
  using Common.UI.Dialogs;

  using UnityEngine;

  using Achievement = Common.Achievements.Achievement;
  using AchievementState = Common.Achievements.AchievementState;

  public class PointToInventoryItem : MonoBehaviour {
    public GameObject hintPointer;
    public Vector3    hintPointerOffset;
    public Vector3    equipPointerOffset;
    public GameObject searchParent;
    public GameObject equipTargetParent;
    public GameObject exitHintPointer;

    private Inventory            _playerInventory;
    public  int                  blueprintId    = -1;
    public  string               equipTargetName = "Player";
    private bool                 _started;
    private Transform            _equipTarget;

    private void Start() {
      Events.Instance.AddListener<HeroEvent>(OnHeroEquipEvent);
      _playerInventory = ObjectManagerHub.Instance.InventoryManager.GetInventory();
      _playerInventory.Dispatcher.AddListener<ItemEvent>(OnItemEvent);

      // Transform.Find with a plain name checks only direct children of equipTargetParent; if no
      // child matches, _equipTarget is null and the tween gets a null target.
      _equipTarget     = equipTargetParent.transform.Find(equipTargetName);

      ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<DialogEvent>(OnDialogEvent);
    }

    private void RemoveListeners() {
      Events.Instance.RemoveListener<HeroEvent>(OnHeroEquipEvent);
      _playerInventory.Dispatcher.RemoveListener<ItemEvent>(OnItemEvent);
      if (ObjectManagerHub.Instance.DialogManager != null) {
        if (ObjectManagerHub.Instance.DialogManager.Dispatcher != null) {
          ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<DialogEvent>(OnDialogEvent);
        }
      }
    }

    private void Update() {
      // The scan runs once, on the first frame after Start, not in Start itself.
      if (!_started) {
        FindItemUIElement();
        _started = true;
      }
    }

    /// <summary>
    /// Returns true as soon as any item equipped on the active hero has a blueprint id equal to
    /// blueprintId.
    /// </summary>
    private bool ItemIsEquipped() {
      Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
      foreach (EquipableItem eItem in hero.GetEquippedItems()) {
        int eqBlueprintId = GetBluePrintId(eItem);
        if (eqBlueprintId == blueprintId) {
          return true;
        }
      }
      return false;
    }

    private void OnItemEvent(ItemEvent e) {
      // Only additions to a new slot trigger a rescan, and only when the added item has the
      // tracked blueprint; stacking into an existing slot does not.
      if (e.type == ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT) {
        InventorySlot slot = _playerInventory.slots[e.index];
        if (GetBluePrintId(slot.GetItem()) == blueprintId) {
          FindItemUIElement();
        }
      }
    }

    /// <summary>
    /// Null items and items that are not EquipableItem both give -1.
    /// </summary>
    private int GetBluePrintId(Item i) {
      if (i == null) {
        return -1;
      }
      EquipableItem item = i as EquipableItem;
      if (item != null) {
        return item.ItemRecipeBlueprint().id;
      } else {
        return -1;
      }
    }

    private void OnHeroEquipEvent(HeroEvent e) {
      // Events for other blueprints are ignored; an unequip brings hintPointer back and hides the
      // exit pointer, and an equip does the reverse.
      if (GetBluePrintId(e.item) == blueprintId) {
        if (e.EventType == HERO_EVENT_TYPE.EQUIP || e.EventType == HERO_EVENT_TYPE.UNEQUIP) {
          bool unequip = e.EventType == HERO_EVENT_TYPE.UNEQUIP;
          hintPointer.SetActive(unequip);
          exitHintPointer.SetActive(!unequip);
        }
      }
    }

    /// <summary>
    /// First confirms the item is in the inventory data, then looks for a UI entry under
    /// searchParent with the same blueprint. If either search fails, it falls through to show only
    /// exitHintPointer.
    /// </summary>
    private void FindItemUIElement() {
      foreach (InventorySlot iSlot in _playerInventory.slots) {
        Item item = iSlot.GetItem();
        if (item != null) {
          if (item.itemType == ITEM_TYPE.EQUIPABLE) {
            int bpId = GetBluePrintId(item);
            if (bpId == blueprintId) {
              var itemUiList = searchParent.GetComponentsInChildren<GameInventoryItem>();
              foreach (GameInventoryItem iItem in itemUiList) {
                Item uiItem = iItem.GetItem();
                if (uiItem != null && uiItem.itemType == ITEM_TYPE.EQUIPABLE) {
                  int uiBpId = GetBluePrintId(uiItem);
                  if (uiBpId == blueprintId) {
                    // Both pointers are hidden before ApplyPointerSettings turns hintPointer back
                    // on.
                    hintPointer.SetActive(false);
                    exitHintPointer.SetActive(false);
                    ApplyPointerSettings(iItem);
                    return;
                  }
                }
              }
            }
          }
        }
      }

      hintPointer.SetActive(false);
      exitHintPointer.SetActive(true);
    }

    private void ApplyPointerSettings(GameInventoryItem iItem) {
      hintPointer.SetActive(true);
      TweenTransform target = hintPointer.GetComponentInChildren<TweenTransform>();
      hintPointer.transform.position = iItem.itemIcon.transform.position;
      // The tween runs from the pointer's own transform, now over the item icon, to the equip
      // target.
      target.from = hintPointer.transform;
      target.to   = _equipTarget;
    }

    private void OnDisable() {
      exitHintPointer.SetActive(false);
    }

    private void OnDestroy() {
      exitHintPointer.SetActive(false);
      // A null inventory means Start never ran, so there are no listeners to remove.
      if (_playerInventory != null) {
        RemoveListeners();
      }
    }

    private void OnDialogEvent(DialogEvent e) {
      if (e.GetDialogType() == DIALOG_TYPE.HERO_OVERVIEW_DIALOG) {
        if (e.EventType == DialogEventType.Destroyed) {
          // The hero and item listeners are dropped on every close of the dialog, whether or not
          // the item is equipped.
          Events.Instance.RemoveListener<HeroEvent>(OnHeroEquipEvent);
          _playerInventory.Dispatcher.RemoveListener<ItemEvent>(OnItemEvent);

          ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.EquipOtherWeapon);

          if (ItemIsEquipped()) {
            // The hero and item listeners are already removed, so the new effect here is
            // unsubscribing from dialog events.
            RemoveListeners();
            PlayerExtension.GetSpeechBubbleController(this).Clear();
            PlayerExtension.GetSpeechBubbleController(this).AddIdString("OTutorialClickAttackOnGoblin", 4f, 0f);

            ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.ShootGoblin); // allow showing dialog on how to click attack
          } else {
            ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.EquipOtherWeapon); // show dialog on how to equip again
          }
        }
      }
    }
  }
}
