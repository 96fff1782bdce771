/*
 * World map stages, where each settled view is preceded by its transition state.
 */
using UnityEngine;

namespace WorldMap
{
	public enum WorldMapState
	{
		TransitionToOverworld,
		Overworld,
		TransitionToArea,
		Area
	}
}
