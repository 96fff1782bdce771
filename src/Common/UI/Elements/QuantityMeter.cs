/*
 * Drives a framed meter from a QuantityFacade and adds per-frame visual effects on top of the base
 * meter. Start pulls the current amount and maximum, lays the meter out and subscribes to the
 * quantity's events. After that, amount changes animate the bar and maximum changes update
 * maxValue. Update runs a scale "pop" while the value moves, fades the glow sprite and the warning
 * frame and effects, and for gold and souls, when the meter is full, alternates the label between
 * the upgrade text and the value. The info bars tween in and hide again through a single pending
 * Invoker call, which OnDestroy cancels along with the event subscription.
 */
using UnityEngine;
using System;
using Common.Item;
using Common.ObjectManager;
using Common.EventManagement;
using Common.Util;
using Village.Buildings;

namespace Common.UI.Elements
{
	public class QuantityMeter : FramedMeter, IGlowableUIElement
	{
		public bool useQuantityDefaults = false;
		
		public QuantityFacade quantity;
		public bool animateWhenQuantityIncreases;
		
		[System.Serializable] public struct InfoBar
		{
			public UITweener      infoBarObject;
			public UISprite       fill;
			public UISprite		  previousFill;
		}
	
		/// <summary>
		/// Seconds the scale pop is kept after a value change, counted down in Update.
		/// </summary>
		float previousValueOffset = 0;
		/// <summary>
		/// Current uniform scale of the meter, kept between 1 and 1.1.
		/// </summary>
		float scale               = 1;
		
		public UISprite glowSprite;
		/// <summary>
		/// Glow sprite strength, from 0 to 1, fading to 0 over 0.3 seconds in Update.
		/// </summary>
		float glowLevel;
		
		public UIClippedSprite glowFrame;
		public UIClippedSprite glowFX;
		
		/// <summary>
		/// Warning glow strength, set to 1 by IncreaseGlowTo and falling to 0 over 0.4 seconds.
		/// </summary>
		float warningLevel;
		bool glowingInWarning;
		/// <summary>
		/// True only for gold and souls, set by SetDefaultLookForQuantity; turns a full bar red and
		/// swaps in the upgrade label.
		/// </summary>
		bool drawRedFill;
		public InfoBar infoBarLeft;
		public InfoBar infoBarRight;

		public float   hideInfoBarAfter = 3;

		bool showUpgradeBtnIfFull = false;
		public bool ShowUpgradeButtonIfFull
		{
			get{return showUpgradeBtnIfFull;}
			set{ showUpgradeBtnIfFull=value; DoLayout(); }
		}

		public GameObject upgradeButton;
		string actionText;
		float trackedTextTimer;

		protected override void Awake()
		{
		    base.Awake();
			// The field is set directly here, so the setter's DoLayout call does not run before
			// the meter is initialised.
			actionText = LocaUtil.Localize( "Upgrade Vault" );
			showUpgradeBtnIfFull = false;
			if( useQuantityDefaults )
				SetDefaultLookForQuantity();

			Dispatcher.AddListener<UIMeterEvent>( OnShopRequested );

			if( glowSprite != null )
				glowSprite.enabled = false;
			
			glowLevel = 0;
		}

		protected void UpdateGlowColor()
		{
			Color redWarning = new Color( 1f, 72f/255f, 0 );

			// The quantity kind is mapped to a currency id by its numeric value.
			CURRENCY_IDs currencyId = (CURRENCY_IDs)quantity.Kind;

			if( glowSprite != null )
				glowSprite.color = CurrencyUtil.GetHighColor( currencyId );

 			// The red tint applies only while a warning glow is active; otherwise the frame and
 			// effects are white.
 			if( glowFX    != null ) glowFX   .color = (glowingInWarning)? redWarning : Color.white;
 			if( glowFrame != null ) glowFrame.color = (glowingInWarning)? redWarning : Color.white;
		}
		
		public void UpgradeButtonClicked()
		{
			// The vault-upgrade dialog is opened only inside the dungeon campaign, and only for
			// gold or souls; in any other context the method only logs an error.
			if( DungeonUtil.IsPlayInDungeonCampaign() )
			{
				BUILDING_IDs buildingId = BUILDING_IDs.NONE;

				if( quantity.Kind == QuantityFacade.Type.Gold )
					buildingId = BUILDING_IDs.GOLD_VAULT;
				else if( quantity.Kind == QuantityFacade.Type.Souls )
					buildingId = BUILDING_IDs.SOUL_STORAGE;

				if( buildingId != BUILDING_IDs.NONE )
				{
					BuildingComponent trigger = ObjectManagerHub.Instance.BuildingManager.GetBuilding(buildingId).GetComponent(BUILDING_COMPONENT_TYPE.UPGRADE);
					trigger.OpenDialog(gameObject);
				}
			}
			else
			{
				Common.Util.Logger.LogError( "Don't know which building to show", LoggerCategory.NO_CATEGORY );
			}
		}

		public virtual void SetDefaultLookForQuantity()
		{
			if( quantity == null )
				return;

			// Full-bar red fill and the alternating upgrade label apply to gold and souls only.
			drawRedFill = quantity.Kind == QuantityFacade.Type.Gold ||
						  quantity.Kind == QuantityFacade.Type.Souls;

			icon.spriteName = quantity.Sprite;

			switch ( quantity.Kind )
			{
			case QuantityFacade.Type.Gold:
			case QuantityFacade.Type.Souls:
			case QuantityFacade.Type.Skulls:
				CURRENCY_IDs currencyId = (CURRENCY_IDs)quantity.Kind;
				this.mainColor      = CurrencyUtil.GetMidColor  (currencyId);
				this.activeColor    = CurrencyUtil.GetBaseColor (currencyId);
				this.prevValueColor = CurrencyUtil.GetTopColor( currencyId );

				UpdateGlowColor();

				break;
				
			case QuantityFacade.Type.Xp:
				mainColor      = ColorUtil.FromRgb( 45, 159, 197, 255 );
				activeColor    = Color.white;
				prevValueColor = ColorUtil.FromRgb( 45, 159, 197, 128 );
				break;

			case QuantityFacade.Type.Torches:
				mainColor      = ColorUtil.FromRgb( 192, 192, 192, 0 );
				activeColor    = Color.white;
				prevValueColor = ColorUtil.FromRgb( 192, 192, 192, 0 );
				break;
			}
		}

		public override void AnimateValueTo( int value )
		{
			if( this == null || gameObject == null )
				return;

			// A real change keeps the scale pop going for at least 0.2 seconds, even if the base
			// animation finishes at once.
			if( value != currentValue )
				previousValueOffset = 0.2f;
			
			base.AnimateValueTo( value );
		}



		
		// Update is called once per frame
		protected override void Update () 
		{
			// A destroyed Unity object compares equal to null, so this stops work on a torn-down
			// meter.
			if( this == null || gameObject == null )
				return;

			float dt = Time.unscaledDeltaTime;
				
			base.Update();

			if( animateWhenQuantityIncreases )
			{
				float targetScale;

				// Scale heads toward 1.1 while the bar is still animating or the 0.2 second hold
				// remains. Scale moves at 2 units per second, so going from 1 to 1.1 takes about
				// 0.05 seconds, and the clamp stops it from overshooting.
				if( currentValueInternal != currentValue || previousValueOffset != 0 )
				{
					previousValueOffset = Mathf.Max( 0, previousValueOffset - dt );
					targetScale = 1.1f;
				}
				else
					targetScale = 1;
			
				if( scale != targetScale )
				{
					scale += Mathf.Sign( targetScale - scale ) * dt * 2;
				}

				scale = Mathf.Clamp( scale, 1, 1.1f );
				transform.localScale = Vector3.one * scale;
			}
			else
			{
				previousValueOffset = 0;
			}
			
			
			if( glowLevel != 0 && glowSprite != null )
			{
				// The glow sprite fades out in 0.3 seconds from full. Its alpha is twice the level
				// and is forced to 0 during a warning, so only the frame and effects show then.
				glowLevel -= dt / 0.3f;
				
				if( glowLevel < 0 )
				{
					glowSprite.enabled = false;
					glowLevel = 0;
				}
				
				glowSprite.alpha = glowLevel * 2 * (glowingInWarning ? 0 : 1);
			}
			
			warningLevel  = Mathf.Clamp01( warningLevel - dt / 0.4f );

			if( warningLevel == 0 )
			{
				glowingInWarning = false;
				UpdateGlowColor();
			}

			// The intensity is the square root of the elapsed warning fraction. For example, a
			// warning level of 0.75 gives 0.5. At a level of 1 or 0 (intensity 0 or 1) the frame
			// and effects are hidden.
			float glowIntensity     = Mathf.Pow( 1f - warningLevel, 0.5f );

			if( glowIntensity == 0 || glowIntensity == 1 )
			{
				if( glowFrame != null ) glowFrame.enabled = false;
				if( glowFX    != null ) glowFX.enabled    = false;
			}
			else 
			{
				if( glowFrame != null ) 
				{
					glowFrame.enabled = true;
					UIUtil.FadeClippedSprite( glowIntensity, start:210f, full:40f, stop:120, glowFrame );
				}

				if( glowFX != null ) 
				{
					glowFX.enabled    = true;
					UIUtil.ScaleClippedSprite( glowIntensity, start:200f, full:80f, stop:180f, glowFX );
				}
			}
			
			if( drawRedFill )
			{
				if( currentValueInternal == maxValue )
				{
					// Scaled time divided by 3, wrapped at 1, gives a 3 second cycle when the bar
					// is full. The first 1.5 seconds show the upgrade text and the next 1.5
					// seconds show the formatted value.
					trackedTextTimer = (trackedTextTimer + Time.deltaTime / 3 ) % 1;
					if( trackedTextTimer < 0.5f )
						label.text = actionText;
					else
						FormatLabelText();
				}
				else
				{
					trackedTextTimer = 0;
					// Once the bar is no longer full, any leftover upgrade text triggers a fresh
					// layout of the meter.
					if( label.text == actionText )
						DoLayout();
				}
			}
		}

		public override void DoLayout()
		{	
			// The upgrade button is visible only when enabled through ShowUpgradeButtonIfFull and
			// the bar is at its maximum.
			upgradeButton.SetActive( ShowUpgradeButtonIfFull && currentValueInternal == maxValue );
			if( upgradeButton.activeSelf )
			{
				UIWidget  w = upgradeButton.GetComponent<UIWidget>();

				// With right alignment, both anchors pin to the parent's left edge at -51.
				// Otherwise they pin to the right edge at -7.
				if( alignment == Alignment.Right )
				{
					w.leftAnchor.relative = 0;
					w.rightAnchor.relative = 0;

					w.leftAnchor.absolute = -51;
					w.rightAnchor.absolute = -51;
				}
				else
				{
					w.leftAnchor.relative = 1;
					w.rightAnchor.relative = 1;

					w.leftAnchor.absolute = -7;
					w.rightAnchor.absolute = -7;
				}
			}

			base.DoLayout();

			// The red is applied after base.DoLayout, so it takes precedence over any fill colors
			// the base sets.
			if( drawRedFill && currentValueInternal == maxValue )
			{
				Color redColor = new Color( 0.7647059f, 0.08627451f, 0.10980392f );
				fill       .color = redColor;
				fillPrevious.color = redColor;
			}

		}
		
		
		/// <summary>
		/// The glow sprite level only ever rises here; lowering it is left to the fade in Update.
		/// Its level stays unchanged when there is no glow sprite. Only an intensity of exactly 1
		/// after clamping starts the warning glow, and warningMode decides whether it is tinted
		/// red.
		/// </summary>
		public void IncreaseGlowTo( float intensity, bool warningMode = false )
		{
			if( this == null || gameObject == null )
				return;

			intensity = Mathf.Clamp01( intensity );
			
			if( glowLevel < intensity )
			{
				if( glowSprite != null )
				{
					glowLevel = intensity;
					glowSprite.enabled = true;
					glowSprite.alpha = glowLevel * 2;
				}
			}
			
			if( intensity == 1 )
			{
				warningLevel     = 1;
				glowingInWarning = warningMode;
			}

			UpdateGlowColor();
		}

		
		//
		//	Public
		//
		
		public virtual void RefreshValues()
		{
			maxValue     = quantity.MaxAmount;
			Value        = quantity.Amount;
		}
		
		
		//
		//	Protected
		//
		
		protected void Start()
		{
			RefreshValues();
			
			DoLayout();
			
			// Amount changes arrive through OnQuantityEvent, so this listener is removed again in
			// OnDestroy.
			quantity.Dispatcher.AddListener<Common.EventManagement.QuantityEvent>( OnQuantityEvent);
			
			if( quantity.Kind == QuantityFacade.Type.Gold ||
			    quantity.Kind == QuantityFacade.Type.Souls ||
			    quantity.Kind == QuantityFacade.Type.Skulls )
			{
				// Find where to insert pointer UIPosition
				GameObject go = icon.transform.Find( "Fill" ).gameObject;
				
				// Adds a UIPosition marker to the icon's child named "Fill", tagged by currency
				// kind.
				UIPosition position = go.AddComponent<UIPosition>();
				
				switch ( quantity.Kind )
				{
				case QuantityFacade.Type.Gold:
					position.position = UIPositions.Positions.GOLD;
					break;

				case QuantityFacade.Type.Skulls:
					position.position = UIPositions.Positions.SKULLS;
					break;

				case QuantityFacade.Type.Souls:
					position.position = UIPositions.Positions.SOULS;
					break;

				case QuantityFacade.Type.Xp:
					position.position = UIPositions.Positions.ACHIEVEMENTS;
					break;
				}
			}
		}
		
		protected virtual void OnQuantityEvent( Common.EventManagement.QuantityEvent e )
		{
			if( e.EventType == QuantityEventType.AmountChanged)
			{
				// AnimateValueTo also starts the scale pop when the amount differs from the
				// current value.
				AnimateValueTo( quantity.Amount );
			}
			else if( e.EventType == QuantityEventType.MaxAmountChanged )
			{
				maxValue = quantity.MaxAmount;
			}
		}
		
		protected void OnDestroy()
		{
			Invoker.CancelInvoke( HideInfoBars );
			
			if( quantity != null )
				quantity.Dispatcher.RemoveListener<Common.EventManagement.QuantityEvent>( OnQuantityEvent );
		}
		
		protected virtual void OnShopRequested(UIMeterEvent e)
		{
			if( quantity.Kind == QuantityFacade.Type.Torches )
			{
				// Torches open the consumables dialog; every other kind opens the store dialog.
				Common.Util.DungeonKeysUtil.ShowConsumablesDialog( gameObject );
			}
			else
			{
				GameObject dialogInstance = ObjectManagerHub.Instance.DialogManager.ShowDialog( DIALOG_TYPE.STORE_DIALOG, gameObject, true, String.Empty, false );
			}
		}
		
		
		public void OnMeterClicked()
		{
			// When the plus button is shown, a click acts like the plus button; otherwise it opens
			// the quantity info UI.
			if( this.showPlusButton )
				OnPlusClicked();
			else
				Game.UI.QuantityFacadeInfoUI.Trigger( quantity, gameObject );
		}
		
		public void ShowInfoBarRight()
		{
			ShowInfoBar( infoBarRight );	
		}
		
		public void ShowInfoBarLeft()
		{
			ShowInfoBar( infoBarLeft );
		}
		
		void ShowInfoBar( InfoBar infoBar )
		{
			infoBar.infoBarObject.gameObject.SetActive( true );
			infoBar.infoBarObject.ResetToBeginning();
			infoBar.infoBarObject.PlayForward();

			CURRENCY_IDs currencyId = (CURRENCY_IDs)quantity.Kind;

			infoBar.fill        .color = CurrencyUtil.GetMidColor( currencyId );
			infoBar.previousFill.color = CurrencyUtil.GetTopColor( currencyId );

			// Only one hide is ever pending, so each new show restarts the countdown of
			// hideInfoBarAfter seconds.
			Invoker.CancelInvoke( HideInfoBars );
			Invoker.Invoke( HideInfoBars, hideInfoBarAfter );
		}
		
		void HideInfoBars()
		{
			TweenOutInfoBar( infoBarLeft  );
			TweenOutInfoBar( infoBarRight );
		}
		
		void TweenOutInfoBar( InfoBar infoBar )
		{
			// Only bars that are active are played in reverse, so a bar that was never shown stays
			// untouched.
			if( infoBar.infoBarObject.gameObject.activeSelf )
			{
				infoBar.infoBarObject.PlayReverse();
			}
		}
		

		protected override void FormatLabelText()
		{
			if( quantity != null && quantity.Kind == QuantityFacade.Type.Xp )
			{
				// For XP the label shows the player's level instead of the bar's value.
				label.text = TextUtil.FormatCountLabel( ObjectManagerHub.Instance.PlayerProgression.GetPlayerLvl(), true );
				return;
			}
			
			base.FormatLabelText();
		}
		
	}


}
