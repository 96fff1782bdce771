using UnityEngine;

/// <summary>
/// Hands its colour to a sprite each frame, so that an animation of this object (the intro's
/// curtain) colours a sprite of the UI.
/// </summary>
public class SpriteColorProxy : MonoBehaviour
{
	public UISprite sprite;
	public Color color = Color.white;

	void LateUpdate()
	{
		if (sprite != null)
		{
			sprite.color = color;
		}
	}
}
