using UnityEngine;

namespace Common.UI.NGUI
{
	/// <summary>
	/// Marks a sprite that is resized to its sprite's pixel size when a LayoutAtlas swaps its atlas.
	/// </summary>
	public class MakePixelPerfect : MonoBehaviour
	{
	}
}
