/*
 * Decides whether a UI element is mirrored. A dialog config found on the root UI object decides
 * first. Without one, the local override or the global environment setting applies.
 */
using UnityEngine;
using Common.ObjectManager;
using Common.UI.Manager;
using Common.Util;

namespace Common.UI.NGUI
{
	public abstract class Flip : MonoBehaviour
	{
		public bool overrideGlobalFlipSetting;
		public bool localflipSetting;

		public bool DoFlip()
		{
			if (HasFlipConfig())
				return FlipConfig();
		
			// The local setting can only add a flip. If the global flipUI is true, the result is
			// true whatever the local fields hold.
			return (overrideGlobalFlipSetting && localflipSetting) || ObjectManagerHub.Instance.environmentManager.flipUI;
		}

		private bool HasFlipConfig()
		{
			return UIExtension.GetRootUIObject(this).GetComponent<UIDialogConfigRef>() != null;
		}

		private bool FlipConfig()
		{
			return UIExtension.GetRootUIObject(this).GetComponent<UIDialogConfigRef>().GetConfig().flip;
		}
	}
}
