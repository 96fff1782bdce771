#region using

using Common.UI;
using UnityEngine;

#endregion

namespace Common.UI.Elements
{
	/// <summary>
	/// Explicit values keep serialized numbers stable; Normal is zero and so the default.
	/// </summary>
	public enum ColorState
	{
		/// <summary>
		/// The normal.
		/// </summary>
		Normal = 0,
	
		/// <summary>
		/// The active.
		/// </summary>
		Active = 1,
	
		/// <summary>
		/// The disabled.
		/// </summary>
		Disabled = 2
	}
}
