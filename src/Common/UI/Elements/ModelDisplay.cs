using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Shows one 3D model under modelRoot in a dialog; a new model replaces the one shown.
	/// </summary>
	public class ModelDisplay : MonoBehaviour
	{
		public Transform modelRoot;

		private GameObject current;

		/// <summary>
		/// Shows the item's model, named after the item.
		/// </summary>
		public void SetItem(Common.Item.Item item)
		{
			this.item = item;
			SetMesh(item == null ? null : item.CreateMesh(), item == null ? null : item.GetName());
		}

		/// <summary>
		/// Shows no model.
		/// </summary>
		public void Reset()
		{
			SetItem(null);
		}

		private Common.Item.Item item;

		/// <summary>
		/// The item shown; null when none is.
		/// </summary>
		public Common.Item.Item GetItem()
		{
			return item;
		}

		/// <summary>
		/// Shows no model (as Reset).
		/// </summary>
		public void ClearDisplay()
		{
			Reset();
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
