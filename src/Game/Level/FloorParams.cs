/*
 * Holds a floor's look and sound settings on a component and pushes them into the scene.
 * ApplyFloorParams() copies fog and ambient light into RenderSettings. The camera overload calls
 * it first, then loads sound packs, adds music and ambient audio components to the camera's object
 * and parents prefab instances to it. It also statically batches three named object groups, picks
 * a color grading table by quality level and looks up the main light. The camera passed in must
 * carry a CameraControl component, which is fetched again for its camera and its grading effect.
 */
using UnityEngine;

namespace Game.Level {
	public class FloorParams : MonoBehaviour {

        public bool fogEnabled = false;
        public Color fogColor;
        public FogMode fogMode;
        public float fogDensity = 0.0f;
        public float linearFogStart = 0.0f;
        public float linearFogEnd;
        public Color ambientLightColor;
        public GameObject[] camAttachments = new GameObject[]{};
        public string[] dungeonPackNames;
        public Game.Audio.SoundEffectType backgroundMusic;
        public int floorIndexMusicVar2 = 6;
        public int floorIndexMusicVar3 = 10;
        public int loopMusicOffset;
        public bool autostartMusic = true;
        public bool autoStartAmbient = true;
        public Audio.SoundEffectType ambientLoop;
        public Audio.SoundEffectType ambientOneShot;
        public int OneShotMinSecs = 15;
        public int OneShotMaxSecs = 25;
        public TileChances tileChances = null;
        public bool staticBatching = true;
        public Color playerLightColor = Color.white;
        /// <summary>
        /// The Range attribute only limits the Inspector slider to 0 to 8; code can still assign
        /// other values.
        /// </summary>
        [Range(0, 8)]
        public float playerLightIntensity = 3.88f;
        public Texture2D colorGradingLUT = null;
        public Color barrierColorBase = Color.green;
        public string mainLightName = string.Empty;
        public float meshDisableDistance = 70;

        /// <summary>
        /// Filled only by ApplyFloorParams(GameObject); stays null before that call or when no
        /// object matches mainLightName.
        /// </summary>
        private GameObject _mainLight = null;
		public GameObject MainLight
		{
			get { return _mainLight; }
		}

        /// <summary>
        /// Sets global render settings only: the start and end distances matter in Linear fog mode,
        /// the density in the exponential modes.
        /// </summary>
        public void ApplyFloorParams()
        {
            RenderSettings.fog = fogEnabled;
            RenderSettings.fogColor = fogColor;
            RenderSettings.fogMode = fogMode;
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.fogStartDistance = linearFogStart;
            RenderSettings.fogEndDistance = linearFogEnd;
            RenderSettings.ambientLight = ambientLightColor;
        }

        /// <summary>
        /// Each call adds new components with AddComponent, so running it again on the same camera
        /// attaches another BackgroundMusic and, when enabled, another ambient set rather than
        /// replacing the first.
        /// </summary>
        public void ApplyFloorParams(GameObject gameCamera)
        {
            ApplyFloorParams();
            // Load floor soundbanks
            foreach (string pn in dungeonPackNames)
                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.LoadDungeonPacks(pn);

            // Matching the clear color to the fog color lets fogged geometry fade into the
            // background without a visible edge.
            gameCamera.GetComponent<Core.CameraControl>().camera.backgroundColor = fogColor;
            // setup the music stuff
            Audio.BackgroundMusic bgm = gameCamera.GetComponent<Core.CameraControl>().camera.gameObject.AddComponent<Audio.BackgroundMusic>();
            bgm.soundEffectType = backgroundMusic;
            bgm.autostart = autostartMusic;
            bgm.loopSamplesOffset = loopMusicOffset;
            // For an activity with a dungeon that is not level-only, the floor's track is replaced
            // by MusicStartroom, started after a 1.5 second delay; otherwise backgroundMusic plays
            // as configured.
            if( Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.HasDungeon() )
            {
                if( false == Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mDungeon.isLevelOnlyDungeon() )
                {
                    bgm.soundEffectType = Audio.SoundEffectType.MusicStartroom;
                    bgm.delay = 1.5f;
                }
            }

            // setup the ambient loop (rain, crickets, etc)
            if(autoStartAmbient)
                SetupAmbient(gameCamera.GetComponent<Core.CameraControl>().camera.gameObject);
            SetupCamAttachments(gameCamera.GetComponent<Core.CameraControl>().camera.gameObject);
            if (staticBatching)
                SetupStaticBatching();
            // The neutral table is written back into the field, so later calls reuse it; it is
            // loaded even when the quality check below then clears the LUT.
            if (colorGradingLUT == null)
                colorGradingLUT = (Texture2D)Resources.Load("1x_Common_Colourtables_Tower/t_color_table_neutral");
            
            // Below MediumQuality the grading effect gets no table at all.
            if( Core.QualityManager.qualityLevel >= Core.QualityManager.QualityLevel.MediumQuality )
            {
                gameCamera.GetComponent<Core.CameraControl>().ColorGradingEffect.LutTexture = colorGradingLUT;
            }
            else
            {
                gameCamera.GetComponent<Core.CameraControl>().ColorGradingEffect.LutTexture = null;
            }
            // Find runs even for an empty name; an error is logged only when a name was set and
            // nothing matched.
            _mainLight = GameObject.Find(mainLightName);
            if (mainLightName != string.Empty && _mainLight == null) {
                Common.Util.Logger.LogError(string.Format("Main Light is set to '{0}' but cannot be found.", mainLightName), Common.Util.LoggerCategory.NO_CATEGORY);
            }
        }

        /// <summary>
        /// Receives the camera's GameObject from the caller above. The ambient loop is one looping,
        /// autoplaying trigger on the Ambient channel with a one second fade out; the one-shot
        /// component gets the OneShotMinSecs and OneShotMaxSecs bounds, 15 and 25 by default.
        /// </summary>
        public void SetupAmbient(GameObject gameCamera)
        {
            Audio.SoundTriggers ambientTriggers = gameCamera.AddComponent<Audio.SoundTriggers>();
            Audio.SoundTriggers.SoundTriggerDef ambientTriggerDef = new Audio.SoundTriggers.SoundTriggerDef();
            ambientTriggerDef.soundEffectType = ambientLoop;
            ambientTriggerDef.soundChannelType = Game.Audio.SoundChannelType.Ambient;
            ambientTriggerDef.loop = true;
            ambientTriggerDef.autoplay = true;
            ambientTriggerDef.fadeOutSecs = 1.0f;
            ambientTriggers.triggers = new Audio.SoundTriggers.SoundTriggerDef[]{ ambientTriggerDef };
            Audio.AmbientOneShots ambientOneShots = gameCamera.AddComponent<Audio.AmbientOneShots>();
            ambientOneShots.soundEffectType = ambientOneShot;
            ambientOneShots.nextMinSecs = this.OneShotMinSecs;
            ambientOneShots.nextMaxSecs = this.OneShotMaxSecs;

        }

        /// <summary>
        /// Setting Transform.parent keeps the world pose, so local position, rotation and scale are
        /// reset afterwards to pin each instance at the camera's origin, facing its way at unit
        /// scale.
        /// </summary>
        void SetupCamAttachments(GameObject gameCamera)
        {
            foreach (GameObject attObject in camAttachments)
            {
                GameObject instance = (GameObject)Instantiate(attObject);
                Transform t = instance.transform;
                t.parent = gameCamera.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Only these three named groups are batched; other objects in the scene are left alone.
        /// </summary>
        void SetupStaticBatching()
        {
            BatchChildren(Strings.backgroundObjectsGroupName);
            BatchChildren(Strings.loreObjectsGroupName);
            BatchChildren(Strings.tutorialObjectsGroupName);
        }

        /// <summary>
        /// A group that isn't found is skipped silently; otherwise StaticBatchingUtility.Combine
        /// batches the static child meshes under that root.
        /// </summary>
        void BatchChildren(string groupName)
        {
            GameObject group = GameObject.Find(groupName);
            if (group != null)
            {
                StaticBatchingUtility.Combine(group);
            }
        }

	}
}
