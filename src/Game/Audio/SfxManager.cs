/*
 * Loads sound packs into a lookup table keyed by SoundEffectType and plays them through per-type
 * SoundChannels. Awake builds the channel and effect tables from the inspector lists, then loads
 * the first packs; later packs are merged into the same effect table by LoadAudioPack. The play
 * methods resolve a type to a mapping, pick a clip, adjust pitch and volume, and hand it to the
 * channel in PlayManagedSound. Music methods tag sources with a bgMusicType so they can be found,
 * faded or kept later. Currency, cubelet and item events trigger UI sounds once InitEvent reports
 * Done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Game.Core;
using Common.EventManagement;
using Common.Hero;
using Common.Util;
using Common.Item;

namespace Game.Audio {
	public partial class SfxManager : MonoBehaviour {

		// --- Serialized members -----

		public bool debugActive;

		public bool comboMeterEnabled = true;

		/// <summary>
		/// Inspector list of channels; Awake copies it into soundChannelTable, but SetSoundMute
		/// walks this list directly, so a duplicate channel entry skipped by the table is still
		/// muted.
		/// </summary>
		public List<SoundChannel> channels = new List<SoundChannel>();
		/// <summary>
		/// Starts as the inspector entries and grows with every effect added by LoadAudioPack, so
		/// it mirrors the table except where ApplyHeroCurrentVoice replaces table entries only.
		/// </summary>
		public List<SoundEffectTypeMapping> soundEffectsLibrary = new List<SoundEffectTypeMapping>();

		private Hashtable soundChannelTable = new Hashtable(); // (key: soundChannelType, value: SoundChannel)
		private Hashtable soundEffectTypeLibrary = new Hashtable(); // (key: SoundEffectType, value: SoundEffectTypeMapping)
		/// <summary>
		/// Pool of idle sources: ExtractEmptySource takes from the front and ReturnSourceToPool
		/// appends to the end, so the oldest returned source is reused first.
		/// </summary>
		public List<AudioSource> _emptySources = new List<AudioSource>();

		/// <summary>
		/// Set by Shutdown; PlayManagedSound and StartMusicTrack check it and play nothing
		/// afterwards.
		/// </summary>
		private bool _isShutDown = false;
		private PositionedSoundManager psm;
		private bool _isSoundMuted;
		/// <summary>
		/// Last gender passed to ApplyHeroCurrentVoice; the debug voice stepping flips it when the
		/// voice index wraps.
		/// </summary>
		private Gender _gender = Gender.FEMALE;
		// path to prefabs that have been loaded already
		private List<string> _loadedPrefabPaths = new List<string>();
		// equipped cubelet clips play only at a specified rate.
		private Dictionary<SoundEffectType, float> _playTimes = new Dictionary<SoundEffectType, float>();
		// hacky storage for platform static
		private static GameObject sfxManagerGo;

		// --- Unity Methods -----

		void Awake() {
			// build the channel table
			List<SoundChannelType> foundChannelTypes = new List<SoundChannelType>();
			// Hashtable.Add throws on an existing key, so duplicates are checked first; the first
			// entry of a type wins and later ones are only logged.
			foreach (SoundChannel sc in channels) {
				if (!foundChannelTypes.Contains(sc.soundChannelType)) {
					foundChannelTypes.Add(sc.soundChannelType);
					soundChannelTable.Add(sc.soundChannelType, sc);
				} else {
					Logger.LogError("Found duplicate sound channel: " + sc.soundChannelType, LoggerCategory.NO_CATEGORY);
				}
			}
			
			// build the effects library table
			List<SoundEffectType> foundTypes = new List<SoundEffectType>();
			foreach (SoundEffectTypeMapping sem in soundEffectsLibrary) {
				if (!foundTypes.Contains(sem.type)) {
					foundTypes.Add(sem.type);
					soundEffectTypeLibrary.Add(sem.type, sem);
				} else {
					Logger.LogError("Found duplicate library effect type: " + sem.type, LoggerCategory.NO_CATEGORY);
				}
			}
			
			// Taken from the same GameObject; AddPositionedSound and RemovePositionedSound depend
			// on this, so they must not run before Awake.
			psm = GetComponent<PositionedSoundManager>();

			// Runs after both tables are built, so LoadAudioPack's duplicate check treats
			// inspector entries as already present and they win over pack entries of the same
			// type.
			LoadInitialPacks();
			Common.ObjectManager.ObjectManagerHub.Instance.mapManager.MakeDummyMapData(); // Manually create a mapData with no monster up/down event. Neccessary for sounds that check for current mapdata/monsters.
		}

		public void AddPositionedSound(PositionedSound p) {
			psm.Add(p);
		}

		public void RemovePositionedSound(PositionedSound p) {
			psm.Remove(p);
		}

		// --- Public Methods -----

		// load the sfx packs that need to be loaded in the beginning
		void LoadInitialPacks()
		{
			LoadAudioPack("PREFABS/SFX/HeroSfxPacks/HeroSfxPack(Blaster)");
			LoadAudioPack("PREFABS/SFX/CubeletSfxPackPrefab");
		}
		
		// load the sfx packs that need to be loaded right after login
		public void LoadSoundPacksAfterLogin()
		{
			// The coroutine is started by name, so this string must match the method name exactly.
			StartCoroutine("LoadSoundPacksAfterLoginCoroutine");
		}

		public void LoadWorldMapPack()
		{
			LoadAudioPack(Consts.FILEPATH_SOUND_PACK_WORLD_MAP);
		}

		private				IEnumerator
		LoadSoundPacksAfterLoginCoroutine()
		{
			// The hero pack loads this frame and the winning pack only after the frame ends, so
			// callers of LoadSoundPacksAfterLogin return before both are loaded.
			LoadAudioPack(Consts.FILEPATH_SOUND_PACK_HERO);
			yield return new WaitForEndOfFrame();// do not remove. when using FMOD, this is needed to allow loading both packs.
			LoadAudioPack(Consts.FILEPATH_SOUND_PACK_WINNING);
		}

		public void LoadDungeonPacks(string dungeonPackName)
		{
			// Packs already loaded are skipped by LoadAudioPack, so calling this for several
			// dungeons only loads each shared pack once; the hero and winning packs arrive later
			// than the packs below.
			LoadSoundPacksAfterLogin();
			LoadAudioPack("PREFABS/SFX/DungeonSfxPacks/DungeonSfx_"+dungeonPackName);
			LoadAudioPack("PREFABS/SFX/CampaignSfxPackPrefab");
			LoadAudioPack("PREFABS/SFX/BossSfxPack/BossPackPrefab");
			LoadAudioPack("PREFABS/SFX/BossSfxPack/BossTraumaPackPrefab");
			LoadAudioPack(Consts.FILEPATH_SOUND_PACK_WORLD_MAP);
		}

		public void LoadMonsterPack(MonsterSoundGroup monsterSoundGroup) {
			// The pack path is built from the enum member name, so a prefab must exist under that
			// exact name.
			LoadAudioPack("PREFABS/SFX/MonsterSfxPack/" + monsterSoundGroup.ToString());
		}

		/// @note debug only function to load all possible packs
		public void DebugLoadAllPacks()
		{
			LoadInitialPacks();
			LoadSoundPacksAfterLogin();
			// Each call below starts another after-login coroutine; repeated paths return at
			// LoadAudioPack's first check.
			LoadDungeonPacks("ForestV5");
			LoadDungeonPacks("SwampV5");
			LoadDungeonPacks("ForestV6");
			LoadDungeonPacks("TombV5");
			LoadDungeonPacks("ForestIceV6");
			LoadDungeonPacks("IceV6");
			LoadDungeonPacks("VolcanoV6");
			LoadDungeonPacks("VolcanoFireV6");
			LoadDungeonPacks("SpecialMyrmidonV6");
		}

		// amounts to just a big array of sound files
		public void LoadAudioPack(string prefabPath)
		{
			// we dont need to load a path that has already been loaded
			if (_loadedPrefabPaths.Contains(prefabPath.ToLower()))
				return;
			
			Logger.Log(string.Format("Loading {0} at {1}", prefabPath, Time.realtimeSinceStartup), LoggerCategory.INIT);

			GameObject soundManagerGO = ResourceUtil.Load<GameObject>(Consts.SOUND_FILEPATH + prefabPath, false);

			// A failed load is not recorded in _loadedPrefabPaths, so a later call with the same
			// path tries again.
			if (soundManagerGO == null) {
				Logger.LogError("Cannot find pack: " + prefabPath, LoggerCategory.NO_CATEGORY);
				return;
			} else {
				// Each mapping goes into both the lookup table and the list; a type already known
				// from the inspector or an earlier pack keeps its old mapping and the new one is
				// only logged.
				foreach (SoundEffectTypeMapping effect in soundManagerGO.GetComponent<SoundMappingsList>().soundMappings) {
					if (soundEffectTypeLibrary.ContainsKey(effect.type)) {
						Logger.LogError("Duplicate sound found: " + effect.type, LoggerCategory.NO_CATEGORY);
					}
					else {
						soundEffectTypeLibrary.Add(effect.type, effect);
						soundEffectsLibrary.Add (effect);						
					}
				}
			}
			
			_loadedPrefabPaths.Add(prefabPath.ToLower());
			Logger.Log(string.Format("Finished loading {0} at {1}", prefabPath, Time.realtimeSinceStartup), LoggerCategory.INIT);
		}

		public SoundEffectTypeMapping GetMapping(SoundEffectType soundEffectType) {
			// The Hashtable indexer yields null for an absent key, so unknown types come back as
			// null rather than throwing.
			return soundEffectTypeLibrary[soundEffectType] as SoundEffectTypeMapping;
		}

		public SoundChannel GetChannel(SoundChannelType soundChannelType) {
			// Returns null for a channel type not built in Awake; callers such as PlayManagedSound
			// check for that.
			return soundChannelTable[soundChannelType] as SoundChannel;
		}

		public AudioSource PlayExclusiveLibrarySound(SoundEffectType soundEffectType, Vector3 position, SoundChannelType soundChannelType, float secondsDiff) {
			// A type never played counts as last played at time 0, so a first call made while
			// Time.fixedTime is still at or below secondsDiff plays nothing.
			float lastPlayTime = _playTimes.ContainsKey(soundEffectType) ? _playTimes[soundEffectType] : 0.0f;
			AudioSource retSource = null;

			// Throttles by fixed time: with secondsDiff 0.5 and a last play at 10.0, a call at
			// 10.3 returns null and one at 10.6 plays. The time is stored even when the play
			// itself returns null.
			if (Time.fixedTime > lastPlayTime + secondsDiff) {
				retSource = PlayRandomLibrarySound(soundEffectType, position, soundChannelType);
				_playTimes[soundEffectType] = Time.fixedTime;
			}

			return retSource;
		}

		public AudioSource PlayRandomLibrarySound(SoundEffectType soundEffectType, Vector3 position, SoundChannelType soundChannelType, bool loop = false, float pitch = 1f, float pan = 0f, double delay = 0f, float volumeScale = 1f)
		{
			// While the debug overlay is on, every library sound is suppressed.
			if (Game.Core.QualityManager.debugOverlayEnabled)
				return null;

			// None is a silent no-op returning null; any other type without a mapping is logged.
			if (soundEffectType != SoundEffectType.None) {
				SoundEffectTypeMapping mapping = GetMapping(soundEffectType);

				if (mapping != null) {
					if (mapping.clips.Length <= 0) {
						string msg = "SoundType: " + soundEffectType + " : No clips found.  Is that what you expect?";
						Logger.LogError(msg, LoggerCategory.NO_CATEGORY);
						return null;
					}

					// is there a random pitch variance set?
					pitch -= 1f; // Get rid of default offset
					// Scales the caller's offset from 1 by the mapping's pitchScale: pitch 1.2
					// with pitchScale 0.5 gives 1 + 0.2 × 0.5 = 1.1, and the default pitch 1 stays
					// 1 for any scale.
					pitch = 1 + pitch * mapping.pitchScale;

					AudioClip clip = mapping.GetRandomClip();
					if (clip == null) {
						string msg = "SoundType: " + soundEffectType + " : When trying to fetch random clip from EffectTypeMapping, ran into null.";
						Logger.LogError(msg, LoggerCategory.NO_CATEGORY);
						
						return null;
					}

					// play it!
					AudioSource retSource = PlayManagedSound(clip, position, soundChannelType, loop, mapping.volume * volumeScale, pitch, pan, delay);

					return retSource;
				} else {
					string msg = "SoundType: " + soundEffectType + " : Could not find mapping.";
					Logger.LogError(msg, LoggerCategory.NO_CATEGORY);
				}
			}

			return null;
		}
		
		public AudioSource PlayManagedSound(AudioClip clip, Vector3 position, SoundChannelType soundChannelType, bool loop = false, float volume = 1f, float pitch = 1f, float pan = 0f, double delay = 0f) {
			// sounds in the libary are auto play by default - since they are being controlled
			SoundChannel soundChannel = GetChannel(soundChannelType);

			// Both a shut-down manager and an unknown channel return null; callers that use the
			// result must handle it.
			if (_isShutDown || soundChannel == null) {
				Logger.LogError("PlayManagedSound returning null. Channel " + soundChannelType + " not found", LoggerCategory.NO_CATEGORY);
				return null;
			}

			AudioSource retSource = soundChannel.AddClip(clip, position, loop, volume, pitch, pan, delay);
			
			return retSource;
		}

		public AudioSource PlayLibrarySoundByIndex(SoundEffectType soundEffectType, int index, Vector3 position, SoundChannelType soundChannelType) {
			// using index = -1 will play it randomly instead.
			if (index < 0) {
				// Only a non-negative index picks a specific clip; that clip is played non-looping
				// at default volume and pitch, so the mapping's volume and pitchScale are not
				// applied on this path.
				return PlayRandomLibrarySound(soundEffectType, position, soundChannelType);
			}

			SoundEffectTypeMapping mapping = GetMapping(soundEffectType);

			AudioClip clip = mapping.clips[index];
			// play it!
			return PlayManagedSound(clip, position, soundChannelType, false);
		}

		public AudioSourceControl GetActiveMusicSourceControl(SoundEffectType type)
		{
			// Returns the first Music-channel source tagged with the given type, including one
			// that is fading out; StartMusicTrack checks that state itself.
			SoundChannel sc = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetChannel(SoundChannelType.Music);

			foreach (AudioSource src in sc.sources)
			{
				if (src == null)
					continue;

				AudioSourceControl control = src.GetComponent<AudioSourceControl>();
				if (control.bgMusicType == type)
					return control;
			}

			return null;
		}

		public void StopManagedSound(AudioSource source)
		{
			// The channel to pool into is read from the source's own AudioSourceControl, so this
			// works for any channel.
			AudioSourceControl asControl = source.GetComponent<AudioSourceControl>();
			asControl.followTransform = null;
			source.Stop();

			SoundChannel sc = GetChannel(asControl.soundChannelType);
			if (sc != null) {
				sc.TransferSourceToPool();
			}
		}


		public AudioSource ExtractEmptySource() {
			// Returns null when the pool is empty; callers must then create or find a source
			// themselves.
			if (_emptySources.Count > 0) {
				AudioSource retSource = _emptySources[0];
				_emptySources.RemoveAt(0);
				return retSource;
			}

			return null;
		}

		public void ReturnSourceToPool(AudioSource source) {

			// Clears the clip, name and position so a reused source carries nothing from its last
			// use.
			source.clip = null;

			source.name = "AudioSource";
			source.transform.position = Vector3.zero;
			_emptySources.Add(source);
		}

		// Cheesy solution:
		// Realistically, this should be maintained alphabetically, or at the very least the Dictionary is the better solution here.
		public void SortLibrary() {
			// Enum CompareTo orders by underlying numeric value; only the list is reordered, and
			// table lookups are unaffected.
			soundEffectsLibrary.Sort( (s1, s2) => s1.type.CompareTo(s2.type) );
		}

		void Start() {
			// Currency, cubelet and item listeners are added only once InitEvent reports Done, so
			// no pay or pickup sounds play before then.
			Events.Instance.AddListener<InitEvent>(new Events.EventDelegate<InitEvent>(OnInit));

			if (Application.platform == RuntimePlatform.IPhonePlayer) {
				// The native side calls back by GameObject name and method name, so
				// NativeMusicPlaybackStatusChanged must keep that exact name.
				IPodStatus.SetupNotifications (transform.name, "NativeMusicPlaybackStatusChanged");
			}
		}

		private void NativeMusicPlaybackStatusChanged (string status) {
			Logger.Log ("Music status: " + status, LoggerCategory.NO_CATEGORY);
			// Let Objective C send us the state once after scene loads
			// Just to be safe for any synching issues with Unity.
			SetMusicMute (status == "Playing");
		}
		
		private void OnInit(InitEvent initEvent) {
			if (initEvent.EventType == InitType.Done) {
				Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetCurrencies().Dispatcher.AddListener<CurrencyEvent>(OnCurrencyEvent);
				Events.Instance.AddListener<CubeletEvent>(OnCubeletEvent);
				Common.ObjectManager.ObjectManagerHub.Instance.InventoryManager.GetInventory().Dispatcher.AddListener<ItemEvent>(OnItemEvent);
			}
		}

		/// <summary>
		/// Skulls have a pay sound but no pickup sound; any currency not listed yields None, which
		/// callers treat as no sound.
		/// </summary>
		private SoundEffectType GetPaySoundEffectType(CURRENCY_IDs cId) {
			switch(cId) {
				case CURRENCY_IDs.GOLD:
					return SoundEffectType.UIPayGold;
				case CURRENCY_IDs.SKULLS:
					return SoundEffectType.UIPaySkulls;
				case CURRENCY_IDs.SOULS:
					return SoundEffectType.UIPaySouls;
				default:
					return SoundEffectType.None;
			}
		}
		private SoundEffectType GetPickupSoundEffect(CURRENCY_IDs cId) {
			switch(cId) {
				case CURRENCY_IDs.GOLD:
					return SoundEffectType.UIPickupGold;
				case CURRENCY_IDs.SOULS:
					return SoundEffectType.UIPickupSouls;
				default:
					return SoundEffectType.None;
			}
		}

		private bool InDungeon() {
			// Counts as in a dungeon whenever a GameManagerBase instance exists.
			return (GameManagerBase.GetInstance() != null);
		}

		private void OnItemEvent(ItemEvent e) {
			if (InDungeon()) {
				if(e.type == ITEM_EVENT_TYPE.ADD_TO_EXISTING_SLOT || e.type == ITEM_EVENT_TYPE.ADD_TO_NEW_SLOT) {
					// An add event with INVALID_ID as item id plays the cubelet pickup sound; any
					// real item plays the item pickup sound.
					SoundEffectType soundEffectType = ( e.itemId == ITEM_IDs.INVALID_ID ) ? SoundEffectType.UIPickupCubelet : SoundEffectType.UIPickupItem;
					PlayRandomLibrarySound(soundEffectType, Vector3.zero, SoundChannelType.UI);
				}
			}
		}

		private void OnCubeletEvent(CubeletEvent e) {
			if (InDungeon()) {
				if (e.type == CUBELET_EVENT_TYPE.UPDATED_CUBELET ) {
					PlayRandomLibrarySound(SoundEffectType.UIPickupCubelet, Vector3.zero, SoundChannelType.UI);
				}
			}
		}

		private void OnCurrencyEvent(CurrencyEvent e) {
			// Spending plays a pay sound anywhere, gains play a pickup sound only in a dungeon,
			// and an amount of zero plays nothing.
			if (e.amount < 0) {
				SoundEffectType ret = GetPaySoundEffectType(e.currencyType);
				if (ret != SoundEffectType.None) {
					var test = PlayRandomLibrarySound(ret, Vector3.zero, SoundChannelType.UI);
				}
				
			} else if (InDungeon()) {
				if (e.amount > 0 ) {
					SoundEffectType ret = GetPickupSoundEffect(e.currencyType);
					if (ret != SoundEffectType.None) {
						PlayRandomLibrarySound(ret, Vector3.zero, SoundChannelType.UI);
					}
				}
			}
		}

		/// --- Sound sub channel enables/disables
		public void SetMusicMute(bool value) {
			SetChannelMute(SoundChannelType.Music, value);
		}

		public bool IsMusicMuted
		{
			get {
				// Read straight from the channel, unlike IsSoundMuted.
				return GetChannel(SoundChannelType.Music).IsMuted;
			}
		}

		public void SetSoundMute(bool value, bool excludeUI = false) {
			foreach (SoundChannel sc in channels) {
				if (sc.soundChannelType == SoundChannelType.Music) continue;
				// excludeUI only matters when unmuting: the UI channel then stays muted while the
				// others are switched back on. Music is never touched here.
				if (!value && excludeUI && sc.soundChannelType == SoundChannelType.UI) continue;
				sc.SetChannelMute(value);
			}
			// Records the last request only, so muting one channel through SetChannelMute does not
			// change IsSoundMuted.
			_isSoundMuted = value;
		}

		public void SetChannelMute(SoundChannelType type, bool value) {
			SoundChannel channel = GetChannel(type);
			channel.SetChannelMute(value);
		}
		
		public bool IsSoundMuted
		{
			get {
				return _isSoundMuted;
			}
		}

		private string GetRandomMood() {
			string[] moods = new string[4];
			moods[0] = "Aggressive";
			moods[1] = "Energetic";
			moods[2] = "Inquisitive";
			moods[3] = "Mellow";
			// Integer Random.Range excludes its upper bound, so the index is 0 to 3 with equal
			// chance.
			return moods[Random.Range(0, moods.Length)];
		}

		// START DEBUG STUFF
		private int _heroVoiceNumPass;

		public void DebugApplyNextHeroVoice()
		{
				// Steps the voice index through 0 to 3; passing 3 wraps to 0 and flips the gender,
				// so FEMALE at 3 becomes MALE at 0. The index is cast straight to HeroVoice.
				_heroVoiceNumPass++;
				if (_heroVoiceNumPass > 3)
				{
					_heroVoiceNumPass = 0;
					_gender = (_gender == Gender.FEMALE) ? Gender.MALE : Gender.FEMALE;
				}
				ApplyHeroCurrentVoice(_gender, (HeroVoice)_heroVoiceNumPass, true);
		}

		public void DebugApplyPreviousHeroVoice()
		{
				// Mirror of the step above: going below 0 wraps to 3 and flips the gender.
				_heroVoiceNumPass--;
				if (_heroVoiceNumPass < 0)
				{
					_heroVoiceNumPass = 3;
					_gender = (_gender == Gender.FEMALE) ? Gender.MALE : Gender.FEMALE;
				}
				ApplyHeroCurrentVoice(_gender, (HeroVoice)_heroVoiceNumPass, true);
		}
		// END DEBUG STUFF

		public void PlayHeroHelloSound(GameObject heroGO)
		{
					// A roll above 0.7 picks the cheering cue, so about three in ten hellos cheer
					// and the rest greet.
					SoundEffectType track = UnityEngine.Random.Range(0.0f, 1.0f) > 0.7f ? SoundEffectType.HeroCurrentCheeringSuccess : SoundEffectType.HeroCurrentGreeting;
					AudioSource ret = PlayRandomLibrarySound(track, heroGO.transform.position, SoundChannelType.HeroVoice);
		}

		/// <summary>
		/// Points the HeroCurrent cues (Greeting to Sad) at the clips of the given gender and voice,
		/// e.g. HeroCurrentGreeting at HeroFemaleAngryGreeting; with playGreeting the new greeting
		/// plays once. Cues whose voiced clips are not loaded keep their old clips.
		/// </summary>
		public void ApplyHeroCurrentVoice(Gender gender, HeroVoice voice, bool playGreeting = false)
		{
			_gender = gender;
			string prefix = "Hero" + (gender == Gender.FEMALE ? "Female" : "Male") + voice;
			// Every integer from Greeting to Sad is cast to a cue, so the HeroCurrent cues must
			// stay contiguous in the enum.
			for (int cue = (int)SoundEffectType.HeroCurrentGreeting; cue <= (int)SoundEffectType.HeroCurrentSad; cue++)
			{
				SoundEffectType current = (SoundEffectType)cue;
				SoundEffectType voiced;
				// Cues whose voiced name is not an enum member are skipped silently.
				if (System.Enum.TryParse(prefix + current.ToString().Substring("HeroCurrent".Length), out voiced))
				{
					SoundEffectTypeMapping source = GetMapping(voiced);
					if (source != null)
					{
						// A fresh mapping is stored, so the voiced mapping keeps its own type; its
						// clips array is shared by reference, not copied.
						SoundEffectTypeMapping mapping = new SoundEffectTypeMapping();
						mapping.type = current;
						mapping.clips = source.clips;
						mapping.volume = source.volume;
						mapping.pitchScale = source.pitchScale;
						// Only the table entry is replaced; soundEffectsLibrary still holds the
						// previous mapping for this cue.
						soundEffectTypeLibrary[current] = mapping;
					}
				}
			}
			if (playGreeting)
			{
				PlayRandomLibrarySound(SoundEffectType.HeroCurrentGreeting, Vector3.zero, SoundChannelType.HeroVoice);
			}
		}

		public static SfxManager CreateSfxManager()
		{
			GameObject sfxManagerGo_t = ResourceUtil.Load<GameObject>("PREFABS/SFX/SfxManager", false);
			// The instance is kept in a static field so Shutdown can destroy it, and survives
			// scene loads.
			sfxManagerGo = (GameObject)Object.Instantiate(sfxManagerGo_t);
			Object.DontDestroyOnLoad(sfxManagerGo);
			return sfxManagerGo.GetComponent<SfxManager>();
		}

		// for background music or anything that starts at volume 1
		// uses a given clip or list for clips
		public void StartMusicTrack(SoundEffectType soundEffectType, float fadeInSecs, float volumeScale = 1f, bool useSampleOffsets = false, int loopSamplesOffset = 0, double syncOffset = 0) {
			if (_isShutDown) return;

			// check to see if that track is already playing
			AudioSourceControl control = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetActiveMusicSourceControl(soundEffectType);
			// The same track already playing is left alone; if it is fading out, a fresh copy
			// starts instead.
			if (control != null && !control.IsFadingOut()) {
				return;
			}

			// get the mapping for that track
			SoundEffectTypeMapping mapping = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetMapping(soundEffectType);
			// The mapping must have at least one clip: the first is the intro, and a second, if
			// present, is the loop.
			AudioClip introClip = mapping.clips[0];
			AudioClip loopClip = mapping.clips.Length > 1 ? mapping.clips[1] : null;

			// intro clip gets played at the specified sync time
			AudioSource retSource;
			if (loopClip != null) {
				
				double loopSyncOffset = 0;
				if (useSampleOffsets) {
					loopSyncOffset = loopSamplesOffset;
				}
				else {
					loopSyncOffset = 0;
				}
				// Delay for the loop clip: with no sample offset, a 441000-sample intro at 44100
				// Hz and syncOffset 0 gives 10 s; a 4410-sample offset makes it 10.1 s. The double
				// term keeps the division fractional.
				double nextTime = syncOffset + (loopSyncOffset + introClip.samples) / introClip.frequency;
					
				retSource = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayManagedSound(loopClip, transform.position, SoundChannelType.Music, true, mapping.volume * volumeScale, 1f, 0f, nextTime);
				AudioSourceControl retSource_control = retSource.GetComponent<AudioSourceControl>();
				retSource_control.bgMusicType = soundEffectType;
			}
			
			// The intro loops by itself only when there is no loop clip; only this source gets the
			// fade-in.
			retSource = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayManagedSound(introClip, transform.position, SoundChannelType.Music, loopClip == null, mapping.volume * volumeScale, 1f, 0f, syncOffset);
			
			if (retSource != null) {
				control = retSource.GetComponent<AudioSourceControl>();

				control.fadeSecs = fadeInSecs;
				control.FadeIn(true);

				control.bgMusicType = soundEffectType;
			}
		}

		// fade out the current playing music tracks
		// keepMusicType = special case to keep that track going and not fade it out
		public void FadeOutMusicTracks(SoundEffectType keepMusicType, bool stopAfter = true, float fadeSecs = 1.5f) {
			SoundChannel sc = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetChannel(SoundChannelType.Music);
			List<AudioSource> sourcesToStop = new List<AudioSource>();
			foreach (AudioSource src in sc.sources)
			{
				if (src == null) continue;

				AudioSourceControl control = src.GetComponent<AudioSourceControl>();
				// None as keepMusicType fades every music source; otherwise sources tagged with
				// that type are kept.
				if (keepMusicType == SoundEffectType.None || control.bgMusicType != keepMusicType) {
					// Sources that are not playing need no fade, so they are collected and stopped
					// after the loop, and only when stopAfter is set.
					if (!control.audioSource.isPlaying) {
						sourcesToStop.Add(control.audioSource);
					}
					else {
						control.fadeSecs = fadeSecs;
						control.FadeOut(stopAfter);
					}
				}
			}
			
			if (stopAfter) {
				foreach (AudioSource src in sourcesToStop) {
					StopManagedSound(src);
				}
			}
		}

		public void FadeOutChannel(SoundChannelType channelType) {
			SoundChannel sc = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetChannel(channelType);
			List<AudioSourceControl> sourcesToFade = new List<AudioSourceControl>();
			foreach (AudioSource src in sc.sources)
			{
				if (src == null) continue;

				if (src.isPlaying) {
					AudioSourceControl control = src.GetComponent<AudioSourceControl>();
					sourcesToFade.Add(control);
				}
			}
			// Every source that was playing gets a fixed one-second fade and is not stopped
			// afterwards.
			foreach (AudioSourceControl control in sourcesToFade) {
				control.fadeSecs = 1;
				control.FadeOut(false);
			}
		}
		
		public void FadeInChannel(SoundChannelType channelType, bool loopingOnly = false) {
			SoundChannel sc = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetChannel(channelType);
			foreach (AudioSource src in sc.sources)
			{
				if (src == null) continue;

				if (src.isPlaying) {
					// With loopingOnly, one-shot sources are left at their current volume.
					if (loopingOnly && !src.loop) continue;
					AudioSourceControl control = src.GetComponent<AudioSourceControl>();
					control.fadeSecs = 1;
					control.FadeIn(false);
				}
			}
		}

		public void SetChannelVolumeLowered(bool value, SoundChannelType channelType, MonoBehaviour behaviour) {
			SoundChannel sc = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetChannel(channelType);
			// The behaviour is passed through to the channel together with the lowered flag.
			sc.SetChannelVolumeLowered(value,behaviour);
		}

		public void SetChannelLowPassFilter(bool enable, SoundChannelType channelType, float freq, float resQ) {
			SoundChannel sc = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetChannel(channelType);
			foreach (AudioSource src in sc.sources)
			{
				// Applies to every source currently in the channel; freq and resQ are ignored when
				// disabling.
				AudioSourceControl control = src.GetComponent<AudioSourceControl>();
				if (enable) {
					control.EnableLowPassFilter(freq,resQ);
				} else {
					// Switch off filter
					control.DisableLowPassFilter();
				}
			}
		}
		
		public void Shutdown() {
			// The flag is set before Destroy so that any call made before the object is actually
			// removed already refuses to play.
			_isShutDown = true;
			Destroy (sfxManagerGo);
		}
	}
}
