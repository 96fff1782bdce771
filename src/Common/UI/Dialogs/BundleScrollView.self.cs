/*
 * Builds one selectable radio button per reward in a loot bundle and keeps a matching description
 * string for each one. The view model shows that description when a button is selected. Setup
 * walks the loot in a fixed order: currencies, equipables, named items, costumes, cubelets, then
 * optional custom loots. Every button it creates is followed by exactly one itemInfos.Add, so a
 * button's index in the radio group equals its description's index. Entries also found in the
 * overflow loot get an extra notice appended to their text. After layout, Setup places a right
 * padding marker past the last button and turns scrolling off when there are few buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common.UI.Manager;
using Common.UI.Dialogs;
using Common.UI.Elements;
using Common.Item;
using Common.ObjectManager;
using Common.UI;
using Common.Util;
using Common.EventManagement;
using Common.Material;
using Helpers;

namespace Common.UI.Dialogs
{
    public class BundleScrollView : MonoBehaviour
    {
        /// <summary>
        /// Parallel to itemInfos: entry i is the button whose description is itemInfos[i]. Setup
        /// builds both lists anew.
        /// </summary>
        private List<GameObject> itemButtons;
        private List<string> itemInfos;

        public RadioButtonGroup itemGroup;
        public UIScrollView scrollView;
        public Transform scrollViewRightPadding;
        public ViewModel model;
        public GameObject itemButtonPrefab;

        /// <summary>
        /// Below this many radio buttons, Setup disables the scroll view and, if centerContent is
        /// set, centers the content.
        /// </summary>
        public int scrollEnableItemCount = 5;
        
        public bool showTorches;
        public bool centerContent = true;
        
        public void Setup(ILoot loot, ILoot overflow)
        {
            // Each selection change refreshes the description through OnItemSelected.
            itemGroup.Dispatcher.AddListener<RadioButtonEvent>(OnItemSelected);

            // create buttons for each loot
            itemButtons = new List<GameObject>();
            itemInfos = new List<string>();

            // create currency item buttons
            var currencies = loot.GetCurrencies();
            for (int i = 0; i < currencies.Count; i++)
            {
                Currency c = currencies[i];

                // check if overflow
                bool isOverflow = false;
                // A currency counts as overflow when any overflow currency has the same id;
                // amounts are not compared.
                foreach (var other in overflow.GetCurrencies())
                {
                    if (other.id == c.id)
                    {
                        isOverflow = true;
                        break;
                    }
                }

                _CreateNextItemButton(CurrencyUtil.GetCurrencyKey(c.id), c.amount, itemButtonPrefab);

                string info = CurrencyUtil.GetCurrencyLocalizedName(c.id);
                info = info + StringTable.GetString2(6776) + CurrencyUtil.GetCurrencyLocalizedText(c.id);

                // append overflow
                if (isOverflow)
                {
                    info = info + StringTable.GetString2(34281) + LocaUtil.Get(StringTable.GetString2(34298)) + StringTable.GetString2(34391);
                }

                itemInfos.Add(info);
            }

            // Equipables go through ProcessItems, so they sit after currencies and before named
            // items in the index order.
            ProcessItems(loot.GetEquipables(), overflow.GetEquipables());

            // create item item buttons
            var items = loot.GetLootNames();
            for (int i = 0; i < items.Count; i++)
            {
                string id = items[i];
                // Named items always get an amount of 1. They count as overflow when their name
                // appears in the overflow name list.
                Item.Item item = (Item.Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(id);

                // check if overflow
                bool isOverflow = overflow.GetLootNames().Contains(id);

                CreateNextItemButton(item, 1, itemButtonPrefab);

                string info = item.GetInfoText().text;
                // append overflow
                if (isOverflow)
                {
                    info = info + StringTable.GetString2(34281) + LocaUtil.Get(StringTable.GetString2(34298)) + StringTable.GetString2(34391);
                }

                itemInfos.Add(info);
            }

            // create costume item buttons
            var costumes = loot.GetLootIds();
            for (int i = 0; i < costumes.Count; i++)
            {
                Costume costume = (Costume)ObjectManagerHub.Instance.Static.CostumeFactory.GetInstance(costumes[i]);
                // Every costume uses the same table sprite as its icon. Only its description, the
                // localized type name, differs.
                _CreateNextItemButton(StringTable.GetString2(19451), 1, itemButtonPrefab);

                // save info
                string info = TypeUtil.GetLocalizedTypeName(costume);
                itemInfos.Add(info);
            }

            // create cubelet item buttons
            var cubelets = new List<Common.Material.Item>();
            foreach (var c in loot.GetCubelets())
            {
                // Cubelets are turned into material items by id and tier so they can reuse
                // ProcessItems. The empty overflow list below means they never get the overflow
                // notice.
                cubelets.Add(new Common.Material.Item(InventoryManager.GetCubeletItemId(c.id, c.tier), c.amount));
            }
            if(cubelets.Count > 0)
            {
                ProcessItems(cubelets, new List<Common.Material.Item>());
            }

            if (showTorches)
            {
                // Custom loots are shown only when showTorches is set and the loot implements
                // ICustomLoot; otherwise they are skipped with no button and no description.
                if ((loot as ICustomLoot) != null)
                {
                    ICustomLoot torchesLoot = (ICustomLoot)loot;
                    foreach (CustomLoot cl in torchesLoot.GetCustomLoots())
                    {
                        _CreateNextItemButton(cl.icon, cl.amount, itemButtonPrefab);
                        itemInfos.Add(AttachmentUtil.GetInfoText(cl.id_string, cl.amount));
                    }
                }
            }

            // The grid is repositioned before the padding below reads the last button's
            // localPosition, because that position comes from the grid layout.
            itemGroup.Init();
            itemGroup.GetComponent<UIGrid>().Reposition();

            if (itemButtons.Count > 0)
            {
                // The padding goes 90 units right of the last button in scroll view space. For
                // example, a last button at x 400 in a group at x -200 puts the padding at 290.
                scrollViewRightPadding.transform.localPosition = new Vector3(itemButtons[itemButtons.Count - 1].transform.localPosition.x + itemGroup.transform.localPosition.x + 90, 0, 0);
            }

            // radioButtons grows in step with itemButtons during Setup, so this counts the buttons
            // just created.
            if (itemGroup.radioButtons.Count < scrollEnableItemCount)
            {
                if (centerContent)
                {
                    Vector3 pos = scrollView.transform.localPosition;
                    // Shifts the view left by half the content width to center it; padding at x
                    // 290 gives a view x of -145. With no buttons the padding keeps its earlier
                    // position, and that position is used here.
                    pos.x = -(scrollViewRightPadding.transform.localPosition.x / 2);
                    scrollView.transform.localPosition = pos;
                }
                
                scrollView.enabled = false;
            }
        }

        /// <summary>
        /// Adds one button and one description per entry in loot, in list order. An entry is marked
        /// overflow when any overflow entry has the same id.
        /// </summary>
        private void ProcessItems(List<Common.Material.Item> loot, List<Common.Material.Item> overflow)
        {
            for (int i = 0; i < loot.Count; i++)
            {
                Item.Item item = (Item.Item)ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(loot[i].id);
                var icon = item.BaseSpriteName();
                // check if overflow
                bool isOverflow = false;
                foreach (var other in overflow)
                {
                    if (other.id == loot[i].id)
                    {
                        isOverflow = true;
                        break;
                    }
                }

                // Items implementing IRenderableIcon get a rendered item icon; all others use the
                // sprite name from BaseSpriteName.
                if ((item as IRenderableIcon) != null)
                {
                    CreateNextItemButton(item, loot[i].amount, itemButtonPrefab);
                }
                else
                {
                    _CreateNextItemButton(icon, loot[i].amount, itemButtonPrefab);
                }

                string info = item.GetInfoText().text;
                // append overflow
                if (isOverflow)
                {
                    info = info + StringTable.GetString2(34281) + LocaUtil.Get(StringTable.GetString2(34298)) + StringTable.GetString2(34391);
                }

                itemInfos.Add(info);
            }
        }
        
        /// <summary>
        /// Creates a button under itemGroup that shows the given sprite and amount, then appends it
        /// to both itemButtons and radioButtons. Callers must add the matching description
        /// themselves to keep the indexes aligned.
        /// </summary>
        private void _CreateNextItemButton(string icon, int amount, GameObject itemButtonPrefab)
        {
            var newItemButton = UnityEngine.Object.Instantiate(itemButtonPrefab) as GameObject;

            newItemButton.transform.parent = itemGroup.transform;
            GameObjectUtil.InitializeObject(newItemButton);

            // add component
			UIDragScrollView scroller = newItemButton.AddComponent<UIDragScrollView>();
            // The drag component forwards drags on the button to scrollView, so the list can be
            // scrolled by dragging any button.
            scroller.scrollView = scrollView;
            
            ItemRadioButton itemButton = newItemButton.GetComponent<ItemRadioButton>();
            // The item icon is set to its default key before the plain sprite is assigned, so
            // sprite-based buttons carry no item render.
            itemButton.itemIcon.Set(NullIconValues.DefaultKey);
            itemButton.Amount = amount;
            itemButton.icon.gameObject.SetActive(true);
            itemButton.icon.spriteName = icon;
            itemButton.IsActive = true;

            // add to list
            itemButtons.Add(newItemButton);
            itemGroup.radioButtons.Add(itemButton);
        }

        /// <summary>
        /// Builds a button with an empty sprite, then swaps in a rendered item icon. It finds the
        /// new button as the last entry of itemButtons, which relies on _CreateNextItemButton
        /// appending to that list.
        /// </summary>
        private void CreateNextItemButton(Item.Item item, int amount, GameObject itemButtonPrefab)
        {
            _CreateNextItemButton(string.Empty, amount, itemButtonPrefab);
            ItemRadioButton itemButton = itemButtons[itemButtons.Count - 1].GetComponent<ItemRadioButton>();
            itemButton.itemIcon.Set(item);
            itemButton.itemIcon.RenderIcon();
        }

        private void OnItemSelected(RadioButtonEvent e)
        {
            UpdateDescription();
        }

        /// <summary>
        /// Starts the LabelCount on every radio button. Each button must be an ItemRadioButton that
        /// carries a LabelCount component.
        /// </summary>
        public void CountDown()
        {
            foreach (var i in itemGroup.radioButtons)
            {
                var x = (ItemRadioButton)i;
                x.GetComponent<LabelCount>().StartCount();
            }
        }

        /// <summary>
        /// Shows the selected button's description through model. With no selection (index -1) a
        /// fixed table string is shown instead, and with no model nothing happens.
        /// </summary>
        public void UpdateDescription()
        {
            if (model != null)
            {
                int currentIndex = itemGroup.SelectedButtonIndex;
                if(currentIndex == -1)
                {
                    model.SetInfo(new InfoData(LocaUtil.Get(StringTable.GetString2(34459))));
                }
                else
                {
                    model.SetInfo(new InfoData(itemInfos[currentIndex]));
                }
            }
        }
    }
}
