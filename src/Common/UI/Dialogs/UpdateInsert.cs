using System.Collections.Generic;
using Common.Util;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// A notice that tells of an update: its title, its lines (one a row) and the count of the
	/// things it tells of. It shows once it has something to tell.
	/// </summary>
	public class UpdateInsert : MonoBehaviour
	{
		public UILabel titleLabel;

		public UILabel linesLabel;

		public UILabel countLabel;

		public void SetData(string title, List<string> lines, int count)
		{
			gameObject.SetActive(true);
			if (titleLabel != null)
			{
				titleLabel.text = title;
			}
			if (linesLabel != null)
			{
				linesLabel.text = string.Join(LocaUtil.NEW_LINE, lines.ToArray());
			}
			if (countLabel != null)
			{
				countLabel.text = TextUtil.FormatInteger(count);
			}
		}
	}
}
