/*
 * Drives a dialog where the player picks a key to open a chest. InitViewModel reads a
 * WingChestData from the IData component on the same object and sorts every key item by quality.
 * It fills the key buttons from that sorted list, preselects a button, and refreshes the unlock
 * button and description text. Each later key selection refreshes the displayed key, unlock state
 * and text, and TryToUnlock opens the chest with the selected key. WingChestDataRef holds the
 * data, so SetData has to be called before InitViewModel or initialisation stops early.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

using Newtonsoft.Json.Linq;

using Common;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.EventManagement;
using Game.Util;

namespace Common
{
	namespace UI
	{
		namespace Dialogs
		{
			using Item = Common.Item.Item;
			using ItemBlueprint = Common.Item.ItemBlueprint;
			using ItemFactory = Common.Item.ItemFactory;
			using Chest = Common.Item.Chest;
			using Inventory = Common.Item.Inventory;
			using ITEM_TYPE = Common.Item.ITEM_TYPE;
			using IData = Common.UI.Manager.IData<Common.UI.Dialogs.WingChestData>;

			public class WingChestViewModel : ViewModel
			{
				public UIButton bnUnlock;
				public List<GameObject> keyButtons;
				public RadioButtonGroup keyGroup;
				public ModelDisplay keyDisplay;
				public ModelDisplay chestDisplay;

				private WingChestData data = null;
				/// <summary>
				/// Key item IDs sorted by ascending quality; the button at index i in keyButtons
				/// stands for keyList[i], and index lookups elsewhere rely on that pairing.
				/// </summary>
				private List<int> keyList = null;

				public override void InitViewModel()
				{
					data = this.GetInterface<IData> ().GetData ();
					// Without data nothing is set up, including the listener and the button
					// states.
					if (data == null)
						return;
					
					chestDisplay.SetItem(data.ChestItem);

					keyList = new List<int>(ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetItemsIDSByType(ITEM_TYPE.KEY));
					// For example, keys A, B and C with qualities 3, 1 and 2 end up ordered B, C,
					// A, so the buttons run from lowest to highest quality.
					keyList.Sort((x, y) =>
					{
						return ((ItemBlueprint)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(x)).quality.CompareTo(((ItemBlueprint)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetBlueprint(y)).quality);    
					});
					// The listener is added before the preselecting click below, so any event that
					// click raises reaches OnKeySelected.
					keyGroup.Dispatcher.AddListener<RadioButtonEvent>(OnKeySelected);
					ItemRadioButton defaultButton = null;
					ItemRadioButton canUseButton = null;
					bool isCanUseButtonFound = false;
					for (int i = 0; i<keyButtons.Count; ++i)
					{
						GameObject button = keyButtons[i];
						ItemRadioButton itemCheck = button.GetComponent<ItemRadioButton>();
						int amount = data.PlayerInventory.GetItemCount(keyList[i]);
						Item key = (Item)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(keyList[i]);

						itemCheck.Amount = amount;
						itemCheck.IsActive = CanUseKey(keyList[i]);
						itemCheck.itemIcon.Set(key);
						if (keyList[i]== data.ChestItem.GetDefaultKeyId())
						{
							defaultButton= itemCheck;
						}
						if (amount > 0)
						{
							// Only the first usable key in quality order is kept, because the flag
							// blocks later matches.
							if (itemCheck.IsActive && !isCanUseButtonFound)
							{
								canUseButton = itemCheck;
								isCanUseButtonFound = true;
							}
						}
					}
					// Prefers the lowest-quality key the player owns and the chest accepts; if
					// there is none, it falls back to the chest's default key, even if that key is
					// inactive.
					ItemRadioButton defaultButtonChecked= (canUseButton == null) ? defaultButton : canUseButton;
					defaultButtonChecked.ClickedHandler(defaultButtonChecked.gameObject);
					UpdateUnlockButton();
					UpdateDescription();
					LightUtil.ConvertToGrey(gameObject);
				}

				private void OnKeySelected(RadioButtonEvent e)
				{
					// Maps the clicked button back to its key ID through its position in
					// keyButtons.
					int keyIndex = keyButtons.IndexOf(e.RadioButton.gameObject);
					Item key = (Item)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(keyList[keyIndex]);
					keyDisplay.SetItem(key);

					UpdateUnlockButton();
					UpdateDescription();
				}

				private bool CanUseKey(int keyID)
				{
					// A key is usable only if the inventory holds at least one and its ID is in
					// the chest's allowed list; an owned key the chest rejects stays inactive.
					return (data.PlayerInventory.GetItemCount(keyID) > 0 && Array.IndexOf(data.ChestItem.GetKeysAllowed(), keyID) > -1);
				}

				private void UpdateUnlockButton()
				{
					// The unlock button is disabled when nothing is selected or the selected key
					// is inactive.
					if (keyGroup.SelectedButton == null || !((ItemRadioButton)keyGroup.SelectedButton).IsActive)
					{
						bnUnlock.enabled = false;
						bnUnlock.SetState (UIButtonColor.State.Disabled, true);
					}
					else
					{
						bnUnlock.enabled = true;
						bnUnlock.SetState (UIButtonColor.State.Normal, true);
					}
				}

				public void TryToUnlock()
				{
					// Uses the button state set by UpdateUnlockButton as the guard, so inactive or
					// missing selections never open the chest.
					if (bnUnlock.state == UIButtonColor.State.Disabled)
						return;
					int keyIndex = keyGroup.SelectedButtonIndex;
					int key = keyList[keyIndex];
					if (data.IsServerUnlock)
					{
						JArray todayCompletedDailyQuests = new JArray();
						// Gathers the IDs of the player's daily quests into one array that goes
						// out as the single named parameter.
						foreach (Common.Quest.QuestInstance daily in ObjectManager.ObjectManagerHub.Instance.QuestList.GetQuestsByType(Common.Quest.QuestType.Daily)) todayCompletedDailyQuests.Add(daily.id);
						data.ChestItem.OpenWithParameters(data.PlayerInventory, key, new KeyValuePair<string, JToken>[]{new KeyValuePair<string, JToken>("yg9", 
																														todayCompletedDailyQuests)});
					}
					else
					{
						// Non-server unlocks send an empty parameter array.
						data.ChestItem.OpenWithParameters(data.PlayerInventory, key, new KeyValuePair<string, JToken>[0]);
					}
				}

				private void UpdateDescription()
				{
					StringBuilder description = new StringBuilder();

					int keyIndex = keyGroup.SelectedButtonIndex;
					// Index -1 means no key is selected, so only the generic key text is shown.
					if (keyIndex == -1)
					{
						description.Append(Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_KEY_DESCRIPTION) + "\n");
					}
					else
					{
						Item key = (Item)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(keyList[keyIndex]);
						int amount = data.PlayerInventory.GetItemCount(keyList[keyIndex]);
						// For an inactive key, the requirement text comes first and the tips text
						// is added after the count lines.
						if (!((ItemRadioButton)keyGroup.SelectedButton).IsActive)
							description.Append(Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_REQUIRE_LEVEL));
						if (amount==0)
						{
							description.Append(string.Concat(new string[6]
							{
								Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_NEED_COMPLETE),
								" ",
								key.GetName(),
								" ",
								Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_TO_UNLOCK),
								"\n"
							}));
						}
						else
						{
							description.Append(string.Concat(new string[6]
							{
								Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_CHOSEN),
								" ",
								key.GetName(),
								"\n",
								string.Format(Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_HAVE_UNLOCK_KEY),amount),
								"\n"
							}));
						}
						if (!((ItemRadioButton)keyGroup.SelectedButton).IsActive)
							description.Append(Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_CHECK_TIPS));
					}

					// Every case ends with the chest's name and then each allowed key's name on
					// its own line.
					description.Append(string.Concat(new string[3]
					{
						Util.LocaUtil.Get(LocalizationConstValues.WING_CHEST_SUGGEST_KEY),
						":",
						data.ChestItem.GetName()
					}));
					int[] contents = data.ChestItem.GetKeysAllowed();
					foreach (int itemID in contents)
					{
						description.Append("\n");
						description.Append(((Item)ObjectManager.ObjectManagerHub.Instance.Static.ItemFactory.GetInstance(itemID)).GetName());
					}
					SetInfo(new InfoData(description.ToString()));
				}
			}

			public class WingChestData
			{
				public Chest ChestItem;
				public Inventory PlayerInventory;
				public bool IsServerUnlock;
			}

			/// <summary>
			/// Unity component that stores the dialog's WingChestData; InitViewModel reads it
			/// through the IData interface.
			/// </summary>
			public class WingChestDataRef : MonoBehaviour, IData
			{
				private WingChestData wingData;

				public void SetData (WingChestData d)
				{
					wingData = d;
				}

				public WingChestData GetData ()
				{
					return wingData;
				}
			}
		}
	}
}
