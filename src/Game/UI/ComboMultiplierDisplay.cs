/*
 * Shows the current combo multiplier as a scaling HUD panel, a progress bar, a coloured "x N"
 * label and occasional phrase messages with sounds. Each frame, Update polls the active activity's
 * stats, compares the multiplier with the last seen value and chooses to show, hide or animate the
 * label. A label change runs an Out slide, then UpdateLabel, then an In slide. The fields below
 * keep the last readings and the animation timer between frames.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Game.UI
{
	public class ComboMultiplierDisplay : MonoBehaviour
	{
		public GameObject elementsContainer;
		public HUDElements.EnemyHealthBar progressBar;
		public UILabel labelMultiplier;
		public UILabel labelMultiplierX;
		public Transform labelMultiplierContainer;
		public UILabel labelMessage;
		public Animator animatorMessage;
		public UISprite glow;

		#region Busses
		/// <summary>
		/// Starts at 1 so the first reading above 1 goes through the Show branch.
		/// </summary>
		private float comboMeterLastValue = 1;
		private float dungeonMultiplierLastValue = 0;
		/// <summary>
		/// Divisor for the progress bar. It changes only when the previous reading was negative;
		/// otherwise it keeps its starting value of 1.
		/// </summary>
		private float dungeonMultiplierMax = 1;
		/// <summary>
		/// Normalised 0..1 timer for the label slide. It is reset to 0 on every state switch.
		/// </summary>
		private float countMastervisible;
		
		/// <summary>
		/// Must stay sorted by ascending Threshold, because UpdateLabel scans from the end and
		/// takes the first threshold not above the multiplier.
		/// </summary>
		private MultiplierColor[] multiplierColors = new MultiplierColor[] {
			new MultiplierColor(0, Common.Util.ColorUtil.FromRgb(255,255,255)),
			new MultiplierColor(10, Common.Util.ColorUtil.FromRgb(236,210,031)),
			new MultiplierColor(20, Common.Util.ColorUtil.FromRgb(254,137,01)),
			new MultiplierColor(30, Common.Util.ColorUtil.FromRgb(255, 90, 1)),
			new MultiplierColor(40, Common.Util.ColorUtil.FromRgb(210,0,0)),
		};
		
		/// <summary>
		/// Indexed by multiplier / 5 in Update. Indices past the end are clamped to the last entry.
		/// </summary>
		private MultiplierMessage[] multiplierMessages = new MultiplierMessage[] {
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level1-combo-messages:empowring|invincible|ultimate|power-boost|amaze ing").Split('|')),
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level2-combo-messages:more-quantity|more-strengthening|pure-strightforward-power|bigger|bigger|bigger").Split('|')),
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level3-combo-messages:feeling-cloudy|inconceivalbe|i-cant-seem-to-think|Temporary|Temporary-power|Super-force").Split('|')),
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level4-combo-messages:beware-of-invitebles|dont-be-reckless|Chop-Chop|Slash-Slash|Hurt-Hurt").Split('|')),
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level5-combo-messages:Amazing-scrolling-and-chopping|Once-more-into-the-breach|Hit-Vanguish|epic").Split('|')),
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level6-combo-messages:its-over-9-thousand|antidisestablishmentarianism").Split('|')),
			new MultiplierMessage(Common.Util.LocaUtil.GetText("ui-level7-combo-messages").Split('|'))
		};
		MultiplierLabelState labelState = MultiplierLabelState.Idle;
		#endregion
		/// <summary>
		/// Starts hidden. Show activates the panel only once a combo rises from 1.
		/// </summary>
		private void Awake(){
			HideCB();
		}
	
		private void Update(){
			Common.ObjectManager.CurrentActivity activity = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity;

			// With no activity the panel is deactivated every frame, and the last values are left
			// as they were.
			if(activity.HasActivity()){
				//Progress Bar and Combo Meter
				float value = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mStats.GetComboMultiplierPercentage();
				if(value > 0){
					if(dungeonMultiplierLastValue < 0){
						dungeonMultiplierMax = value;
					}

					// Example: value 0.5 with max 1 fills half of progressBar.maxValue.
					progressBar.Value = Mathf.RoundToInt((value / dungeonMultiplierMax) * progressBar.maxValue);
				}
				dungeonMultiplierLastValue = value;

				//Combo count
				int multiplier = (int)Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mStats.currentComboMultiplier;
				
				if(multiplier != comboMeterLastValue){

					// Dropping back to 1 scales the panel away. Leaving 1 pops it in and updates
					// the label at once, without the slide.
					if(multiplier == 1){
						Hide();
					}
					else if(comboMeterLastValue == 1){
						Show();
						
						PlayMultiplierSound(0);
					}
					else{
						labelState = MultiplierLabelState.Out;
						countMastervisible = 0;
						int tempValue = multiplier;
						// Multiples of 5 show a phrase instead of the level sound. Example: 15
						// gives phrase index 3, and 40 gives 8, clamped to 6. Non-multiples play a
						// sound by tier, so 7 maps to tier 1.
						int rem = tempValue % 5;
						if(rem == 0){
							int messageIndex = tempValue / 5;
							messageIndex = Mathf.Min(messageIndex, multiplierMessages.Length - 1);
							MultiplierMessage mm = multiplierMessages[messageIndex];
							ShowMessage(mm.Phrases[UnityEngine.Random.Range(0, mm.Phrases.Length)]);
							PlayComboMeterSound(Audio.SoundEffectType.UIComboMeterPhrase);
						}
						else{
							PlayMultiplierSound(tempValue / 5);
						}
					}
				}
				
				comboMeterLastValue = multiplier;
				
				float theX = 0;
				float alpha = 1;
				switch(labelState){
				case MultiplierLabelState.Idle:
					break;
				case MultiplierLabelState.In:
					// In takes 0.15 s. The label moves from x = -30 to 0 on a quadratic curve
					// while alpha rises from 0 to 1.
					countMastervisible += Time.deltaTime / 0.15f;
					theX = -Mathf.Pow(Mathf.Clamp01(1 - countMastervisible), 2) * 30;
					alpha = Mathf.Clamp01(countMastervisible);
					if (countMastervisible >= 1)
					{
						countMastervisible = 0;
						labelState = MultiplierLabelState.Idle;
					}
					break;
				case MultiplierLabelState.Out:
					// Out takes 0.2 s. At the halfway point x = 6.25 and alpha = 0.5. When it
					// ends, the new number is written while the label is invisible, and In begins.
					countMastervisible += Time.deltaTime / 0.2f;
					theX = Mathf.Pow(Mathf.Clamp01(countMastervisible), 2) * 25;
					alpha = 1 - Mathf.Clamp01(countMastervisible);
					if (countMastervisible >= 1)
					{
						countMastervisible = 0;
						labelState = MultiplierLabelState.In;
						UpdateLabel();
					}
					break;
				}
				labelMultiplierContainer.localPosition = new Vector3(theX, 10, 0);
				labelMultiplier.alpha = alpha;
				labelMultiplierX.alpha = alpha;
			}
			else{
				HideCB();
				return;
			}
		}
		
		private void UpdateLabel(){
			Common.ObjectManager.CurrentActivity activity = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity;
			if(activity.HasActivity()){
				
				int tempMult = Common.ObjectManager.ObjectManagerHub.Instance.currentActivity.mStats.currentComboMultiplier;
				float multiplier = tempMult;
				// Example: a multiplier of 25 gets the threshold-20 colour. A value below every
				// threshold leaves the colour unchanged.
				for(int i = multiplierColors.Length - 1; i >= 0; i--){
					if(multiplierColors[i].Threshold <= multiplier) {
						labelMultiplier.color = labelMultiplierX.color = multiplierColors[i].TintColor;
						break;
					}
				}
				
				#region position
				labelMultiplier.text = multiplier.ToString();
				// Widths are read after the new text is set. Each label is offset by half of the
				// other's width so the pair sits around the container origin.
				var w1 = (float)labelMultiplier.width;
				var w2 = (float)labelMultiplierX.width;
				Vector3 tempPosition = labelMultiplier.transform.localPosition;
				tempPosition.x = w2/2f;
				labelMultiplier.transform.localPosition = tempPosition;
				tempPosition = labelMultiplierX.transform.localPosition;
				tempPosition.x = -w1/2f;
				labelMultiplierX.transform.localPosition = tempPosition;
				#endregion
			}
		}
		
		private void ShowMessage(string msg){
			// Restarts the message animation each time, so a newer phrase replaces one still
			// playing.
			animatorMessage.Play("Action");
			labelMessage.text = msg;
		}
		
		private void Show(){
			UpdateLabel();
			elementsContainer.SetActive(true);
			
			// Starts from near-zero scale so the bounce tween grows the panel to full size over
			// 0.5 s.
			elementsContainer.transform.localScale = Vector3.one * 0.01f;
			TweenScale ts = TweenScale.Begin(elementsContainer, 0.5f, Vector3.one);
			ts.method = UITweener.Method.BounceIn;
			ts.style = UITweener.Style.Once;
		}
		
		private void Hide(){
			// Only shrinks the panel. The panel stays active, and the finish callback named below
			// is sent to this GameObject.
			TweenScale ts = TweenScale.Begin(elementsContainer, 0.2f, Vector3.one * 0.01f);
			ts.method = UITweener.Method.EaseIn;
			ts.style = UITweener.Style.Once;
			ts.eventReceiver = gameObject;
			ts.callWhenFinished = "OnComboMeterHidden2";
		}
		
		private void HideCB(){
			elementsContainer.SetActive(false);
		}
		
		/// <summary>
		/// Tiers 0 to 3 map to levels 1 to 4. Any other index, including negatives and 4 or more,
		/// plays level 5.
		/// </summary>
		void PlayMultiplierSound(int index){
			
			Audio.SoundEffectType type = Audio.SoundEffectType.UIComboMeterLevel1;
			switch (index)
			{
				case 0:
					type = Audio.SoundEffectType.UIComboMeterLevel1;
					break;
				case 1:
					type = Audio.SoundEffectType.UIComboMeterLevel2;
					break;
				case 2:
					type = Audio.SoundEffectType.UIComboMeterLevel3;
					break;
				case 3:
					type = Audio.SoundEffectType.UIComboMeterLevel4;
					break;
				default:
					type = Audio.SoundEffectType.UIComboMeterLevel5;
					break;
			}
			
			PlayComboMeterSound(type);
		}
		
		void PlayComboMeterSound(Audio.SoundEffectType type){
			// Plays nothing when the combo meter sound setting is off. Otherwise it plays a random
			// sound of the given type at this object's position on the UI channel.
			if (Common.ObjectManager.ObjectManagerHub.Instance.SFXM.comboMeterEnabled)
			{
				AudioSource s = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(type,
				                                                                                  transform.position,
				                                                                                  Audio.SoundChannelType.UI,
				                                                                                  false);
			}
		}

		#region busses classes
		 /// <summary>
		 /// Pairs a minimum multiplier with the tint used from that value upward.
		 /// </summary>
		 struct MultiplierColor
		{
			public int Threshold;
			public Color TintColor;
			public MultiplierColor(int threshold, Color tintColor){
				Threshold = threshold;
				TintColor = tintColor;
			}
		}

		 /// <summary>
		 /// Holds one tier of phrases. Update picks one of them at random.
		 /// </summary>
		 struct MultiplierMessage
		{
			public string[] Phrases;
			public MultiplierMessage(string[] phrases){
				Phrases = phrases;
			}
		}

		#endregion

		/// <summary>
		/// The cycle is Out, then In, then Idle. Only Update's non-show, non-hide branch starts
		/// Out.
		/// </summary>
		enum MultiplierLabelState {
			Out,
			In,
			Idle
		}

	}
}
