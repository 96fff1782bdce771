/*
 * Rendering quality choice; Mobile is value 0 and so the default.
 */
using UnityEngine;

namespace AmplifyColor
{
	public enum Quality
	{
		Mobile,
		Standard
	}
}
