/*
 * Three layout modes; PixelPerfect is 0, so an unset field of this type defaults to it.
 */
using UnityEngine;

namespace Login
{
	public enum LogoLayouterMode
	{
		PixelPerfect,
		ScaleToFitWidth,
		ScaleToFitHeight
	}
}
