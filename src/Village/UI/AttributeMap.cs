using Common.Item;
using Common.UI.Dialogs;

namespace Village.UI
{
	/// <summary>
	/// One attribute the keep shows for the selected hero, and the widget that shows it.
	/// </summary>
	[System.Serializable]
	public class AttributeMap
	{
		public ITEM_EFFECT_TYPE attribute;

		public AttributeData data;
	}
}
