/*
 * Base for a component that pushes layout-specific settings into a component of type T on this
 * object and on its children. Awake caches those components once. UpdateLayout, called by a
 * LayoutList, then passes each one to SetParams.
 */
using System;
using Common.Util;
using Common.ObjectManager;
using Common.EventManagement;
using UnityEngine;
using Common.UI.Manager;

namespace Common.UI.NGUI
{
	[ExecuteInEditMode]
	public abstract class LayoutState<T> : MonoBehaviour, ILayoutState where T : MonoBehaviour
	{
		public UI_LAYOUT layout = UI_LAYOUT.SMALL_TABLET;
		public T component = null;
		public T[] childComponents = null;
		public Boolean includeChildren = true;

		void Awake()
		{
			// This subclass hook runs before the components are cached.
			UpdateConfigParams();
			component = GetComponent<T>();
			if(includeChildren)
				childComponents = GetComponentsInChildren<T>();
		}

		protected virtual void UpdateConfigParams()
		{ }

		public UI_LAYOUT GetLayout()
		{
			return layout;
		}

		public virtual void UpdateLayout()
		{
			if (HasComponent())
				SetParams(component);

			// Null entries, such as destroyed children, are skipped. Any child with a
			// ParentLayoutIgnore component is skipped too.
			if (HasChildComponents())
				foreach (var childComponent in childComponents)
					if (childComponent != null)
						if (childComponent.gameObject.GetComponent<ParentLayoutIgnore>() == null)
							SetParams(childComponent);
		}

		protected Boolean HasComponent()
		{
			return component != null;
		}

		protected Boolean HasChildComponents()
		{
			return includeChildren && childComponents != null && childComponents.Length > 0;
		}

		protected abstract void SetParams(T component);
	}
}
