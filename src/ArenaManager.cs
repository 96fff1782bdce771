using System;
using System.Collections.Generic;
using Common;
using Common.ObjectManager;
using Common.UI.Dialogs;
using Common.Util;
using Game.Arena;
using Newtonsoft.Json.Linq;
using Server;
using UnityEngine;

/// <summary>
/// The game's arenas (the arena table, Data/Arenas/arenas) and the player's way into them: the
/// arena entered last, the time left of an arena's event, and the player's standing in it as the
/// game server keeps it. The hub holds it.
/// </summary>
public class ArenaManager : MonoBehaviour
{
	public const string ArenaTable = "Data/Arenas/arenas";
	public const string HighscoreCommand = "arena/highscore";

	private ArenaInfo[] arenas;

	private int lastEnteredArena = -1;

	private Action<ArenaHighscore> loadingHighscore;

	private void Awake()
	{
		arenas = JArray.Parse(ResourceUtil.Load<TextAsset>(ArenaTable).text).ToObject<ArenaInfo[]>();
	}

	// Use this for initialization
	void Start () 
	{
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public ArenaInfo[] GetArenaInfo()
	{
		return arenas;
	}

	/// <summary>The arena of the id; null for an unknown id.</summary>
	public ArenaInfo GetArenaInfo(int arenaId)
	{
		return Array.Find(arenas, a => a.id == arenaId);
	}

	/// <summary>Seconds until the arena's event ends.</summary>
	public int GetRemainingTime(int arenaId)
	{
		ArenaInfo arena = GetArenaInfo(arenaId);
		return arena == null ? 0 : (int)(arena.end_time - DateTime.Now.ToUnixTimestamp());
	}

	/// <summary>
	/// A run of the arena starts: it becomes the current activity and asks the server for its
	/// first wave.
	/// </summary>
	public ArenaInstance EnterArena(int arenaId)
	{
		ArenaInstance instance = new ArenaInstance(GetArenaInfo(arenaId));
		ObjectManagerHub.Instance.currentActivity.SetActivity(instance);
		lastEnteredArena = arenaId;
		instance.GetArena();
		return instance;
	}

	/// <summary>Returns -1 when no arena was entered since the last call.</summary>
	public int TakeLastEnteredArena()
	{
		int value = lastEnteredArena;
		lastEnteredArena = -1;
		return value;
	}

	/// <summary>
	/// Asks the server for the player's standing in the arena; the arena's bests follow the
	/// answer. Only the last request's answer is handed on.
	/// </summary>
	public void LoadHighscore(int arenaId, Action<ArenaHighscore> onLoaded)
	{
		loadingHighscore = onLoaded;
		GameServer.Send(HighscoreCommand, new JObject { { KeyNames.ARENA_ID, arenaId } }, reply =>
		{
			ArenaInfo arena = GetArenaInfo(arenaId);
			arena.highest_score = reply.Value<int>("highest_score");
			arena.highest_wave = reply.Value<int>("highest_wave");
			ArenaHighscore highscore = new ArenaHighscore(reply.Value<int>("rank"),
				reply["wave_leaderboard"].ToObject<List<HighscoreEntry>>(), reply["time_leaderboard"].ToObject<List<HighscoreEntry>>(),
				new List<Common.Hero.HeroData>(), new List<Common.Hero.HeroData>(), arena.highest_wave, reply.Value<int>("best_time"));
			highscore.ArenaId = arenaId;
			if (loadingHighscore == onLoaded && onLoaded != null)
			{
				loadingHighscore = null;
				onLoaded(highscore);
			}
		});
	}

	/// <summary>The standing asked for is no longer wanted.</summary>
	public void ClearLoadingHighscoresStatus()
	{
		loadingHighscore = null;
	}
}
