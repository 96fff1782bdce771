using System.Collections.Generic;

namespace IconRendering
{
	/// <summary>
	/// Keeps whether each icon, by its display name, is shown. No icon pictures are rendered
	/// here (there is no renderer), so the render steps (ResolveRenderState, ProcessSwitch) have
	/// nothing to do.
	/// </summary>
	public class RenderingStateFactory
	{
		private readonly Dictionary<string, bool> shown = new Dictionary<string, bool>();

		public bool HasRenderState(string name)
		{
			return shown.ContainsKey(name);
		}

		public bool GetVisibilityOfIcon(IRenderableIcon icon)
		{
			bool visible;
			return shown.TryGetValue(icon.GetDisplayName(), out visible) && visible;
		}

		/// <summary>
		/// Marks the icon as shown (or hidden).
		/// </summary>
		public void RegisterVisibleIcon(string name, bool forceRender, bool visible)
		{
			shown[name] = visible;
		}

		/// <summary>
		/// A sprite is about to show the icon: it counts as shown.
		/// </summary>
		public void LoadAtlasOnDemand(string name, bool atlasModeEnabled, bool forceRender)
		{
			RegisterVisibleIcon(name, forceRender, true);
		}

		public void ResolveRenderState(IRenderableIcon icon)
		{
		}

		public void ProcessSwitch(IRenderableIcon icon)
		{
		}
	}
}
