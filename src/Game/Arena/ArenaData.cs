/*
 * Gives the reasons an arena run ends, and whether an arena event is active or expired.
 */
using UnityEngine;

namespace Game.Arena
{
	public enum ArenaExitCode { TimeUp, HeroKO, AllWavesCleared}
	public enum ArenaEventStatus{ Active, Expired };
}
