/*
 * Replaces NGUI's UIRoot active height so it can apply the dialog manager's ScaleCorrection
 * multiplier. It can also use a different height for portrait screens.
 */
using Common.ObjectManager;
using Common.Util;
using UnityEngine;

namespace UIManagement
{
	public class UIRootMod : UIRoot
	{
		public override int activeHeight
		{
			get
			{
				switch (activeScaling)
				{
					case UIRoot.Scaling.Flexible:
					{
						var screenSize = NGUITools.screenSize;
						// The aspect ratio is taken before clamping, so a clamped height keeps the
						// same aspect.
						var ratio = screenSize.x / screenSize.y;

						if (screenSize.y < minimumHeight)
						{
							screenSize.y = minimumHeight;
							screenSize.x = screenSize.y * ratio;
						}
						else if (screenSize.y > maximumHeight)
						{
							screenSize.y = maximumHeight;
							screenSize.x = screenSize.y * ratio;
						}

						var correctionWidth = screenSize.y;

						// In portrait, the height becomes height divided by ratio. For 1080x1920,
						// the ratio is 0.5625 and 1920/0.5625 gives 3413. A landscape 1920x1080
						// screen keeps 1080.
						if (shrinkPortraitUI && screenSize.y > screenSize.x)
						{
							correctionWidth = screenSize.y / ratio;
						}

						var screenHeight = Mathf.RoundToInt(correctionWidth);

						// The result is rounded twice, before and after scaling. For example, 1080
						// with a correction of 1.1 gives 1188.
						if(ObjectManagerHub.Instance != null)
							return
								Mathf.RoundToInt(screenHeight * ObjectManagerHub.Instance.DialogManager.ScaleCorrection);
				
						return Mathf.RoundToInt(screenHeight);

					}
					default:
					{
						// Without the hub, no scale correction is applied here either.
						if(ObjectManagerHub.Instance != null)
							return Mathf.RoundToInt(base.activeHeight * ObjectManagerHub.Instance.DialogManager.ScaleCorrection);
						return base.activeHeight;
					}
				}
			}
		}
	}
}
