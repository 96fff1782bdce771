using System;

/// <summary>
/// One row of a highscore list as the game server sends it: the rank, the player's id and name,
/// and the score.
/// </summary>
[Serializable]
public class HighscoreEntry
{
	public int rank;
	public string user_id;
	public string name;
	public int score;
}
