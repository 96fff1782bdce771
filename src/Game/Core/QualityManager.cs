/*
 * Keeps one global graphics quality level and pushes it into engine and game settings. Setting
 * qualityLevel stores it in PlayerPrefs and then calls ApplyQualitySettings. That method adjusts
 * the main camera's culling mask through ApplyCullingMask and sets shader LOD, the damage label
 * cap, the physics step and icon anti-aliasing. InitializeFromPrefs loads the stored level, or the
 * default, the first time it runs; later calls return at once.
 */
using System;
using UnityEngine;
using Common.Util;
using Logger = Common.Util.Logger;

namespace Game.Core {
	public class QualityManager {
		
		/// <summary>
		/// Values are spaced numerically so levels can be compared with &lt; and &gt;, as
		/// QualityLevelThreshold does.
		/// </summary>
		public enum QualityLevel {
			LowQuality = 10,
			MediumQuality = 20,
			HighQuality = 30,
		}

	    static string _reasonForLowQualitySettings;
		public static QualityLevel fallbackQuality;
		private static QualityLevel _qualityLevel = QualityLevel.HighQuality;
	    private static int defaultCameraCullingMask;
	    private static int normalCameraCullingMask;
		private static bool _initialized;
        public static bool debugOverlayEnabled;
        public static bool shadowsEnabled;
        public static bool postProcessingEnabled;
        public static bool antiAliasingEnabled;

        // Device Debug Info. 
	    public static string GetSystemInfoSummary()
	    {
	        var text = "Fill Rate: " + SystemInfo.graphicsPixelFillrate + Environment.NewLine;
            text += "Shader Level: " +SystemInfo.graphicsShaderLevel + Environment.NewLine;
            text += "Processor cores: " + SystemInfo.processorCount + Environment.NewLine;
            text += "GC Memory: " + SystemInfo.graphicsMemorySize + Environment.NewLine;
            text += "Quality Level: " + GetDefaultQuality();

            return text;
	    }

		// Quality level get/set
		public static QualityLevel qualityLevel {
			get {
				return _qualityLevel;
			}
			// Every assignment, even of the current value, rewrites PlayerPrefs and reapplies all
			// settings.
			set {
                _qualityLevel = value;

                PlayerPrefs.SetInt("QualityLevel", (int)_qualityLevel);
		        Logger.Log("QualityLevel.set: " + _qualityLevel, LoggerCategory.NO_CATEGORY);

				ApplyQualitySettings();
			}
		}

	    public static void ApplyQualitySettings()
	    {
	        // Get main camera
	        var mainCamera = Camera.main;
	        if (mainCamera != null)
	        {
	            Logger.Log("QualityManager.ApplyQualitySettings() on camera: " + qualityLevel, LoggerCategory.NO_CATEGORY);
	            // Apply to camera if it is found
	            ApplyCullingMask(mainCamera);
	        }
	        else
	        {
	            Logger.LogWarning("QualityManager.ApplyQualitySettings() camera not found!", LoggerCategory.NO_CATEGORY);
	        }
            // Runs even when no main camera is found, so global settings still change; a level
            // value outside the three members matches no case and leaves these settings as they
            // were.
            switch (qualityLevel) {
                case QualityLevel.LowQuality:

                    Shader.globalMaximumLOD = 200;
                    UI.HUDElements.DamageDisplay.allDamageLabelMaxInstances = 6;
                    // Low quality uses the largest physics step, 0.04 s, so 25 fixed updates run
                    // per second instead of 50 at High.
                    Time.fixedDeltaTime = 0.04f;
                    IconRendering.IconRenderSetupController.UseDownsamplingAA = false;
                break;
                case QualityLevel.MediumQuality:
                    UI.HUDElements.DamageDisplay.allDamageLabelMaxInstances = 10;
                    Shader.globalMaximumLOD = 400;
                    Time.fixedDeltaTime = 0.025f;
                    IconRendering.IconRenderSetupController.UseDownsamplingAA = true;
                break;
                case QualityLevel.HighQuality:
                    UI.HUDElements.DamageDisplay.allDamageLabelMaxInstances = 20;
                    Time.fixedDeltaTime = 0.02f;
                    Shader.globalMaximumLOD = 600;
                    IconRendering.IconRenderSetupController.UseDownsamplingAA = true;
                break;
            }
        }

		/// <summary>
		/// Touches only the Hud and Particles bits and keeps every other layer as it is on the
		/// camera: Low clears both, Medium clears Hud and sets Particles, High sets both.
		/// </summary>
		public static void ApplyCullingMask (Camera myCamera)
		{
			switch (qualityLevel) {
			case QualityLevel.LowQuality:
			    // Has ones everywhere except the two layers, so the AND below clears just those
			    // bits.
			    int myCullingFactor = ~((int)UnityLayer.Hud | (int)UnityLayer.Particles);

                myCamera.cullingMask &=myCullingFactor;
                Logger.Log("##QualityManager.ApplyQualitySettingsForCamera(): cullingMask: " + myCamera.cullingMask, LoggerCategory.NO_CATEGORY);
                Logger.Log("##QualityManager.ApplyQualitySettingsForCamera(): myCullingFactor: " + myCullingFactor, LoggerCategory.NO_CATEGORY);

                break;
            case QualityLevel.MediumQuality:
                myCamera.cullingMask&=~(int)UnityLayer.Hud; // not show hud camera
			    myCamera.cullingMask |= (int)UnityLayer.Particles;
                break;

			case QualityLevel.HighQuality:
                myCamera.cullingMask |= (int)UnityLayer.Hud; // show hud camera
                myCamera.cullingMask |= (int)UnityLayer.Particles;
                break;
			}
		}

		public static void InitializeFromPrefs ()
		{
            if(_initialized)
				return;

            _initialized = true;
        
		    if (PlayerPrefs.HasKey("QualityLevel")) {
				// Assigning through the property also reapplies the settings and writes the value
				// back to PlayerPrefs.
				qualityLevel = (QualityLevel) PlayerPrefs.GetInt("QualityLevel");
			} else {
                qualityLevel = GetDefaultQuality();
            }

		}

	    /// <summary>
	    /// Returns Low, so a first run with no saved preference starts at the lowest level.
	    /// </summary>
	    public static QualityLevel GetDefaultQuality()
	    {
	        return QualityLevel.LowQuality;
        }

        public static void SetLowQuality () {
			qualityLevel = QualityLevel.LowQuality;
		}
		
		public static void SetMediumQuality () {
			qualityLevel = QualityLevel.MediumQuality;
		}
		
		public static void SetHighQuality () {
			qualityLevel = QualityLevel.HighQuality;
		}

	    private delegate int BitOperation(int mask);

	}
}
