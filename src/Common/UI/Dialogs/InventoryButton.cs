/*
 * Runs an animated HUD button that shows either the hero's name or a queue of items, one at a
 * time. Update moves elapsedTime through a show, idle and hide phase for each item and dequeues
 * the next item when a cycle ends. UpdateIconDisplay turns elapsedTime into icon scale, label
 * offset and alpha using the curves. A click opens or closes the hero overview dialog, and the
 * button is disabled while in combat. UpdateBanner and SetBannerActive show the player-name banner
 * and shift the overview anchor to fit it.
 */
using System.Collections;
using System.Collections.Generic;
using Common.EventManagement;
using Common.Item;
using Common.UI.Elements;
using Common.UI.Manager;
using Common.Util;
using Common.ObjectManager;
using Game.AI;
using Helpers;
using UnityEngine;

namespace Common.UI.Dialogs
{
	public class InventoryButton : MonoBehaviour
	{
		public ItemIcon itemIcon;
		public UISprite defaultIcon; 

		/// <summary>
		/// Items waiting to be shown, in first-in, first-out order.
		/// </summary>
		private Queue<Item.Item> itemQueue = new Queue<Item.Item>();
		private Item.Item currentItem = null;

		public AnimationCurve iconShowScale;
		public AnimationCurve iconHideScale;
		public AnimationCurve labelShowCurve;
		public AnimationCurve labelHideCurve;

		/// <summary>
		/// Label y offset at the fully hidden end of a curve: _newPos 1 gives labelMinY and 0 gives
		/// 0.
		/// </summary>
		public float labelMinY = -10f;

		public float showDuration = 1.5f;
		public float idleDuration = 1f;
		public float hideDuration = 0.5f;

		/// <summary>
		/// Time into the current show, idle and hide cycle.
		/// </summary>
		private float elapsedTime = 0f;

		private bool wasEnabled = true;
		
		public UILabel heroLabel;
		public UILabel itemLabel;

		public UILabel playerNameLabel;

		//For recalculating anchors
		public UIButton uiButton;
		public UIWidget overviewAnchor;
		public GameObject banner;

		void Start()
		{
			// Not animated, so elapsedTime starts at showDuration and the default icon appears at
			// full size.
			ShowDefaultIconAndClearQueue (false);
			
			EventDelegate.Add(uiButton.onClick, OpenHeroOverview);
			Events.Instance.AddListener<HeroChangedEvent>(OnHeroChanged);
			UpdateUIElements(ConstantStrings.Value);
		}
		
		void Update()
		{
			elapsedTime += Time.deltaTime;

			// With no current item, it waits for a full cycle before dequeuing. With an empty
			// queue, elapsedTime is held at showDuration, which falls in the idle branch of
			// UpdateIconDisplay.
			if (currentItem == null)
			{
				if(itemQueue.Count>0)
				{
					float totalTime = showDuration+idleDuration+hideDuration;
					if(elapsedTime>=totalTime)
					{
						currentItem = itemQueue.Dequeue();
						// The icon is hidden while its item is swapped, then shown again.
						itemIcon.VisibleInGUI = false;
						itemIcon.Set(currentItem);
						itemIcon.VisibleInGUI = true;
						SetItemEnabled(true);
						SetItemLabel();
						elapsedTime=0;
					}
				}
				else
				{
					elapsedTime = Mathf.Min(elapsedTime, showDuration);
				}
			}
			else
			{
				float totalTime = showDuration+idleDuration+hideDuration;
				// Clamping to totalTime lets the exact equality test below match; with the
				// defaults, 1.5 + 1 + 0.5 = 3.
				elapsedTime = Mathf.Min(elapsedTime, totalTime);
				if(elapsedTime==(totalTime))
				{
					elapsedTime=0;
					// At the end of the hide phase it falls back to the default icon when the
					// queue is empty, otherwise the next item starts from 0.
					if(itemQueue.Count == 0){
						currentItem = HeroIcons.SAME_ICON;
						SetItemEnabled(false);
						itemIcon.VisibleInGUI = false;
					}else{
						currentItem = itemQueue.Dequeue();
						itemIcon.VisibleInGUI = false;
						itemIcon.Set(currentItem);
						itemIcon.VisibleInGUI = true;
						SetItemEnabled(true);
						SetItemLabel();
					}
				}
			}
			UpdateIconDisplay();

			if (AIManager.InCombat())
			{
				// Player is in combat, disable button
				wasEnabled = false;
				uiButton.isEnabled = false;
				// In combat the button is disabled, but its collider stays on.
				uiButton.collider.enabled = true; // To allow tooltips
			}
			else
			{
				if (!wasEnabled)
				{
					// On the first frame after combat, the collider is switched off before the
					// button is enabled again.
					uiButton.collider.enabled = false;
				}
				uiButton.isEnabled = true;
				wasEnabled = true;;
			}
		}
		
		private void OnHeroChanged(HeroChangedEvent e) {
			UpdateUIElements(ConstantStrings.Value);
		}

		private void SetItemLabel() {
			string label = currentItem.GetName();
			if (currentItem.ItemData != null)
			{
				// Rarity coloring is applied only when the item has ItemData.
				label = ItemUtil.ColorByQuality(label, currentItem.Rarity);
			}
			itemLabel.text = label;
		}


		public void ShowItem(Item.Item item) {
			if (currentItem == null) {
				// With the defaults this sets 2.5, so Update dequeues the item once elapsedTime
				// reaches 3, after hideDuration.
				elapsedTime = showDuration + idleDuration; //Start hide directly
			}
			itemQueue.Enqueue(item);
		}
		public void ShowDefaultIconAndClearQueue(bool animated){
			SetItemEnabled (false);
			itemQueue.Clear ();
			currentItem = HeroIcons.SAME_ICON;
			itemIcon.VisibleInGUI = false;
			
			if (animated) {
				// Animated resets restart the show phase from 0.
				elapsedTime = 0;
			} else {
				elapsedTime = showDuration;
			}
			UpdateIconDisplay();
		}

		private void SetItemEnabled(bool enabled){
			//Show or hide the items and hero image
			itemIcon.gameObject.SetActive (enabled);
			defaultIcon.gameObject.SetActive (!enabled);
			
			//Hide or show the hero label and item label
			itemLabel.enabled = enabled;
			heroLabel.enabled = !enabled;
		}

		private void UpdateIconDisplay(){
			float newScale;
			float _newPos;
			float newAlpha;

			// With showDuration 1.5 and elapsedTime 0.75, ratio is 0.5 and alpha is 0.5^0.3, about
			// 0.81. The hide phase mirrors this: at 2.75, ratio is 0.5 and alpha is again about
			// 0.81.
			if (elapsedTime < showDuration) {
				//showDuration
				float ratio = elapsedTime / showDuration;
				newScale = iconShowScale.Evaluate (ratio);
				_newPos = 1 - labelShowCurve.Evaluate (ratio);
				newAlpha = Mathf.Pow(ratio, 0.3f);
			} else if (elapsedTime <= (showDuration+idleDuration)) {
				newScale = 1;
				_newPos = 0;
				newAlpha = 1;
			} else {
				float ratio = (elapsedTime - (showDuration+idleDuration) ) / hideDuration;
				newScale = iconHideScale.Evaluate (ratio);
				_newPos = 1 - labelHideCurve.Evaluate (ratio);
				newAlpha = Mathf.Pow(1-ratio, 0.3f);
			}
			
			itemIcon.transform.localScale = Vector3.one * (newScale);
			defaultIcon.transform.localScale = Vector3.one * (newScale);

			// Both labels share one offset between 0 and labelMinY.
			Vector3 newPos = new Vector3 (0, _newPos * labelMinY, 0);
			heroLabel.transform.localPosition = newPos;
			itemLabel.transform.localPosition = newPos;

			heroLabel.alpha = newAlpha;
			itemLabel.alpha = newAlpha;
		}
		

		#region OnDestroy
		void OnDestroy() {
			itemIcon.VisibleInGUI = false;
			Events.Instance.RemoveListener<HeroChangedEvent>(OnHeroChanged);
		}
		#endregion

		public void SetHeroName(string name) {
			heroLabel.text = name;
		}
		
		public bool HeroNameEnabled {
			set {
				// This toggles the label's game object, while SetItemEnabled toggles only the
				// UILabel component.
				this.heroLabel.gameObject.SetActive(value);
			}
			get {
				return this.heroLabel.gameObject.activeSelf;
			}
		}

		public void OpenHeroOverview()
		{
			if (AIManager.InCombat ()) {
				ShowNoInventoryInCombat ();
				return;
			}
			// Without an active hero, a localized notice is shown instead of the dialog.
			if (ObjectManagerHub.Instance.HeroManager.GetActiveHero () == null) {
				var popUp = PopUpUtil.ShowLocalizedNotice ();
			} else {
				DIALOG_TYPE dialogType = DIALOG_TYPE.HERO_OVERVIEW_DIALOG;
				// If the overview is already open, a click closes it.
				if (UIExtension.IsDialogOpen(this, dialogType)){
					//Toggle
					UIExtension.HideDialog(this, dialogType);
				} else if (ObjectChecks.IsGated(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey)
				           || (UnityObjectInequalityComparer.AreUnityObjectsNotEqual(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey) && !AIManager.InCombat())) {
					GameObject o = UIExtension.ShowDialog(this, dialogType, gameObject);
				}else if(UnityObjectInequalityComparer.AreUnityObjectsNotEqual(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey)){
					ShowNoInventoryInCombat ();
				}
			}
		}

		void ShowNoInventoryInCombat(){
			string text = LocaUtil.GetText (LocaKeys.INFO_NOTAVAILABLE_INCOMBAT);
			ObjectManagerHub.Instance.DialogManager.ActionButtons.ShowHUDMessage(text, true);
		}

		public void UpdateBanner()
		{
			// An empty name is used when there is no Player.
			playerNameLabel.text = ObjectManagerHub.Instance.Player != null ? ObjectManagerHub.Instance.Player.GetUsername() : "";
			// The banner shows only when the gate check passes and the name is not empty.
			SetBannerActive(ObjectChecks.IsGated(PlayerExtension.GetPlayerObject(this), NullValues.DefaultKey) && !string.IsNullOrEmpty(playerNameLabel.text));
		}

		public void SetBannerActive(bool active)
		{
			banner.SetActive(active);
			int offset = 0;
			if (banner.activeSelf)
				offset = 30;
			overviewAnchor.bottomAnchor.Set(0,offset-1);
			overviewAnchor.topAnchor.Set(0,offset+2);
			overviewAnchor.ResetAndUpdateAnchors();
		}

		public void UpdateUIElements (string nameOverride)
		{
			// A non-empty override only sets the name text; otherwise visibility follows the
			// active hero.
			if (!string.IsNullOrEmpty (nameOverride)) {
				uiButton.GetComponent<InventoryButton> ().SetHeroName (nameOverride);
			} else {
				// Active when GetActiveHero is not the same reference as HeroHolder.Value.
				bool active = !ReferenceEquals (ObjectManagerHub.Instance.HeroManager.GetActiveHero (), HeroHolder.Value);
				overviewAnchor.gameObject.SetActive (active);
				uiButton.GetComponent<InventoryButton> ().HeroNameEnabled = active;
				if (ObjectManagerHub.Instance.HeroManager.GetActiveHero () != null) {
					uiButton.GetComponent<InventoryButton> ().SetHeroName (ObjectManagerHub.Instance.HeroManager.GetActiveHero ().GetName ());
				}
			}
			// The banner is refreshed in both branches.
			UpdateBanner();
		}
	}
}
