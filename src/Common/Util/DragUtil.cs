using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// The drag visual of items: one DraggableItem, made from its view under the UI root the
	/// first time an item is dragged and reused after.
	/// </summary>
	public static class DragUtil
	{
		public const string DraggableItemPath = "NGUI/UI/Elements/DraggableItem";

		private static DraggableItem draggable;

		/// <summary>
		/// The drag visual, under the UI root of the object the drag starts from.
		/// </summary>
		public static DraggableItem CreateDraggableItem(MonoBehaviour source)
		{
			if (draggable == null)
			{
				UIRoot root = NGUITools.FindInParents<UIRoot>(source.gameObject);
				GameObject prefab = ResourceUtil.Load<GameObject>(DraggableItemPath, false);
				GameObject go = root != null ? NGUITools.AddChild(root.gameObject, prefab) : Object.Instantiate(prefab);
				draggable = go.GetComponent<DraggableItem>();
			}
			return draggable;
		}
	}
}
