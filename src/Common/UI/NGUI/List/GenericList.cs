using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.NGUI.List
{
	/// <summary>
	/// A list of rows built from a row prefab under a grid, with an optional header row. Each row's
	/// labels take the entry's labels in order; the owner may format each label and each row
	/// (OnFormatLabel, OnFormatCustom); a row's ListEntry keeps its entry's values. At most maxEntries rows are shown; Expand hands the list to
	/// whoever shows it in full.
	/// </summary>
	public class GenericList : MonoBehaviour
	{
		public delegate void FormatLabel(int index, int key, int state, UILabel label, string name);

		public delegate void FormatCustom(int index, int key, int state, GameObject go, string name, Dictionary<string, string> metaData);

		public event FormatLabel OnFormatLabel;

		public event FormatCustom OnFormatCustom;

		public event Action<GenericList> OnExpand;

		public event Action<int> OnSelect;

		public UIGrid grid;

		public GameObject rowPrefab;

		public GameObject header;

		public int maxEntries = 10;

		private ListEntryData headerData;

		private List<ListEntryData> data = new List<ListEntryData>();

		private readonly List<GameObject> rows = new List<GameObject>();

		public void SetHeaderData(ListEntryData entry)
		{
			headerData = entry;
			if (header != null && entry != null)
			{
				FillRow(header, -1, entry);
			}
		}

		public void SetData(List<ListEntryData> entries)
		{
			data = entries ?? new List<ListEntryData>();
			foreach (GameObject row in rows)
			{
				Destroy(row);
			}
			rows.Clear();
			for (int i = 0; i < data.Count && i < maxEntries; i++)
			{
				GameObject row = NGUITools.AddChild(grid != null ? grid.gameObject : gameObject, rowPrefab);
				row.SetActive(true);
				rows.Add(row);
				FillRow(row, i, data[i]);
			}
			if (grid != null)
			{
				grid.Reposition();
			}
		}

		public int GetEntryCount()
		{
			return data.Count;
		}

		/// <summary>Shows this list's header and entries in the other list.</summary>
		public void CopyDataToList(GenericList other)
		{
			if (headerData != null)
			{
				other.SetHeaderData(headerData);
			}
			other.SetData(new List<ListEntryData>(data));
		}

		/// <summary>
		/// Selects the row: its selectable element announces it, and OnSelect is told.
		/// </summary>
		public void SelectIndex(int index)
		{
			if (index >= 0 && index < rows.Count)
			{
				rows[index].TriggerSelected();
			}
			if (index >= 0 && index < data.Count && OnSelect != null)
			{
				OnSelect(index);
			}
		}

		public void Expand()
		{
			if (OnExpand != null)
			{
				OnExpand(this);
			}
		}

		private void FillRow(GameObject row, int index, ListEntryData entry)
		{
			ListEntry listEntry = row.GetComponent<ListEntry>();
			if (listEntry != null)
			{
				listEntry.SetData(entry);
			}
			UILabel[] labels = row.GetComponentsInChildren<UILabel>(true);
			for (int i = 0; i < labels.Length && i < entry.labels.Count; i++)
			{
				labels[i].text = entry.labels[i];
				if (OnFormatLabel != null)
				{
					OnFormatLabel(i, entry.key, entry.state, labels[i], labels[i].name);
				}
			}
			if (OnFormatCustom != null)
			{
				OnFormatCustom(index, entry.key, entry.state, row, row.name, entry.metaData);
			}
		}
	}
}
