/*
 * Keeps the best star count for each dungeon, difficulty and wing in a three-level dictionary. It
 * is filled from the "towerTotals" array of a JSON response and from single results added later.
 * AddData marks the store initialized and dispatches Initialized even when the array is missing.
 * AddStar dispatches StarRatingsUpdated only when a result improves. Lookups return 0 until
 * initialization, or when any key level is missing.
 */
using Common.EventManagement;
using Common.ObjectManager;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace WorldMap
{
    public class StarRatings : ObjectWithDispatcher
    {
        private bool initialized = false;

        /// <summary>
        /// dungeonId → difficultyId → wingId → stars.
        /// </summary>
        private Dictionary<int, Dictionary<int, Dictionary<int, int>>> data
            = new Dictionary<int, Dictionary<int, Dictionary<int, int>>>();

        public void AddData(JObject response)
        {
            var stars = response["towerTotals"];
            if (stars != null)
            {
                List<StarRating> starRatings = stars.ToObject<List<StarRating>>();
                foreach (var starRating in starRatings)
                {
                    AddStarRating(starRating);
                }
            }

            initialized = true;
            Dispatcher.Dispatch(new StarRatingsEvent(StarRatingsEventType.Initialized));
        }

        /// <summary>
        /// The order is required: the dungeon level must exist before difficulties, and
        /// difficulties before wings.
        /// </summary>
        void AddStarRating(StarRating starRating)
        {
            AddStarRatingDungeon(starRating);
            AddStarRatingDifficulty(starRating);
            AddStarRatingWing(starRating);
        }

        /// <summary>
        /// Returns true only when maxStars beats the stored best, and tells the listeners; equal or
        /// lower results change nothing. Before initialization the previous best counts as 0.
        /// </summary>
        public bool AddStar(int dungeonId, int difficultyId, int wingId, int maxStars)
        {
            int previousHighestStars = 0;
            if (HasStarRating(dungeonId, difficultyId, wingId))
                previousHighestStars = GetStarRatings(dungeonId, difficultyId, wingId);
            if (previousHighestStars < maxStars)
            {
                // CreateNewStarRating leaves difficulties null, so the single-value branches store
                // it. For example, with 2 stored, maxStars 3 stores 3 and returns true, while
                // maxStars 2 returns false.
                AddStarRating(StarRating.CreateNewStarRating(
                    dungeonId, difficultyId, wingId, maxStars
                ));
                Dispatcher.Dispatch(new StarRatingsEvent(StarRatingsEventType.StarRatingsUpdated));
                return true;
            }

            return false;
        }

        void AddStarRatingDungeon(StarRating starRating)
        {
            if (!data.ContainsKey(starRating.dungeonId))
            {
                data[starRating.dungeonId] = new Dictionary<int, Dictionary<int, int>>();
            }
        }

        void AddStarRatingDifficulty(StarRating starRating)
        {
            if (starRating.difficulties != null)
            {
                // In array form the array index is the difficulty id. Each listed difficulty gets
                // a fresh dictionary, so wings stored earlier for it are dropped.
                for (int i = 0; i < starRating.difficulties.Length; i++)
                {
                    data[starRating.dungeonId][i] = new Dictionary<int, int>();
                }
            }
            else
            {
                if (!data[starRating.dungeonId].ContainsKey(starRating.difficultyId))
                {
                    data[starRating.dungeonId][starRating.difficultyId] = new Dictionary<int, int>();
                }
            }
        }

        void AddStarRatingWing(StarRating starRating)
        {
            if (starRating.difficulties != null)
            {
                for (int i = 0; i < starRating.difficulties.Length; i++)
                {
                    for (int d = 0; d < starRating.difficulties[i].Length; d++)
                    {
                        // For example, difficulties [[1,3],[2]] gives [0][0]=1, [0][1]=3 and
                        // [1][0]=2 under this dungeon.
                        data[starRating.dungeonId][i][d] = starRating.difficulties[i][d];
                    }
                }
            }
            else
            {
                data[starRating.dungeonId][starRating.difficultyId][starRating.wingId] = starRating.stars;
            }
        }

        public bool IsInitialized()
        {
            return initialized;
        }

        bool HasStarRating(int dungeonId, int difficultyId, int wingId)
        {
            // Before AddData runs, this is false even for entries that AddStar stored.
            return initialized
                && data.ContainsKey(dungeonId)
                && data[dungeonId].ContainsKey(difficultyId)
                && data[dungeonId][difficultyId].ContainsKey(wingId);
        }

        public int GetStarRatings(int dungeonId, int difficultyId, int wingId)
        {
            if (HasStarRating(dungeonId, difficultyId, wingId))
            {
                return data[dungeonId][difficultyId][wingId];
            }

            // Missing or not yet initialized ratings read as 0 stars.
            return 0;
        }
    }

    /// <summary>
    /// Entry shape read from towerTotals: either a difficulties array indexed [difficulty][wing],
    /// or a single difficultyId, wingId and stars.
    /// </summary>
    [System.Serializable]
    public class StarRating
    {
        public int dungeonId;
        public int[][] difficulties;
        public int difficultyId;
        public int wingId;
        public int stars;

        public static StarRating CreateNewStarRating(int dungeonId, int difficultyId, int wingId, int stars)
        {
            return new StarRating()
            {
                dungeonId = dungeonId,
                difficultyId = difficultyId,
                wingId = wingId,
                stars = stars,
                difficulties = null
            };
        }
    }

}
