using Common.EventManagement;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A selectable UI element: a click selects it and announces the selection on the global
	/// dispatcher; it stays highlighted until another element is selected or the selection is
	/// cleared.
	/// </summary>
	public class SelectedUIElement : MonoBehaviour
	{
		public UI_ELEMENT_TYPE elementType;

		/// <summary>Shown while the element is highlighted.</summary>
		public GameObject highlight;

		private bool highlighted;

		private void OnEnable()
		{
			Events.Instance.AddListener<SelectedUIEvent>(OnSelected);
		}

		private void OnDisable()
		{
			Events.Instance.RemoveListener<SelectedUIEvent>(OnSelected);
		}

		private void OnClick()
		{
			Trigger();
		}

		/// <summary>
		/// Selects this element; an element already highlighted announces itself again only when
		/// forced.
		/// </summary>
		public void Trigger(bool force = false)
		{
			if (highlighted && !force)
				return;
			IsHighlighted(true);
			Events.Instance.Dispatch(new SelectedUIEvent(elementType, gameObject, EventFlag.None));
		}

		public bool IsHighlighted()
		{
			return highlighted;
		}

		/// <summary>
		/// Sets the highlight, as scroll views do when they reuse an element for another entry.
		/// </summary>
		public void IsHighlighted(bool state)
		{
			highlighted = state;
			if (highlight != null)
				highlight.SetActive(state);
		}

		private void OnSelected(SelectedUIEvent e)
		{
			if (e.SelectedGameObject != gameObject)
				IsHighlighted(false);
		}
	}
}
