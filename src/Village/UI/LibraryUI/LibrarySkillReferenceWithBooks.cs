/*
 * Adds a row of book toggles to the lockable slot. After a successful base redraw, only the first
 * levels[0].unlockCost toggles are shown (a cost of 3 shows three of five). All of them are
 * checked once the skill reaches its last level.
 */
using System.Collections.Generic;
using Common.UI.Elements;
using UnityEngine;

namespace Village.UI.LibraryUI
{
	public class LibrarySkillReferenceWithBooks : LockableLibrarySkillReference
	{
		public List<UIToggle> bookBacks;

		public override bool UpdateData()
		{
			bool flag = base.UpdateData();
			bool result;
			if (flag)
			{
				int num = 0;
				using (List<UIToggle>.Enumerator enumerator = this.bookBacks.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						UIToggle current = enumerator.Current;
						current.gameObject.SetActive(num < this.skillDescription.levels[0].unlockCost);
						current.value = this.skillData.level >= this.skillDescription.levels.Length;
						num++;
					}
				}
				result = true;
			}
			else
			{
				result = false;
			}
			return result;
		}
	}
}
