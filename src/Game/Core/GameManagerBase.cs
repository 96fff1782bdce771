/*
 * Runs one game session as a scene singleton. Awake makes sure the AI and input components exist,
 * spawns the camera and applies floor settings. It then waits for the preloader's warm-up event
 * before spawning the player that a subclass placed with SpawnPlayerAt. Each frame, Update samples
 * frame rate and drives Time.timeScale: a death freeze-frame takes precedence, and eased pause or
 * resume tweens run only when no freeze is active. Pause and Resume clear any freeze and set the
 * paused flag that Update reads, and subclasses hook in through OnAwake and OnUpdate.
 */
using UnityEngine;
using System;
using Common.Util;
using Common.ObjectManager;
using Common.Hero;
using Game.Core;
using Game.Core.CameraBehaviour;
using Game.Level;

using Game.Skill;
using Common.EventManagement;
using Game.AI;
using Game.NPC;
using Common.Item;
using Game.FX;
using Logger = Common.Util.Logger;

namespace Game.Core
{
	public abstract class GameManagerBase : MonoBehaviour
	{
		public GameObject cameraPrefab;
		public GameObject playerPrefab;
		protected GameObject spawnedPlayer;
		private bool gamePaused = false;

		/// <summary>
		/// Real time at which the last tweened Pause or Resume began; Update measures tween
		/// progress from it.
		/// </summary>
		private float lastPauseTime;

		public float freezeOutTime;
		public AnimationCurve freezeOutCurve;

		public float freezeInTime;
		public AnimationCurve freezeInCurve;
		/// <summary>
		/// Curve and timing of the running freeze: freezeTime counts down in unscaled seconds from
		/// freezeStartTime, and zero in either means no freeze.
		/// </summary>
		private AnimationCurve freezeCurve;
		private float freezeStartTime;
		private float freezeTime;

		public bool debugIgnoreFreezeFrame = false;

		public FloorParams floorParams;

		/// <summary>
		/// Set by the first Awake and null before that, which is why the static accessors check it.
		/// </summary>
		protected static GameManagerBase instance;

		private UpgradeManager upgradeManager = new UpgradeManager();

		/// <summary>The hero's upgrades on this floor.</summary>
		public UpgradeManager GetUpgradeManager()
		{
			return upgradeManager;
		}
		
		private InputManager inputManager;
		
		protected bool pickupsEnabled = false;
		
		public abstract string GetAIManagerParamsID();

		public static GameManagerBase GetInstance()
		{
			return instance;
		}
		
		public InputManager InputManager
		{
			get {return inputManager;}
		}
		
		/// <summary>
		/// Reads false and ignores writes while no manager instance exists.
		/// </summary>
		public static bool PickupsAllowed
		{
			get
			{
				if (instance != null)
				{
					return instance.pickupsEnabled;
				}
				
				return false;
			}
			
			set
			{
				if (instance != null)
				{
					instance.pickupsEnabled = value;
					
					Logger.Log("Pickups allowed set to " + value, LoggerCategory.NO_CATEGORY);
				} 
			}
		}
		
		private void Awake()
		{  
			// Only the first manager becomes the instance; for a later one, only this component is
			// destroyed, not its game object.
			if(instance == null)
			{
				instance = this; 
			}
			else
			{
				Logger.LogError("Duplicate instance of GameManager Base deleted", LoggerCategory.NO_CATEGORY);
				Destroy(this);   
			}
			
			// The AI and input managers are reused from this game object when present, and added
			// otherwise.
			AIManager aiManager = GetComponent<AIManager>();
			
			if (aiManager == null)
			{
				aiManager = gameObject.AddComponent<AIManager>();	
			}

			inputManager = GetComponent<InputManager>();
			
			if (inputManager == null)
			{
				inputManager = gameObject.AddComponent<InputManager>();	
			}

			// The camera spawns at the origin with the prefab's own rotation and is registered
			// with the hub before OnAwake and the floor params receive it.
			GameObject camera = (GameObject) Instantiate(cameraPrefab, Vector3.zero, cameraPrefab.transform.rotation);
			ObjectManagerHub.Instance.CameraControl = camera.GetComponent<CameraControl>();

			OnAwake(camera);
			InitializePerformanceStats();
			
			
			EnemySpawn.LoadSpawnPrefab();
			
			if (floorParams != null)
			{
				floorParams.ApplyFloorParams(camera);
			}
			
			// register hero spawn for voodoo magic
			Events.Instance.AddListener<PreloaderEvent>(OnLoadingDone);
		}
		
		/// <summary>
		/// One-shot: on warm-up finished it unsubscribes itself and spawns the player if
		/// SpawnPlayerAt already created it, passing whether that object is active.
		/// </summary>
		private void OnLoadingDone(PreloaderEvent e)
		{
			if (e.EventType == PreloaderEventType.WarmUpFinished)
			{
				Events.Instance.RemoveListener<PreloaderEvent>(OnLoadingDone);
				
				if (spawnedPlayer != null)
				{
					spawnedPlayer.GetComponent<PlayerController>().Spawn(spawnedPlayer.activeSelf);
				}
			}
		}
		
		// =====================================================================
		
		private PerformanceStats performanceStats;
		/// <summary>
		/// Frames left before sampling resumes; reset to 15 whenever the time scale leaves 1.
		/// </summary>
		private int performanceUpdateTimer;
		/// <summary>
		/// Number of consecutive samples below 30 FPS, with the next field doing the same for 20
		/// FPS.
		/// </summary>
		private int fpseq30Warning;
		private int fpseq20Warning;
		
		private void InitializePerformanceStats()
		{
			performanceStats = new PerformanceStats();
			performanceStats.MaxFps = 0;
			// Starts at infinity so the first counted sample sets it.
			performanceStats.MinFps = float.PositiveInfinity;
			performanceStats.SampleCount = 0;
			performanceStats.FramesBelow20Fps = 0;
			performanceStats.FramesBelow30Fps = 0;
			performanceStats.FpsSum = 0;
			
			performanceUpdateTimer = 15;
			
			fpseq30Warning = 0;
			fpseq20Warning = 0;
		}
		
		private void UpdatePerformanceStats()
		{
			// do not record values if in menu
			if (Time.timeScale != 1)
			{
				// Paused, frozen or tweened time is not sampled, and the delay restarts so the
				// next 15 normal frames are skipped too.
				this.performanceUpdateTimer = 15;
				return;
			}
			
			// do not record them too often either
			performanceUpdateTimer--;
			// The counter is not reset after a sample, so once it reaches zero every following
			// frame is sampled until the time scale changes again.
			if (performanceUpdateTimer > 0)
			{
				return;
			}
			
			float fps = 1 / Time.deltaTime;
			
			performanceStats.MaxFps = Mathf.Max(performanceStats.MaxFps, fps);
			performanceStats.SampleCount++;
			performanceStats.FpsSum += fps;
			
			// sample warning computations
			if (fps < 30) 
			{
				fpseq30Warning++;
				
				// Only the third and later consecutive slow samples count; for example, samples of
				// 25, 25, 25 raise FramesBelow30Fps only on the third.
				if (fpseq30Warning >= 3)
				{
					performanceStats.FramesBelow30Fps++;
				}
			}
			else
			{
				fpseq30Warning = 0;	
			}
			
			if (fps < 20) 
			{
				fpseq20Warning++;
				
				if (fpseq20Warning >= 3)
				{
					performanceStats.FramesBelow20Fps++;
				}
			}
			else
			{
				fpseq20Warning = 0;	
			}
			
			// Isolated dips stay out of MinFps: a sample of 18 after fast ones starts a streak of
			// 1 and is ignored, while any sample at or above 30 is always considered.
			if ((fps >= 30) || (fps < 30 && fpseq30Warning >= 3) || (fps < 20 && fpseq20Warning >= 3))
			{
				performanceStats.MinFps = Mathf.Min(performanceStats.MinFps, fps);	
			}
			
		}
		
		public PerformanceStats GetPerformanceStats()
		{
			return performanceStats;
		}
		
		// =====================================================================
		
		/**
		 * event fired when awake is effectively called
		 */
		protected virtual void OnAwake(GameObject camera){}
        
        /**
         * freeze effect on deaths
         */
        public void FreezeFrame(float duration, AnimationCurve curve = null)
        {
            // No freeze is applied without a player, or while the debug flag is set.
            if(spawnedPlayer == null || debugIgnoreFreezeFrame)
                return;
                
            // A running freeze with more time left than the new duration is kept.
            if(freezeTime > duration)
                return;
            
            // The default curve maps progress 0..1 linearly onto a time scale of 0..1.
            if(curve == null)
                curve = AnimationCurve.Linear(0, 0, 1, 1);
                
            freezeCurve = curve;
            freezeTime = duration;
            freezeStartTime = duration;
        }
        
		private void UnsetFreezeFrame()
		{
			freezeCurve = null;
			freezeStartTime = 0;
			freezeTime = 0;
		}
        
        private void Update()
        {
        	if (spawnedPlayer != null)
			{
				UpdatePerformanceStats();
			}
			else
			{
				UnsetFreezeFrame();
			}
			
            if(freezeTime != 0 && freezeStartTime != 0)
            {
                // Progress runs from 0 to 1 as freezeTime falls; with a duration of 0.5, 0.1 s
                // frames and the linear curve, the scale goes 0, 0.2, 0.4, 0.6, then 1 on the
                // fifth frame.
                float ttc = freezeCurve.Evaluate(1 - (freezeTime / freezeStartTime));     // time to curve
                
                // Clamping to 0..1 also caps the remaining freeze at one second after the first
                // frame.
                freezeTime = Mathf.Clamp01(freezeTime - Time.unscaledDeltaTime);
                
                if(freezeTime == 0)
                {
                    // Forcing 1 makes time run normally once the freeze ends, whatever the curve's
                    // last value.
                    ttc = 1;
                }
                
                Time.timeScale = ttc;
            }
            
            if(gamePaused == false)
            {
                // Resume tween: eases the scale back up over freezeOutTime, measured from
                // lastPauseTime; skipped while a freeze frame owns the scale.
                if(Time.timeScale < 1 && freezeTime == 0)
                {
                    float diff = Time.realtimeSinceStartup - lastPauseTime;
                    diff /= freezeOutTime;
                    float eval = freezeOutCurve.Evaluate(diff);
                    Time.timeScale = Mathf.Min(1, eval);
                }
            }
            
            if(gamePaused == true)
            {
                // Pause tween: starts from 1 and eases down to 0 over freezeInTime, using one
                // minus the curve.
                if(Time.timeScale > 0 && freezeTime == 0)
                {
                    float diff = Time.realtimeSinceStartup - lastPauseTime;
                    diff /= freezeInTime;
                    float eval = freezeInCurve.Evaluate(diff);
                    Time.timeScale = Mathf.Max(0, 1 - eval);
                }
            }

			OnUpdate();
        }
        
        protected virtual void OnUpdate(){}
		
        protected void SpawnPlayerAt(Hero h, GameObject spawnpoint)
        {
            // The player object is created here but only spawned by OnLoadingDone after warm-up.
            spawnedPlayer = (GameObject)Instantiate(playerPrefab, spawnpoint.transform.position, spawnpoint.transform.rotation);
			// Key 0 holds the player in combat status; Kill removes the same key.
			ObjectManagerHub.Instance.CombatStatus.Add(0, spawnedPlayer);
			

			SkillController cont = spawnedPlayer.GetComponent<SkillController>();
			
			cont.SetBuild(h.GetBuild());
        	
        	
        	PlayerController pc = spawnedPlayer.GetComponent<PlayerController>();
        	
        	GameObject model = pc.GetModel();
        	
        	
        	h.ApplyItemModels(model);
			 
			CharacterMaterialModifier mat = pc.GetModel().AddComponent<CharacterMaterialModifier>();
			
			
			PlayerCombatController cc = spawnedPlayer.GetComponent<PlayerCombatController>();
        	h.CreateArsenal(cc);
			
			cc.RefillHealthAndMana();            
			MeshUtil.SetLayerRecursively(model.transform, 17);
			
			GameObject mip = UIExtension.ShowDialog(this, DIALOG_TYPE.HERO_HUD, gameObject);
		}
		
		/// <summary>
		/// Clears any freeze first, then does nothing if already paused. With tween the scale
		/// starts at 1 and Update eases it to 0; without it, time stops at once.
		/// </summary>
		public void Pause(bool tween = false)
		{
		    UnsetFreezeFrame();

			if (gamePaused == true) 
			{
				return;
			}

			gamePaused = true;
			
			// if tweening - pause time means min timeScale, thus no freeze
			UpdatePauseState(gamePaused, tween ? 1 : 0);
			
			if (tween == true)
			{
				lastPauseTime = Time.realtimeSinceStartup;
			}
		}
		
		/// <summary>
		/// Unless forced, this is ignored when a dialog holds gameplay or nothing is paused. With
		/// tween the scale starts at 0 and Update eases it back to 1.
		/// </summary>
		public void Resume(bool tween = false, bool force = false)
		{
		    UnsetFreezeFrame();

			if ((ObjectManagerHub.Instance.DialogManager.IsGameplayPaused() == true || gamePaused == false) && force == false) 
			{
				return;
			}
			
			// if tweening - freeze time means max timeScale, thus no freeze
			UpdatePauseState(false, tween ? 0 : 1);
			
			if (tween == true)
			{
				lastPauseTime = Time.realtimeSinceStartup;
			}
			
			if (ObjectManagerHub.Instance.TutorialManager.cIsActive)
			{
				ObjectManagerHub.Instance.TutorialManager.Restore();
			}
	    }
	    
	    private void UpdatePauseState(bool pause, float timeScale)
	    {
	        gamePaused = pause;
	        Time.timeScale = timeScale;
	    }
		
		public bool GamePaused()
		{
			return gamePaused;
		}
		
		/// <summary>
		/// Destroys the manager's object and the player, and drops the player's combat status
		/// entry.
		/// </summary>
		public void Kill()
		{
			Destroy(gameObject);
			Destroy(spawnedPlayer);
			
			ObjectManagerHub.Instance.CombatStatus.Remove(0);
		}

		/// <summary>
		/// Returned by value from GetPerformanceStats, so callers get a snapshot.
		/// </summary>
		public struct PerformanceStats
		{
			/// <summary>
			/// Sum of sampled FPS over SampleCount samples; the FramesBelow counters include only
			/// samples inside a slow streak of three or more.
			/// </summary>
			public double FpsSum;
			public int SampleCount;
			public float MinFps;
			public float MaxFps;
			public int FramesBelow30Fps;
			public int FramesBelow20Fps;
		}
    }

	
}
