/*
 * Switches global fog to enableFog only while this camera renders, saving the previous value in
 * OnPreRender and restoring it in OnPostRender.
 */
using UnityEngine;

namespace Common.UI
{
	public class CameraFogToggle : MonoBehaviour
	{
		public bool enableFog = false;
		bool fogSetting;
		
		void OnPreRender()
		{
			fogSetting = RenderSettings.fog;
			RenderSettings.fog = enableFog;
		}
		
		void OnPostRender()
		{
			RenderSettings.fog = fogSetting;
		}
	}
}
