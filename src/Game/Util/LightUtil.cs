using UnityEngine;

namespace Game.Util
{
	/// <summary>
	/// Light helpers for dialogs that show 3D models over the scene.
	/// </summary>
	public static class LightUtil
	{
		/// <summary>
		/// Turns the scene behind the dialog grey: every light outside the dialog keeps its
		/// brightness but loses its colour. The dialog's own lights are left as they are.
		/// </summary>
		public static void ConvertToGrey(GameObject dialog)
		{
			foreach (Light light in Object.FindObjectsOfType<Light>())
			{
				if (dialog != null && light.transform.IsChildOf(dialog.transform))
				{
					continue;
				}
				float grey = light.color.grayscale;
				light.color = new Color(grey, grey, grey, light.color.a);
			}
		}
	}
}
