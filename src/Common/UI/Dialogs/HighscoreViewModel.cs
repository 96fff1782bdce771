using Common.Hero;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using System.Collections.Generic;
using UIManagement;
using UnityEngine;

namespace Common.UI.Dialogs
{
    /// <summary>
    /// Highscore screen: switches between friends and global lists and cycles difficulties,
    /// reloading on each difficulty change.
    /// </summary>
    public class HighscoreViewModel : ViewModel, IHistory
    {
        /// <summary>
        /// State of the Ui to toggle the view between friends and global list.
        /// </summary>
        private bool friendsState = false;

        /// <summary>
        /// GameObjects for highscore display.
        /// </summary>
        public UIButton difficultyUp, difficultyDown, backButton;
        public UIToggle friends, global;
        public UISprite difficulty;
        public UILabel header;
        private List<HighscoreEntry> _highscores;
        private List<HighscoreEntry> _friendHighscores;

        public HighscoreScrollView highscores; 
        public List<RankedHeroDisplay> heroDisplays;
        public List<HighscoreEntryDisplay> highscoreDisplays;

        /// <summary>
        /// Loader indicating downloads.
        /// </summary>
        public UISprite hourGlass;

        /// <summary>
        /// Gameobjects holding state for difficulty display.
        /// </summary>
        public List<GameObject> difficultyGameObjects;

        /// <summary>
        /// Tracks ui selected toggle.
        /// </summary>
        private UIToggle _selectedToggle;

        /// <summary>
        /// Highest difficulty value.
        /// </summary>
        private int _enumCount;

        /// <summary>
        /// Current difficulty level.
        /// </summary>
        private int _difficulty;

        /// <summary>
        /// Flag to check for initialized view.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Data for this view model.
        /// </summary>
        private HighscoreData _data;

        /// <summary>
        /// Loader for downloading highscores of certain dungeon level.
        /// </summary>
        private HighscoreLoader _loader;

        /// <summary>
        /// List of global top heroes.
        /// </summary>
        private List<HeroData> _topHeroes = new List<HeroData>();

        /// <summary>
        /// List of friend top heroes.
        /// </summary>
        private List<HeroData> _topFriendsHeroes = new List<HeroData>();

        /// <summary>
        /// Setup initial object values.
        /// </summary>
        private void Awake()
        {
            _highscores = new List<HighscoreEntry>();
            _friendHighscores = new List<HighscoreEntry>();

            // Global starts selected, matching friendsState starting false.
            _selectedToggle = global;
            // Highest difficulty index, not a count: with four DungeonLevel members this is 3, so
            // difficulties run 0 to 3.
            _enumCount = System.Enum.GetValues(typeof(Common.Dungeon.DungeonDifficulty)).Length - 1;
            // Falls back to difficulty 0 when no value is stored.
            _difficulty = PlayerPrefsUtil.GetInt(Strings.HIGHSCORE_DIFFICULTY, 0);
            UpdateDifficultyState();
        }

        private void UpdateDifficultyState()
        {
            string diff = DungeonUtil.GetDifficultyName(_difficulty);
            difficulty.spriteName = diff;
            header.text = LocaUtil.GetText(diff);
        }

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        public override void InitViewModel()
        {
            _data = GetComponent<HighscoreDataComponent>().GetData();
            _loader = _data.loader;

            // Starts empty so no rows are shown until the loader reports results.
            highscores.Set(new List<HighscoreEntry>());

            // The callback is registered before Load so results are handled even if they arrive
            // during Load.
            _loader.AddCallback(OnHighscoresLoaded);
            _loader.SetLevel(_difficulty);
            _loader.Load();

            // A set TitleKey replaces the difficulty header from Awake and is shown as given,
            // without LocaUtil; a later difficulty change overwrites it again.
            if(!string.IsNullOrEmpty(_data.TitleKey))
                header.text = _data.TitleKey;

            foreach(GameObject go in difficultyGameObjects)
                go.SetActive(_data.ShowDifficulty);

            EventDelegate.Add(friends.onChange, OnToggle);
            EventDelegate.Add(global.onChange, OnToggle);
            EventDelegate.Add(difficultyDown.onClick, OnDifficultyDown);
            EventDelegate.Add(difficultyUp.onClick, OnDifficultyUp);

            EventDelegate.Add(backButton.onClick, OnHistoryBack);
        }

        /// <summary>
        /// Toggle.
        /// </summary>
        void OnToggle()
        {
            // Ignored until the first load completes, so friendsState stays false and in line with
            // _selectedToggle being global.
            if(!_initialized)
                return;

            // Both toggles report here; only a sender other than the last selected one flips the
            // list, so a repeated report from the same toggle changes nothing.
            if(_selectedToggle != UIToggle.current)
            {
                _selectedToggle = UIToggle.current;
                friendsState = !friendsState;
                UpdateHighscoreList();
            }
        }

        /// <summary>
        /// Decrease difficulty.
        /// </summary>
        void OnDifficultyDown()
        {
            _difficulty--;
            UpdateDifficulty();
        }

        /// <summary>
        /// Increase difficulty.
        /// </summary>
        void OnDifficultyUp()
        {
            _difficulty++;
            UpdateDifficulty();
        }

        /// <summary>
        /// Handle difficulty change.
        /// </summary>
        private void UpdateDifficulty()
        {
            // Wraps around: stepping below 0 goes to _enumCount and above _enumCount goes back to
            // 0.
            if(_difficulty < 0)
                _difficulty = _enumCount;
            else if(_difficulty > _enumCount)
                _difficulty = 0;

            UpdateDifficultyState();
            // Every step resets and reloads; the previous level's list stays shown until
            // OnHighscoresLoaded runs.
            _loader.Reset();
            _loader.SetLevel(_difficulty);
            _loader.Load();
        }

        /// <summary>
        /// Highscores loaded handler.
        /// </summary>
        /// <param name="globalHighscores">Global Top100.</param>
        /// <param name="friendHighscores">Friends Top100.</param>
        /// <param name="topHeroes">Global top heroes.</param>
        /// <param name="friendsTopHeroes">Friends top heroes.</param>
        private void OnHighscoresLoaded(List<HighscoreEntry> globalHighscores, List<HighscoreEntry> friendHighscores, List<HeroData> topHeroes, List<HeroData> friendsTopHeroes)
        {
            _highscores = globalHighscores;
            _friendHighscores = friendHighscores;

            _topHeroes = topHeroes;
            _topFriendsHeroes = friendsTopHeroes;

            // The hourglass is hidden only after the first load; later difficulty loads do not
            // show it again.
            if(!_initialized)
            {
                _initialized = true;
                hourGlass.gameObject.SetActive(false);
            }

            UpdateHighscoreList();
        }

        /// <summary>
        /// Update the ui for the list.
        /// </summary>
        private void UpdateHighscoreList()
        {
            //Use friendslist or global list as selected by UI
            List<HighscoreEntry> list = friendsState ? _friendHighscores : _highscores;
            highscores.Set(list);

            List<HeroData> topList = friendsState ? _topFriendsHeroes : _topHeroes;

            // Ranks are 1-based: heroDisplays[0] gets rank 1; slots beyond the top list get a null
            // hero.
            for(int i = 1; i <= heroDisplays.Count; i++)
            {
                heroDisplays[i - 1].SetRank(i);
                heroDisplays[i - 1].SetHero(topList.Count > (i - 1) ? new Hero.Hero(topList[i - 1]) : null);
            }

            // The fixed slots show the first entries of the same list as the scroll view, null
            // past its end.
            for(int i = 0; i < highscoreDisplays.Count; i++)
            {
                highscoreDisplays[i].Set(list.Count > i ? list[i] : null);
            }
        }

        /// <summary>
        /// History callback.
        /// </summary>
        public void OnHistoryBack()
        {
            UIExtension.CloseDialogForObject(this, string.Empty);
        }

        private void OnDestroy()
        {
            _loader.Reset();
        }
    }
}
