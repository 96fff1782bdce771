using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;

namespace Common.Dungeon
{
	/// <summary>
	/// The play time of one dungeon session. It stands still while the session has lost its hero
	/// and runs on once a hero is back in play.
	/// </summary>
	public class DungeonSessionTimer
	{
		public const string HeroesLostKey = "heroes_lost";

		private float startTime;
		private float pausedAt = -1f;
		private float pausedTotal;
		private int heroesLost;

		public DungeonSessionTimer()
		{
			startTime = Time.time;
		}

		/// <summary>
		/// A hero was lost: counted, written into the request's payload, and the clock stops.
		/// Needs no part of the answer.
		/// </summary>
		public ServerCallback AddHeroesLostInSession(JObject payload)
		{
			heroesLost++;
			payload[HeroesLostKey] = heroesLost;
			if (pausedAt < 0f)
			{
				pausedAt = Time.time;
			}
			return null;
		}

		public void Resume()
		{
			if (pausedAt >= 0f)
			{
				pausedTotal += Time.time - pausedAt;
				pausedAt = -1f;
			}
		}

		/// <summary>Seconds played in this session, without the time it stood still.</summary>
		public float GetSessionTime()
		{
			float now = pausedAt >= 0f ? pausedAt : Time.time;
			return now - startTime - pausedTotal;
		}
	}
}
