/*
 * Holds one skillbook item for a UI element; GetData returns whatever the last SetData call
 * stored, including null.
 */
using Common.Item;
using Common.ObjectManager;
using Common.UI.Manager;
using UnityEngine;

namespace Village.UI.LibraryUI
{
	public class LibraryData : MonoBehaviour, IData<SkillbookItem>
	{
		private SkillbookItem _skillbookItem;

		public LibraryData()
		{
		}

		public void SetData(SkillbookItem data)
		{
			this._skillbookItem = data;
		}

		public SkillbookItem GetData()
		{
			return this._skillbookItem;
		}
	}
}
