#region using

using Common.UI;
using Common.UI.Elements;
using Common.UI.LayoutData;
using Common.UI.Manager;
using Common.Util;
using Game.Core;
using Game.Gameplay;
using UnityEngine;

#endregion

namespace Common.UI.Dialogs
{
/// <summary>
/// Values are explicit, so stored or transmitted numbers stay stable if members are reordered.
/// </summary>
public enum ChatType
{
	/// <summary>
	/// Global level 
	/// </summary>
	Global = 0,
	
	/// <summary>
	/// Guild level
	/// </summary>
	Guild = 1,
	
	/// <summary>
	/// Private user chat
	/// </summary>
	Private = 2,
}
}
