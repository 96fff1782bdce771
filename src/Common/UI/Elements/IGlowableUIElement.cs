using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Implementers raise glow toward a target level; warning mode defaults to off when omitted.
	/// </summary>
	public interface IGlowableUIElement
	{
		/// <summary>
		/// Increases the glow to the given intensity.
		/// </summary>
		/// <param name="intensity">Intensity.</param>
		/// <param name="warningMode">If set to <c>true</c> warning mode.</param>
		void IncreaseGlowTo(float intensity, bool warningMode = false);
	}

}
