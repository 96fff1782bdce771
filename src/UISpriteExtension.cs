/*
 * Sets a UISprite's sprite name, by default first asking the rendering-state factory to load the
 * atlas for that name.
 */
using Common.Item;
using Common.ObjectManager;
using UnityEngine;

public static class UISpriteExtension
{
	public static void SetSprite( this UISprite a, IRenderableIcon item, bool load = true, bool atlasModeEnabled = true )
	{
		// The item's display name serves as the sprite name.
		a.SetSprite( item.GetDisplayName(), load, atlasModeEnabled );
	}

	public static void SetSprite( this UISprite a, string spriteName, bool load = true, bool atlasModeEnabled = true )
	{
		if ( load )
		{
			ObjectManagerHub.Instance.RenderingStateFactory.LoadAtlasOnDemand( spriteName, atlasModeEnabled, false );
		}
		a.spriteName = spriteName;
	}
}
