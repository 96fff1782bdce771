/*
 * Exposes one player quantity, chosen by Kind, to UI code as a current amount, a maximum, a
 * display name and an icon name. Amount and maximum are either read live from the game's managers
 * or fixed at construction. Its own dispatcher counts distinct listeners. When the first listener
 * arrives, the facade subscribes to currency, dungeon key, achievement and progression events, and
 * when the last one leaves it unsubscribes and clears those manager references. Manager events are
 * filtered and re-dispatched as QuantityEvent AmountChanged or MaxAmountChanged, so UI code only
 * listens to this object.
 */
using System;
using Common.Achievements;
using Common.Dungeon;
using Common.EventManagement;
using Common.Item;
using Common.ObjectManager;
using Common.Util;
using Helpers;
using Village.Buildings;

namespace Common.UI.Elements
{
	public class QuantityFacade : ObjectWithDispatcher
	{
		public enum Type
		{
			Gold,
			Souls,
			Skulls,
			Xp,
			Torches,
			Legacy_Points,
		}

		/// <summary>
		/// Dispatcher that counts its distinct listeners and reports every change through
		/// CountChanged as (new count, previous count), which the facade uses to hold manager
		/// subscriptions only while someone is listening.
		/// </summary>
		private sealed class DispatcherWithListenerCount : Events
		{
			public delegate void ListenerCountChangedDelegate(int newCount, int prevCount);

			public QuantityFacade.DispatcherWithListenerCount.ListenerCountChangedDelegate CountChanged;

			private int listenerCount;

			public int ListenerCount
			{
				get
				{
					return this.listenerCount;
				}
			}

			public DispatcherWithListenerCount()
			{
			}

			/// <summary>
			/// A listener already registered is ignored and the count is left alone, so adding the
			/// same delegate twice still needs only one removal. Example: from zero listeners, the
			/// first add reports (1, 0).
			/// </summary>
			public override void AddListener<T>(Common.EventManagement.Events.EventDelegate<T> listener)
			{
				if (this.listeners.ContainsKey(listener))
				{
					return;
				}
				base.AddListener<T>(listener);
				this.listenerCount++;
				if (this.CountChanged != null)
				{
					this.CountChanged(this.listenerCount, this.listenerCount - 1);
				}
			}

			/// <summary>
			/// Removing a listener that is not registered does nothing, so this path never drives
			/// the count below zero. Removing the last listener reports (0, 1).
			/// </summary>
			public override void RemoveListener<T>(Common.EventManagement.Events.EventDelegate<T> listener)
			{
				if (this.listeners.ContainsKey(listener))
				{
					base.RemoveListener<T>(listener);
					this.listenerCount--;
					if (this.CountChanged != null)
					{
						this.CountChanged(this.listenerCount, this.listenerCount + 1);
					}
				}
			}
		}

		/// <summary>
		/// Set only by the three-argument constructor. While set, Amount and MaxAmount return
		/// fixedAmount and fixedMaxAmount instead of querying managers, but Name still follows
		/// Kind.
		/// </summary>
		private bool isFixed;

		private int fixedAmount;

		private int fixedMaxAmount;

		public QuantityFacade.Type Kind;

		protected Currencies CurrencyInventory;

		protected DungeonKeys KeyStock;

		protected BuildingManager Buildings;

		protected PlayerProgression Progression;

		protected AchievementManager Achievements;

		public int Amount
		{
			get
			{
				if (this.isFixed)
				{
					return this.fixedAmount;
				}
				// Gold, Souls and Skulls are passed to the currency inventory by their numeric
				// enum value (0, 1, 2) cast to CURRENCY_IDs. Any Kind without a case here, such as
				// Legacy_Points, reaches the exception below.
				switch (this.Kind)
				{
				case QuantityFacade.Type.Gold:
				case QuantityFacade.Type.Souls:
				case QuantityFacade.Type.Skulls:
					return this.CurrencyInventory.GetAmount((CURRENCY_IDs)this.Kind);
				case QuantityFacade.Type.Xp:
					return this.Progression.GetXp();
				case QuantityFacade.Type.Torches:
					return this.KeyStock.GetKeyCount();
				}
				throw new InvalidOperationException();
			}
		}

		public int MaxAmount
		{
			get
			{
				if (this.isFixed)
				{
					return this.fixedMaxAmount;
				}
				switch (this.Kind)
				{
				case QuantityFacade.Type.Gold:
				case QuantityFacade.Type.Souls:
				case QuantityFacade.Type.Skulls:
					// An uncapped currency reports int.MaxValue (2147483647) as its maximum rather
					// than a real cap.
					if (!this.CurrencyInventory.IsCapped((CURRENCY_IDs)this.Kind))
					{
						return 2147483647;
					}
					return this.CurrencyInventory.GetCap((CURRENCY_IDs)this.Kind);
				case QuantityFacade.Type.Xp:
					return this.Progression.GetMaxXp();
				case QuantityFacade.Type.Torches:
					return this.KeyStock.GetMaxKeys();
				}
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// The icon's sprite, named after the quantity.
		/// </summary>
		public string Sprite
		{
			get { return this.Name + "_icon"; }
		}

		public string Name
		{
			get
			{
				switch (this.Kind)
				{
				case QuantityFacade.Type.Gold:
				case QuantityFacade.Type.Souls:
				case QuantityFacade.Type.Skulls:
					// Currencies take their key from CurrencyUtil, Xp and Torches come from the
					// string table, and Legacy_Points uses a literal. Sprite appends "_icon" to
					// whichever of these is returned.
					return CurrencyUtil.GetCurrencyKey((CURRENCY_IDs)this.Kind);
				case QuantityFacade.Type.Xp:
					return StringTable.GetString2(40086);
				case QuantityFacade.Type.Torches:
					return StringTable.GetString2(19553);
				case QuantityFacade.Type.Legacy_Points:
					return "legacy_points";
				}
				throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Managers are resolved at once so the getters work before anyone listens. The counting
		/// dispatcher replaces the inherited one, so listener additions and removals drive
		/// OnListenerCountChanged.
		/// </summary>
		public QuantityFacade(QuantityFacade.Type kind)
		{
			this.ResolveManagers();
			this.Kind = kind;
			QuantityFacade.DispatcherWithListenerCount listenerCountDispatcher = new QuantityFacade.DispatcherWithListenerCount();
			listenerCountDispatcher.CountChanged = new QuantityFacade.DispatcherWithListenerCount.ListenerCountChangedDelegate(this.OnListenerCountChanged);
			this.dispatcher = listenerCountDispatcher;
		}

		/// <summary>
		/// Chains to the single-argument constructor, so the counting dispatcher is set up here
		/// too, then switches the getters to the given values.
		/// </summary>
		public QuantityFacade(QuantityFacade.Type kind, int amount, int maxAmount)
			: this(kind)
		{
			this.ResolveManagers();
			this.isFixed = true;
			this.fixedAmount = amount;
			this.fixedMaxAmount = maxAmount;
		}

		private bool IsCurrency()
		{
			return this.Kind == QuantityFacade.Type.Gold || this.Kind == QuantityFacade.Type.Skulls || this.Kind == QuantityFacade.Type.Souls;
		}

		private void OnDungeonKeysChanged(DungeonKeysEvent keysEvent = null)
		{
			if (this.Kind == QuantityFacade.Type.Torches)
			{
				this.Dispatcher.Dispatch(new QuantityEvent(QuantityEventType.AmountChanged, this));
			}
		}

		/// <summary>
		/// For Xp, only an event whose currencyType is XP matters, and it raises both AmountChanged
		/// and MaxAmountChanged. For Gold, Souls or Skulls, the event's numeric currency id must
		/// equal Kind's value. Torches and Legacy_Points return without dispatching.
		/// </summary>
		private void OnCurrencyChanged(CurrencyEvent currencyEvent = null)
		{
			if (this.Kind == QuantityFacade.Type.Xp)
			{
				if (currencyEvent.currencyType == CURRENCY_IDs.XP)
				{
					this.Dispatcher.Dispatch(new QuantityEvent(QuantityEventType.AmountChanged, this));
					this.Dispatcher.Dispatch(new QuantityEvent(QuantityEventType.MaxAmountChanged, this));
					return;
				}
			}
			if (!this.IsCurrency())
			{
				return;
			}
			if ((int)currencyEvent.currencyType == (int)this.Kind)
			{
				this.Dispatcher.Dispatch(new QuantityEvent(QuantityEventType.AmountChanged, this));
			}
		}

		/// <summary>
		/// Reads the managers from ObjectManagerHub.Instance on every call, so a later
		/// resubscription picks up whichever instances are current at that time.
		/// </summary>
		private void ResolveManagers()
		{
			this.CurrencyInventory = ObjectManagerHub.Instance.InventoryManager.GetCurrencies();
			this.KeyStock = ObjectManagerHub.Instance.InventoryManager.GetDungeonKeys();
			this.Buildings = ObjectManagerHub.Instance.BuildingManager;
			this.Progression = ObjectManagerHub.Instance.PlayerProgression;
			this.Achievements = ObjectManagerHub.Instance.AchievementManager;
		}

		/// <summary>
		/// Runs when the listener count leaves zero. All four subscriptions are made whatever the
		/// Kind, and the handlers decide what to forward.
		/// </summary>
		private void SubscribeToManagers()
		{
			this.ResolveManagers();
			this.CurrencyInventory.Dispatcher.AddListener<CurrencyEvent>(new Common.EventManagement.Events.EventDelegate<CurrencyEvent>(this.OnCurrencyChanged));
			this.KeyStock.Dispatcher.AddListener<DungeonKeysEvent>(new Common.EventManagement.Events.EventDelegate<DungeonKeysEvent>(this.OnDungeonKeysChanged));
			this.Achievements.Dispatcher.AddListener<AchievementEvent>(new Common.EventManagement.Events.EventDelegate<AchievementEvent>(this.OnAchievementEvent));
			this.Progression.Dispatcher.AddListener<PlayerProgressionEvent>(new Common.EventManagement.Events.EventDelegate<PlayerProgressionEvent>(this.OnProgressionEvent));
		}

		/// <summary>
		/// Each removal builds a new delegate for the same instance method and relies on delegate
		/// equality by target and method to match the one added earlier. References are nulled
		/// afterwards, so a second call, such as from the finalizer after the count already hit
		/// zero, skips every removal.
		/// </summary>
		private void UnsubscribeFromManagers()
		{
			if (this.CurrencyInventory != null)
			{
				this.CurrencyInventory.Dispatcher.RemoveListener<CurrencyEvent>(new Common.EventManagement.Events.EventDelegate<CurrencyEvent>(this.OnCurrencyChanged));
			}
			this.CurrencyInventory = null;
			if (this.KeyStock != null)
			{
				this.KeyStock.Dispatcher.RemoveListener<DungeonKeysEvent>(new Common.EventManagement.Events.EventDelegate<DungeonKeysEvent>(this.OnDungeonKeysChanged));
			}
			this.KeyStock = null;
			if (this.Achievements != null)
			{
				this.Achievements.Dispatcher.RemoveListener<AchievementEvent>(new Common.EventManagement.Events.EventDelegate<AchievementEvent>(this.OnAchievementEvent));
			}
			this.Achievements = null;
			if (this.Progression != null)
			{
				this.Progression.Dispatcher.RemoveListener<PlayerProgressionEvent>(new Common.EventManagement.Events.EventDelegate<PlayerProgressionEvent>(this.OnProgressionEvent));
			}
			this.Progression = null;
		}

		/// <summary>
		/// Only Xp facades react, and only to a claimed achievement, raising both amount and
		/// maximum changes.
		/// </summary>
		private void OnAchievementEvent(AchievementEvent achievementEvent)
		{
			if (this.Kind == QuantityFacade.Type.Xp)
			{
				if (achievementEvent.EventType == ACHIEVEMENT_EVENT_TYPE.ACHIEVEMENT_CLAIMED)
				{
					this.NotifyAmountAndMaxChanged();
				}
			}
		}

		/// <summary>
		/// Unlike the other handlers, this one does not check Kind, so a level-up raises
		/// AmountChanged and MaxAmountChanged on every subscribed facade.
		/// </summary>
		private void OnProgressionEvent(PlayerProgressionEvent progressionEvent)
		{
			if (progressionEvent.EventType == ProgressionEventType.LevelUp)
			{
				this.NotifyAmountAndMaxChanged();
			}
		}

		private void NotifyAmountAndMaxChanged()
		{
			this.Dispatcher.Dispatch(new QuantityEvent(QuantityEventType.AmountChanged, this));
			this.Dispatcher.Dispatch(new QuantityEvent(QuantityEventType.MaxAmountChanged, this));
		}

		/// <summary>
		/// Unsubscribes from any managers still referenced when the object is collected.
		/// </summary>
		~QuantityFacade()
		{
			this.UnsubscribeFromManagers();
		}

		/// <summary>
		/// Only the zero edges matter: 0 to 1 subscribes and 1 to 0 unsubscribes. Counts such as 2
		/// to 3 or 3 to 2 change nothing, so each facade holds at most one set of manager
		/// subscriptions.
		/// </summary>
		private void OnListenerCountChanged(int newCount, int prevCount)
		{
			if (newCount != 0 && prevCount == 0)
			{
				this.SubscribeToManagers();
			}
			else if (newCount == 0 && prevCount != 0)
			{
				this.UnsubscribeFromManagers();
			}
		}
	}
}
