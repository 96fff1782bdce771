using Common.Material;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// The badge on a reward tile; hidden for a reward without one.
	/// </summary>
	public class GenericLootBadge : MonoBehaviour
	{
		public void Set(GenericLoot.BadgeType type)
		{
			gameObject.SetActive(type != GenericLoot.BadgeType.None);
		}
	}
}
