/*
 * Drives the shop dialog. On init it wires the notice buttons and listeners, reads a ShopAndState
 * from an attached ShopData, builds cells and tab toggles, then switches the visible sections by
 * State. Update events for the current shop refresh the cells, tab toggles filter which cells
 * show, and selection events feed the info text. Each SlotRef renders one slot as an icon or a
 * hero model, shows a discount or limited-time badge, and starts a purchase through ShopUtil.
 * Listeners added in InitViewModel are removed in OnDestroy.
 */
using Common.EventManagement;
using Common.Item;
using Common.Material;
using Common.ObjectManager;
using Common.Shop;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using System.Collections.Generic;
using UIManagement;
using UnityEngine;
using Random = UnityEngine.Random;
using System;

namespace Common.UI.Dialogs
{
    public partial class ShopViewModel : Manager.ViewModel, IHistory
    {
        public UIGrid slotGrid;
        public GameObject slotPrefab;

        public GameObject tabPrefab;
        public UIGrid tabGrid;

        public GameObject normal;
        public GameObject dailyOffer;
        public GameObject tabContainer;
        public GameObject shop;

        public GameObject store;
        public UIScrollView shopScrollView;
        public UIButton enterButton;

        public SlotRef specialOffer;

        public List<UIButton> buttonSettlement;
        public List<UIButton> buttonCommTrans;
        public List<UIButton> buttonCoolOff;
        public UILabel offerBanner;

        Shop.Shop currentShop;
        State state;
        ShopAndState shopData;

        /// <summary>
        /// Cells are keyed by slot data id, so a repeated update refreshes the existing cell
        /// instead of adding a second one.
        /// </summary>
        Dictionary<int, SlotRef> slots = new Dictionary<int, SlotRef> ();

        /// <summary>
        /// Starts at INVALID_VALUE, which differs from the -1 that ShopAndState uses for no
        /// requested tab.
        /// </summary>
        int tab = INVALID_VALUE;
        /// <summary>
        /// Tab toggles keyed by tab index; UpdateSlots adds one the first time a slot names that
        /// tab.
        /// </summary>
        Dictionary<int, TabRef> tabs = new Dictionary<int, TabRef> ();
        const int INVALID_VALUE = -99;

        public delegate void TabSetEvent(int tab);
        /// <summary>
        /// Raised by SetTab with the new tab, after the cells have been filtered.
        /// </summary>
        public event TabSetEvent TabSet;

        public override void InitViewModel()
        {
            foreach (var button in buttonSettlement)
            {
                // The true argument adds the delegate as one-shot in NGUI, so it is removed after
                // its first call.
                EventDelegate.Add(button.onClick, ToyUtil.SendRewardNotice, true);
            }

            foreach (var button in buttonCommTrans)
            {
                EventDelegate.Add(button.onClick, ToyUtil.SendSecondNotice, true);
            }

            foreach (var button in buttonCoolOff)
            {
                EventDelegate.Add(button.onClick, ToyUtil.SendThirdNotice, true);
            }

            Events.Instance.AddListener<SelectedUIEvent> (OnSelected);

            ObjectManagerHub.Instance.ShopManager.Dispatcher.AddListener<ShopEvent>(OnShop);

            // Without ShopData the dialog opens in SkullsOnly with no shop and no cells.
            // currentShop stays null, so OnShop ignores every event.
            var data = GetComponent<ShopData>();
            if (data != null)
            {
                shopData = ((IData<ShopAndState>)data).GetData();
                currentShop = shopData.GetShop();
                // Cells and tabs are built before SetState, so that Normal state can find tab 0 in
                // tabs and switch its toggle on.
                UpdateSlots();

                SetState(shopData.GetState());

                // A requested tab is applied now only if tabs exist; otherwise it is just stored.
                // SetTabShopAndState updates tab sprites and the stored tab but does not filter
                // cells the way SetTab does.
                if (shopData.GetTab() != -1)
                {
                    if (tabs.Count > 0)
                    {
                        SetTabShopAndState(shopData.GetTab());
                    }
                    else
                    {
    
                        tab = shopData.GetTab();
                    }
                }
            }
            else
            {
                SetState(State.SkullsOnly);
            }
        }


        /// <summary>
        /// SetActiveState takes, in order: normal, tab container, shop, store and daily offer.
        /// </summary>
        public void SetState(State state)
        {
            this.state = state;

            switch (this.state)
            {
                case State.DailyOffer:
                    SetActiveState(false, false, false, false, true);
                    break;
                case State.Normal:
                    SetActiveState(true, true, true, false, false);

                    var c = tabs.Count;
                    if (c > 0)
                    {
                        // Tab 0's toggle is switched on only when it exists. Its onChange handler
                        // is OnTabSelected.
                        bool contains = tabs.ContainsKey(0);
                        if (contains)
                        {
                            var tabObject = tabs[0];
                            UIToggle tgl = tabObject.GetComponent<UIToggle>();
                            tgl.value = true;
                        }
                    }

                    break;
                case State.SkullsOnly:
                    SetActiveState(true, false, false, true, false);
                    // Adds 2100 to the depth of every child panel on each call. For example, a
                    // panel at depth 5 ends at 2105.
                    var b = 2100;
                    var panels = GetComponentsInChildren<UIPanel>();
                    foreach (var panel in panels)
                    {
                        panel.depth += b;
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the shop's offers: a new offer gets its cell in the slot grid and its tab a
        /// toggle in the tab grid; an offer already shown is refreshed (after a purchase).
        /// </summary>
        void UpdateSlots()
        {
            foreach (Slot slot in currentShop.GetSlots())
            {
                int id = slot.GetSlotData().id;
                if (!slots.ContainsKey(id))
                {
                    slots[id] = NGUITools.AddChild(slotGrid.gameObject, slotPrefab).GetComponent<SlotRef>();
                }
                slots[id].SetData(slot);

                // A toggle is created the first time any slot names its tab, and its onChange is
                // wired to OnTabSelected.
                int slotTab = slot.GetSlotData().tab;
                if (!tabs.ContainsKey(slotTab))
                {
                    TabRef tabRef = NGUITools.AddChild(tabGrid.gameObject, tabPrefab).GetComponent<TabRef>();
                    tabRef.tab = slotTab;
                    EventDelegate.Add(tabRef.GetComponent<UIToggle>().onChange, OnTabSelected);
                    tabs[slotTab] = tabRef;
                }
            }
            // Both grids are repositioned once, after all new cells and toggles have been added.
            slotGrid.Reposition();
            tabGrid.Reposition();
        }

        void SetActiveState(bool aNormal, bool aTab, bool aShop, bool aStore, bool aDailyOffer)
        {
            normal.SetActive(aNormal);
            tabContainer.SetActive(aTab);
            shop.SetActive(aShop);
            store.SetActive(aStore);
            dailyOffer.SetActive(aDailyOffer);
        }

        void OnShop(ShopEvent e)
        {
            // Events for another shop, or arriving while no shop is set, are dropped. Of the event
            // types, only UPDATE is handled.
            if (currentShop == null || e.id != currentShop.GetID())
                return;

            switch (e.GetEventType())
            {
                case SHOP_EVENT_TYPE.UPDATE:
                    UpdateSlots();
                    break;
            }
        }

        public void OnTabSelected()
        {
            // UIToggle.current is the toggle that raised onChange. Only its switching on acts;
            // switching off is ignored.
            if (UIToggle.current.value)
            {
                SetTab(UIToggle.current.GetComponent<TabRef>().tab);
            }
        }

        /// <summary>
        /// Stores the tab and passes each toggle's icon to UIUtil.UpdateSprite, together with
        /// whether that toggle is the current tab.
        /// </summary>
        void SetTabShopAndState(int tab)
        {
            this.tab = tab;
            foreach (var t in tabs.Values)
            {
                UIUtil.UpdateSprite(t.gameObject, ShopUtil.GetIconForTabIndex(t.tab), 111, t.tab == this.tab);
            }
        }

        void SetTab(int tab)
        {
            // Shows only the cells whose slot is in the tab. For example, with slots in tabs 0, 0
            // and 1, choosing 1 leaves one cell active.
            foreach (var slot in slots.Values)
            {
                slot.gameObject.SetActive(slot.GetData().GetSlotData().tab == tab);
            }

            // The store grid is repositioned only while it is active in the hierarchy.
            if (store.activeInHierarchy)
                store.GetComponentInChildren<UIGrid>().Reposition();

            this.tab = tab;

            // Resets the slot list's scroll offset to the top before listeners hear of the change.
            UIUtil.SetScrollViewOffsetToTop(slotGrid);
            if (TabSet != null)
                TabSet(tab);
        }


        public void EnterShop()
        {
            SetState(State.Normal);
        }


        void OnSelected(SelectedUIEvent e)
        {
            // Looks for an IInfo first under the selected object, then under its parent. When none
            // is found, SetInfo gets null and the info is cleared.
            var info = e.SelectedGameObject.GetInterfaceInChildren<Info.IInfo>();
            if (info == null && e.SelectedGameObject.transform.parent != null)
                info = e.SelectedGameObject.transform.parent.gameObject.GetInterfaceInChildren<Info.IInfo>();

            if (info != null)
                SetInfo(info.GetInfoText());
            else
                SetInfo(null);
        }


        void OnDestroy()
        {
            // The hub and dispatcher checks cover teardown when either is already gone, so the
            // shop listener is removed only while both exist.
            slots.Clear();
            Events.Instance.RemoveListener<SelectedUIEvent> (OnSelected);

            if (ObjectManagerHub.Instance != null)
            {
                if (ObjectManagerHub.Instance.ShopManager.Dispatcher != null)
                    ObjectManagerHub.Instance.ShopManager.Dispatcher.RemoveListener<ShopEvent>(OnShop);
            }
        }


        public void GoBack()
        {
            // Closes this dialog; OnHistoryBack reaches the same path.
            this.CloseDialogForObject(string.Empty);
        }


        public void OnHistoryBack()
        {
            GoBack();
        }


        public enum State
        {
            DailyOffer,
            Normal,
            SkullsOnly
        }
    }


    /// <summary>
    /// Renders one shop slot and starts its purchase. Subclasses can override UpdateData and Buy,
    /// and can turn off clipHeroMesh.
    /// </summary>
    public class SlotRef : MonoBehaviour, Info.IInfo
    {
        public UILabel footer;
        public UILabel header;
        public UISprite icon;
        public UIButton priceButton;
        public GameObject heroPrefab;
        public GameObject heroCenter;
        public DiscountBadge badge;
        public GameObject limitedTimeBadge;
        public GameObject particles;

        Hero.Hero hero;
        GameObject heroObject;
        protected Slot slot;

        SelectedUIElement sel;

        /// <summary>
        /// When true, costume previews get a UIClippedMesh component.
        /// </summary>
        protected bool clipHeroMesh = true;

        /// <summary>
        /// Particles start hidden. The price button is wired to Buy once, and the SelectedUIElement
        /// found here is reused after each refresh.
        /// </summary>
        void Awake()
        {
            if (particles != null)
            {
                particles.SetActive(false);
            }

            EventDelegate.Add(priceButton.onClick, Buy);

            sel = gameObject.GetComponentInChildren<SelectedUIElement>();
        }

        public void SetData(Slot s)
        {
            this.slot = s;

            UpdateData();
        }

        public Slot GetData()
        {
            return slot;
        }

        protected virtual void UpdateData()
        {
            footer.text = LocaUtil.Localize(slot.GetItemID());
            header.text = slot.GetTitle();

            icon.spriteName = slot.GetItemID();

            priceButton.gameObject.SetIAPButtonCurrency(slot.GetSlotData().currency, slot.GetSlotData().cost, slot.GetSlotData().originalCost);

            // Any previous preview model is detached from its hero and destroyed before a new one
            // is made. This keeps a refresh after a purchase from leaving two models.
            if (heroObject != null)
            {
                hero.RemoveSceneObject(heroObject);
                hero = null;
                Destroy(heroObject);
                heroObject = null;
            }

            // A model is shown when the slot grants heroes or costumes and a hero prefab is set;
            // in every other case the item icon shows.
            if (slot.GetSlotData().heroResults.Count > 0 || slot.GetSlotData().result.costumes.Count > 0)
            {
                if (heroPrefab != null)
                {
                    // Costume slots preview the first costume on a clone of the active hero, or on
                    // a new silent hero when none is active, with non-hand items unequipped. Hero
                    // slots preview their first hero result.
                    if (slot.GetSlotData().result.costumes.Count > 0)
                    {
                        var om = ObjectManagerHub.Instance;
                        var hManager = om.HeroManager;
                        var firstHero = hManager.GetActiveHero();
                        if (firstHero == null)
                            hero = Util.HeroUtil.CreateSilentHero();
                        else
                        {
                            hero = Hero.SilentHero.CloneHero(hManager.GetActiveHero());   
                        }

                        (hero as Hero.SilentHero).UnequipNonHandItems();
                        hero.getHeroData().equippedCostume = slot.GetSlotData().result.costumes[0];
                    }
                    else
                        hero = new Hero.SilentHero(slot.GetSlotData().heroResults[0]);

                    // The model is placed at heroCenter's position and rotation, parented to it,
                    // and its local scale is reset to one.
                    heroObject = Instantiate(heroPrefab, heroCenter.transform.position, heroCenter.transform.rotation) as GameObject;
                    heroObject.transform.parent = heroCenter.transform;
                    heroObject.transform.localScale = Vector3.one;

                    if (slot.GetSlotData().result.costumes.Count > 0 && clipHeroMesh)
                    {
                        var uiMask = heroObject.AddComponent<UIClippedMesh>();
                    }

                    hero.SetSceneObject(heroObject);

                    // Moves the whole model, nested children included, onto heroCenter's layer.
                    var xforms = heroObject.GetComponentsInChildren<Transform>();
                    foreach (var xform in xforms)
                    {
                        xform.gameObject.layer = heroCenter.layer;
                    }
                    icon.gameObject.SetActive(false);
                }
                else
                {

                    icon.gameObject.SetActive(true);
                }
            }
            else
            {
                icon.gameObject.SetActive(true);
            }


            // Limited-time slots show only the limited-time badge. All other slots pass their
            // discount to DiscountBadge.Set, which hides the badge for zero or less.
            if (slot.GetSlotData().badgeTags.Contains(ShopBadge.LIMITED_TIME))
            {
                badge.gameObject.SetActive(false);
                limitedTimeBadge.SetActive(true);
            }
            else
            {
                limitedTimeBadge.SetActive(false);
                badge.Set(slot.GetSlotData().discount);
            }

            // A cell that is highlighted has its selection triggered again after the new data is
            // shown.
            if (sel != null && sel.IsHighlighted())
            {
                sel.Trigger(true);
            }
        }

        public virtual void Buy()
        {
            // Hands OnBuy and OnStartedPurchase to ShopUtil as callbacks, each acting only when
            // given true.
            ShopUtil.AskForPurchasePermission(slot, OnBuy, OnStartedPurchase, gameObject);
        }


        void OnBuy(bool success)
        {
            if (success)
            {
                // Success feedback runs only on cells with particles. It plays a sound, restarts
                // every particle system (inactive ones included) from time zero, and schedules
                // their hiding after Const.tinyAnimationDelay.
                if (particles != null)
                {
                    var om = ObjectManagerHub.Instance;
                    var sfx = om.SFXM;

                    om.SFXM.PlayExclusiveLibrarySound(Game.Audio.SoundEffectType.UIPayGold, Vector3.zero, Game.Audio.SoundChannelType.UI, 0f);

                    particles.SetActive(true);
                    var systems = GetComponentsInChildren<ParticleSystem>(true);
                    foreach (var system in systems)
                    {
                        system.time = 0f;
                        system.Play();
                    }

                    Invoker.Invoke(DisableParticles, Const.tinyAnimationDelay);
                }
            }
        }
        

        void OnStartedPurchase(bool starting)
        {
            if (starting)
            {
                // Fires the model's Pop trigger; cells showing only an icon do nothing.
                if (heroObject != null)
                    heroObject.GetComponent<Animator>().SetTrigger("Pop");
            }
        }

        void DisableParticles()
        {
            if (particles != null)
            {
                particles.SetActive(false);
            }
        }


        void OnDestroy()
        {
            // Cancels a pending DisableParticles so it does not run after this cell is destroyed.
            Invoker.CancelInvoke(DisableParticles);
        }


        /// <summary>
        /// The text comes from the slot set by SetData.
        /// </summary>
        public InfoData GetInfoText()
        {
            return slot.GetInfoText();
        }
    }
}
