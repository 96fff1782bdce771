/*
 * Collects the layout-state components on an object, keyed by their UI layout, and applies the one
 * matching the active layout. On enable it listens for UIChangeEvent from the dialog manager's
 * dispatcher. If the UI root is already loaded, it also applies a layout at once. Unity runs Awake
 * before OnEnable, so Rects is filled before the first layout change can look it up.
 */
using System.Collections.Generic;
using Common.Util;
using Common.ObjectManager;
using Common.EventManagement;
using UnityEngine;
using Common.UI.Manager;

namespace Common.UI.NGUI
{
	[ExecuteInEditMode]
	public abstract class LayoutList<T>: MonoBehaviour where T: MonoBehaviour, ILayoutState
	{
		protected abstract Dictionary<UI_LAYOUT, T> CreateRects();

		/// <summary>
		/// If two components report the same layout, the one found later replaces the earlier
		/// entry.
		/// </summary>
		public Dictionary<UI_LAYOUT, T> Rects = new Dictionary<UI_LAYOUT, T>();

		public UI_LAYOUT defaultLayout = UI_LAYOUT.SMALL_TABLET;
		bool isEventsRegistered = false;
		private UI_LAYOUT _layout = UI_LAYOUT.SMALL_TABLET;
		public UI_LAYOUT layout
		{
			get { return _layout; }
			// Any assignment applies a layout immediately, even when the value is the same.
			set
			{
				_layout = value;
				UpdateCurrentLayout();
			}
		}

		public bool useDefaultLayout = true;

		void Awake()
		{
			UpdateList();
		}

		void Start()
		{
			UpdateCurrentLayout();
		}

		/// <summary>
		/// Fills or overwrites entries from the components on this object. Entries whose component
		/// is gone are not removed.
		/// </summary>
		protected void UpdateList()
		{
			T[] components = GetComponents<T>();

			foreach (T state in components)
			{
				Rects[state.GetLayout()] = state;
			}
		}

		/// <summary>
		/// With useDefaultLayout off, the current layout is used first and defaultLayout is the
		/// fallback. With it on, defaultLayout is always used. If neither entry exists, nothing
		/// happens.
		/// </summary>
		protected void UpdateCurrentLayout()
		{
			T layoutState = null;

			if (useDefaultLayout == false)
			{
				if (!Rects.TryGetValue(layout, out layoutState))
					Rects.TryGetValue(defaultLayout, out layoutState);
			}
			else
				Rects.TryGetValue(defaultLayout, out layoutState);

			if (layoutState != null)
				layoutState.UpdateLayout();
		}

		/**
	* Event registration and deregistration
	*/
		void OnEnable()
		{
			AddListeners();
		}

		void OnDisable()
		{
			RemoveListeners();
		}

		private void AddListeners()
		{
			ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<UIChangeEvent>(OnLayoutStateChanged);
			if (ObjectManagerHub.Instance.DialogManager.LoadedUIRoot)
			{
				OnLayoutStateChanged();
			}
		}

		private void RemoveListeners()
		{
			// The manager or its dispatcher may already be gone when the object is disabled, so
			// removal is skipped.
			if (ObjectManagerHub.Instance.DialogManager == null)
			{
				return;
			}

			if (ObjectManagerHub.Instance.DialogManager.Dispatcher == null)
			{
				return;
			}

			ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<UIChangeEvent>(OnLayoutStateChanged);
		}

		/**
	 * Given a layout it checks if it is different to the current layout and if it is
	 * it assigns the new layout.
	 */
		private void OnLayoutStateChanged(UIChangeEvent e = null)
		{
			if (useDefaultLayout)
				applyLayoutIfChanged(defaultLayout);
			else if (e != null)
				applyLayoutIfChanged(e.Layout);
			else
				applyLayoutIfChanged(ObjectManagerHub.Instance.DialogManager.UILayout);
		}

		private void applyLayoutIfChanged(UI_LAYOUT l)
		{
			// The flag makes the first call always assign, even when the value equals the initial
			// SMALL_TABLET. Later calls assign only on a real change.
			if (l != layout || !isEventsRegistered)
			{
				layout = l;
				isEventsRegistered = true;
			}
		}
	}
}
