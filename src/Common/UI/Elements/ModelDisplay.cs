using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Shows one 3D model (an item's) under modelRoot in a dialog; a new model replaces the one
	/// shown.
	/// </summary>
	public class ModelDisplay : MonoBehaviour
	{
		public Transform modelRoot;

		private GameObject current;

		private Common.Item.Item item;

		/// <summary>
		/// Shows the item's model; null shows nothing.
		/// </summary>
		public void SetItem(Common.Item.Item item)
		{
			this.item = item;
			SetMesh(item != null ? item.CreateMesh() : null, string.Empty);
		}

		public Common.Item.Item GetItem()
		{
			return item;
		}

		/// <summary>
		/// Turns the model back to how it was first shown.
		/// </summary>
		public void Reset()
		{
			if (current != null)
			{
				current.transform.localRotation = Quaternion.identity;
			}
		}

		/// <summary>
		/// Shows nothing.
		/// </summary>
		public void ClearDisplay()
		{
			SetItem(null);
		}

		/// <summary>
		/// Puts the model (an instance the caller made) in place of the shown one; a non-empty
		/// name renames it.
		/// </summary>
		public void SetMesh(GameObject model, string name)
		{
			if (current != null)
			{
				current.transform.parent = null;
				Destroy(current);
			}
			current = model;
			if (model == null)
			{
				return;
			}
			if (!string.IsNullOrEmpty(name))
			{
				model.name = name;
			}
			model.transform.parent = modelRoot != null ? modelRoot : transform;
			model.transform.localPosition = Vector3.zero;
			model.transform.localRotation = Quaternion.identity;
		}
	}
}
