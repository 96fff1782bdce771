using Common.Item;
using Common.Util;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Shows a crafted item: its name, quality and power.
	/// </summary>
	public class UniqueItemAttributes : MonoBehaviour
	{
		public UILabel itemName;
		public UILabel quality;
		public UILabel power;

		public void SetItem(EquipableItem item)
		{
			itemName.text = item.GetDisplayName();
			quality.text = LocaUtil.GetText(item.Rarity.ToString());
			power.text = TextUtil.FormatInteger(Mathf.RoundToInt(item.GetCraftedData().power));
		}
	}
}
