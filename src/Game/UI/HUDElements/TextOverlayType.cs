/*
 * Names eight kinds of text overlay; Undefined is 0, so an unset field of this type reads as
 * Undefined.
 */
using UnityEngine;

namespace Game.UI.HUDElements
{
	public enum TextOverlayType
	{
		Undefined,
		LevelIntro,
		BossFight,
		UltimateCharged,
		Death,
		LevelUnlocked,
		Arena,
		ArenaKO
	}
}
