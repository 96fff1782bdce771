/*
 * Holds a player's arena standing as a read-only snapshot: rank, best wave, best time, the wave
 * and time leaderboards, and the hero formations behind each best. The constructor sets every
 * value except ArenaId, and getter-only properties expose them. ArenaId alone can be set
 * afterwards.
 */
using Common.Hero;
using Common.UI.Dialogs;
using System.Collections.Generic;

namespace Game.Arena
{
    public class ArenaHighscore
    {
        private int user_rank_;
        private int best_wave_;
        private int best_time_;
        private List<HighscoreEntry> wave_leaderboard_;
        private List<HighscoreEntry> time_leaderboard_;
        private List<HeroData> user_wave_formation_;
        private List<HeroData> user_time_formation_;

        public ArenaHighscore(int userRank,
            List<HighscoreEntry> waveLeaderboard,
            List<HighscoreEntry> timeLeaderboard,
            List<HeroData> userWaveFormation,
            List<HeroData> userTimeFormation,
            int bestWave,
            int bestTime)
        {
            user_rank_ = userRank;
            wave_leaderboard_ = waveLeaderboard;
            time_leaderboard_ = timeLeaderboard;
            user_wave_formation_ = userWaveFormation;
            user_time_formation_ = userTimeFormation;
            best_wave_ = bestWave;
            best_time_ = bestTime;
        }
        /// <summary>The arena the standing is of.</summary>
        public int ArenaId { get; set; }
        public int UserRank { get { return user_rank_; } }
        public int UserBestTime { get { return best_time_; } }
        public int UserBestWave { get { return best_wave_; } }
        /// <summary>
        /// These getters return the same list objects that were passed to the constructor, so a
        /// caller that edits a returned list also changes this snapshot.
        /// </summary>
        public List<HighscoreEntry> WaveLeaderboard { get { return wave_leaderboard_; } }
        public List<HighscoreEntry> TimeLeaderboard { get { return time_leaderboard_; } }
        public List<HeroData> UserWaveFormation { get { return user_wave_formation_; } }
        public List<HeroData> UserTimeFormation { get { return user_time_formation_; } }
    }
}
