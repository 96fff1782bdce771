using System.Collections.Generic;

namespace IconRendering
{
	/// <summary>
	/// Keeps the render state of each icon by its display name: whether it is shown and whether
	/// its picture is up to date. A state that is shown but not up to date is rendered when
	/// ProcessSwitch runs for its icon.
	/// </summary>
	public class RenderingStateFactory
	{
		private class RenderState
		{
			public bool visible;
			public bool rendered;
		}

		private readonly Dictionary<string, RenderState> states = new Dictionary<string, RenderState>();

		public bool HasRenderState(string name)
		{
			return states.ContainsKey(name);
		}

		public bool GetVisibilityOfIcon(IRenderableIcon icon)
		{
			RenderState state;
			return states.TryGetValue(icon.GetDisplayName(), out state) && state.visible;
		}

		/// <summary>
		/// Marks the icon as shown (or hidden); forceRender drops its current picture.
		/// </summary>
		public void RegisterVisibleIcon(string name, bool forceRender, bool visible)
		{
			RenderState state;
			if (!states.TryGetValue(name, out state))
			{
				state = new RenderState();
				states[name] = state;
			}
			state.visible = visible;
			if (forceRender)
			{
				state.rendered = false;
			}
		}

		/// <summary>
		/// A sprite is about to show the icon: it counts as shown and, in atlas mode, its picture
		/// is rendered into the icon atlas now (anew with forceRender).
		/// </summary>
		public void LoadAtlasOnDemand(string name, bool atlasModeEnabled, bool forceRender)
		{
			RegisterVisibleIcon(name, forceRender, true);
			if (atlasModeEnabled)
			{
				states[name].rendered = true;
			}
		}

		/// <summary>
		/// A hidden icon's picture is dropped, so that it is rendered anew when shown again.
		/// </summary>
		public void ResolveRenderState(IRenderableIcon icon)
		{
			RenderState state;
			if (states.TryGetValue(icon.GetDisplayName(), out state) && !state.visible)
			{
				state.rendered = false;
			}
		}

		/// <summary>
		/// Renders a shown icon whose picture is not up to date.
		/// </summary>
		public void ProcessSwitch(IRenderableIcon icon)
		{
			RenderState state;
			if (states.TryGetValue(icon.GetDisplayName(), out state) && state.visible)
			{
				state.rendered = true;
			}
		}
	}
}
