using System.Collections.Generic;
using UnityEngine;

namespace UIManagement
{
	/// <summary>
	/// The chain of dialogs that led to the dialog it sits on, oldest first.
	/// </summary>
	public class DialogCallHierarchy : MonoBehaviour
	{
		public List<Caller> hierarchy = new List<Caller>();

		/// <summary>
		/// Appends the chain of source (when there is one) to target.
		/// </summary>
		public static void CloneList(DialogCallHierarchy source, DialogCallHierarchy target)
		{
			if (source == null || target == null)
				return;
			target.hierarchy.AddRange(source.hierarchy);
		}
	}
}
