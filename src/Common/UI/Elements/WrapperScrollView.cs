using System.Collections.Generic;
using Common.EventManagement;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// A long vertical list shown with a few pooled row objects (the children of content): as the
	/// panel scrolls, each row object is moved to the data row it now stands for and handed to
	/// ConfigureGameObject with that index. Rows past the end are configured too (subclasses show
	/// them empty). Selections made inside the rows go to ProcessSelectedUIElement, which keeps
	/// them in selectedCol/selectedRow (or selectedIndex/selectedObjBounds) so reused rows can be
	/// highlighted again.
	/// </summary>
	public abstract class WrapperScrollView : MonoBehaviour
	{
		/// <summary>Cells per row object.</summary>
		public int cols = 1;

		/// <summary>Distance between two rows.</summary>
		public float rowHeight = 100f;

		/// <summary>The parent of the row objects; this object when not set.</summary>
		public Transform content;

		protected int selectedCol = -1;
		protected int selectedRow = -1;
		protected int selectedIndex = -1;
		protected int selectedObjBounds = -1;

		private int size;
		private int firstRow = -1;
		private UIPanel panel;
		private List<GameObject> rows;
		private Dictionary<GameObject, SelectedUIElement[]> cachedElements = new Dictionary<GameObject, SelectedUIElement[]>();

		private void Start()
		{
			Initialize();
		}

		protected virtual void Initialize()
		{
			panel = GetComponent<UIPanel>();
		}

		private void OnEnable()
		{
			Events.Instance.AddListener<SelectedUIEvent>(OnSelected);
			OnEnableActions();
		}

		private void OnDisable()
		{
			Events.Instance.RemoveListener<SelectedUIEvent>(OnSelected);
			OnDisableActions();
		}

		protected virtual void OnEnableActions()
		{
		}

		protected virtual void OnDisableActions()
		{
		}

		protected abstract void ProcessSelectedUIElement(SelectedUIEvent e);

		protected abstract void ConfigureGameObject(GameObject go, int index, int realIndex, SelectedUIElement[] cachedElements);

		/// <summary>
		/// The list now has this many rows: every row object is configured again.
		/// </summary>
		protected void SetupSize(int size)
		{
			this.size = size;
			ConfigureRows(GetFirstRow());
		}

		private void LateUpdate()
		{
			int first = GetFirstRow();
			if (first != firstRow)
			{
				ConfigureRows(first);
			}
		}

		/// <summary>The data row of the topmost row object, from how far the panel has scrolled.</summary>
		private int GetFirstRow()
		{
			if (panel == null || rowHeight <= 0f)
			{
				return 0;
			}
			int first = Mathf.FloorToInt(-panel.clipOffset.y / rowHeight);
			return Mathf.Clamp(first, 0, Mathf.Max(0, size - GetRows().Count));
		}

		private void ConfigureRows(int first)
		{
			firstRow = first;
			List<GameObject> pool = GetRows();
			for (int i = 0; i < pool.Count; i++)
			{
				GameObject go = pool[i];
				int index = first + i;
				Vector3 position = go.transform.localPosition;
				go.transform.localPosition = new Vector3(position.x, -index * rowHeight, position.z);
				ConfigureGameObject(go, index, index, GetCachedElements(go));
			}
		}

		private List<GameObject> GetRows()
		{
			if (rows == null)
			{
				rows = new List<GameObject>();
				Transform parent = content != null ? content : transform;
				for (int i = 0; i < parent.childCount; i++)
				{
					rows.Add(parent.GetChild(i).gameObject);
				}
			}
			return rows;
		}

		private SelectedUIElement[] GetCachedElements(GameObject go)
		{
			SelectedUIElement[] elements;
			if (!cachedElements.TryGetValue(go, out elements))
			{
				elements = go.GetComponentsInChildren<SelectedUIElement>(true);
				cachedElements[go] = elements;
			}
			return elements;
		}

		/// <summary>Only selections of objects inside this list's rows concern it.</summary>
		private void OnSelected(SelectedUIEvent e)
		{
			Transform parent = content != null ? content : transform;
			if (e.SelectedGameObject != null && e.SelectedGameObject.transform.IsChildOf(parent))
			{
				ProcessSelectedUIElement(e);
			}
		}
	}
}
