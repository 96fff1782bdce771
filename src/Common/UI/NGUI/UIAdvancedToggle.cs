/*
 * Extends NGUI's toggle so that every state change also recolours widgets, shows or hides objects,
 * shifts rect anchors and swaps sprite names. Awake records the original anchors and sprite names.
 * Set then compares each entry's own state flag with the new toggle state and either applies the
 * entry's change or restores the recorded original.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common.UI.NGUI
{
	public class UIAdvancedToggle : UIToggle {
		
		[System.Serializable] public class WidgetState
		{
			public UIWidget widget;
			public Color off;
			public Color on;
		}

		[System.Serializable] public class EnabledObjects
		{
			public bool state;
			public List<GameObject> objects;
		}

		[System.Serializable] public class OffsetObject
		{
			public bool state;
			public UIRect rect;
			public Vector2 offset;

			/// <summary>
			/// Holds the anchors captured in Awake: the base that offsets are added to and that
			/// restore goes back to.
			/// </summary>
			AnchorData data = new AnchorData();

			public void CaptureRect()
			{
				data.CaptureAnchors(rect);
			}

			public void OffsetRect()
			{
				data.OffsetAnchors(rect, offset);
			}

			public void RestoreRect()
			{
				data.RestoreAnchors(rect);
			}
		}

		[System.Serializable] public class SpriteName
		{
			public bool state;
			public UISprite sprite;
			public string spriteName;

			/// <summary>
			/// Filled by CaptureDefaultSprite in Awake, so it is empty until Awake has run.
			/// </summary>
			string defaultName;
			
			public void CaptureDefaultSprite()
			{
				defaultName = sprite.spriteName;
			}
			
			public void ApplySprite()
			{
				sprite.spriteName = spriteName;
			}
			
			public void RestoreDefaultSprite()
			{
				sprite.spriteName = defaultName;
			}
		}

		public List<WidgetState> widgetColors = new List<WidgetState>();
		public List<EnabledObjects> enabledObjects;
		public List<OffsetObject> offsetObjects;
		public List<SpriteName> spriteNames;


		void Awake() {

			foreach(OffsetObject oo in offsetObjects)
			{
				oo.CaptureRect();
			}

			foreach(SpriteName sn in spriteNames)
			{
				sn.CaptureDefaultSprite();
			}

		}

		public override void Set(bool state)
		{
			base.Set (state);

			foreach(WidgetState e in widgetColors)
			{
				// Each widget simply takes its on or off colour; null widgets are skipped.
				var col = state ? e.on : e.off;
				if( null != e.widget )
				{
					e.widget.color = col;
				}
			}

			foreach(EnabledObjects e in enabledObjects)
			{
				foreach(var col in e.objects)
				{
					if( null != col )
					{
						// An object is active only when its group's state matches the toggle. A
						// group with state false therefore shows its objects while the toggle is
						// off.
						col.SetActive(e.state == state);
					}
				}
			}

			foreach(OffsetObject o in offsetObjects)
			{
				if(o.state == state)
				{
					// The offset is always computed from the captured anchors, not the current
					// ones, so repeated Set calls with the same state don't add up.
					o.OffsetRect();
				}else{
					o.RestoreRect();
				}
			}

			foreach(SpriteName s in spriteNames)
			{
				if(s.state == state)
				{
					s.ApplySprite();
				}else{
					s.RestoreDefaultSprite();
				}
			}
		}
	}
}
