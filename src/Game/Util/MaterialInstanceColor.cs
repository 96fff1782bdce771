using UnityEngine;

namespace Game.Util
{
	/// <summary>
	/// Gives the object's renderer its own copy of the material (material, else the renderer's)
	/// and sets that copy's colour, so objects sharing a material can be coloured one by one.
	/// </summary>
	public class MaterialInstanceColor : MonoBehaviour
	{
		public Material material;

		private Material instance;
		private Color currentColor = Color.white;

		/// <summary>Setting the colour it already has changes nothing.</summary>
		public Color color
		{
			get { return currentColor; }
			set
			{
				if (value != currentColor || instance == null)
				{
					ForceSetColor(value);
				}
			}
		}

		public void ForceSetColor(Color newColor)
		{
			currentColor = newColor;
			if (instance == null)
			{
				Renderer ownRenderer = GetComponent<Renderer>();
				if (ownRenderer == null)
				{
					return;
				}
				instance = new Material(material != null ? material : ownRenderer.sharedMaterial);
				ownRenderer.sharedMaterial = instance;
			}
			instance.color = newColor;
		}
	}
}
