/*
 * Runs the tutorial dialog where the player chooses a username. Start fills the input from the
 * player's stored name, or from a localized default when that name is shorter than two characters.
 * While the player types, ValidateName copies the text into the family-name label and enables
 * confirm only for names of at least two characters. SubmitName checks length and a local
 * profanity filter, then either finishes at once (name unchanged) or posts the name to the server,
 * whose reply message decides between showing an error and finishing. Finishing stores the name,
 * closes the dialog, advances the intro tutorial and dispatches a user-info change event.
 */
using System;
using UnityEngine;
using System.Linq;
using Common.Localization;
using Common.Tracking;
using Common.UI;
using Common.UI.Elements;
using Newtonsoft.Json.Linq;
using UnityEngine.Serialization;
using Server;
using Common;
using Common.UI.NGUI;
using Common.Util;
using Common.EventManagement;
using Common.Banner;
using Common.ObjectManager;
using Common.Hero;
using Game.Util;

namespace Tutorial
{
    public class SetUsernameUI : MonoBehaviour
    {
        public UIInput userNameInput;
        public UILabel infoLabel;
        public UITweener infoTween;
        public UILabel familyNameLabel;
        public UILabel heroNameLabel;
        public UIAdvancedButton confirmButton;

        public ActionKey exitAction;
        public HeroDisplay heroDisplay;
        public TweenAlpha tweenAlpha;

        /// <summary>
        /// Latest input text as read by ValidateName; SubmitName checks and sends this field, not
        /// the live label text.
        /// </summary>
        private string playerName;
        /// <summary>
        /// Username loaded in Start; SubmitNameToServer compares against it to skip the server call
        /// when the name is unchanged.
        /// </summary>
        private string label;
        /// <summary>
        /// Blocks a second server request while one is outstanding; OnSetUsernameCallback clears it
        /// on every path, including a null response.
        /// </summary>
        private bool postingName;

        [SerializeField]
        public VillageCamera villageCamera;

        [SerializeField]
        public SpeechBubble speechBubble;

        private ProfanityFilter profanityChecker;

        /// <summary>
        /// Set once the input first reaches two characters, so username_entered is tracked only
        /// once per dialog.
        /// </summary>
        private bool startedEnteringName;
        /// <summary>
        /// Despite its name, this is set the first time the input field is selected, so TrackFocus
        /// runs only once.
        /// </summary>
        private bool hasSubmittedAnyName;
        /// <summary>
        /// Default name written into the input when no usable stored name exists; ValidateName
        /// compares against it to drive tweenAlpha.
        /// </summary>
        private string playerConcepName;
        /// <summary>
        /// Counts every submit attempt, including locally rejected ones, and is passed to each
        /// TrackUsernameSet call.
        /// </summary>
        private int submitCount;

        private void Start()
        {
            userNameInput.selectAllTextOnFocus = false;
            // Confirm clicks and the input's submit both route to SubmitName, and every text
            // change reruns ValidateName.
            EventDelegate focus = EventUtil.AddDelegate(confirmButton.onClick, this, "SubmitName");
            EventDelegate submit = EventUtil.AddDelegate(userNameInput.onSubmit, this, "SubmitName");
            EventDelegate change = EventUtil.AddDelegate(userNameInput.onChange, this, "ValidateName");
            playerName = ObjectManagerHub.Instance.Player.GetUsername();
            label = playerName;
            userNameInput.label.text = playerName;

            // Runs before the default name is applied, so playerName still holds the stored name;
            // the default below only changes the label text.
            ValidateName();

            // For example, a stored name "A" (length 1) is replaced in the label by the default
            // text, while "Bob" is kept.
            if (playerName == null || playerName.Length < 2)
            {
                string randomDefaultName = LocaUtil.GetText("texts.setUsernameRandomDefaultNames");
                playerConcepName = randomDefaultName;
                userNameInput.label.text = randomDefaultName;
            }

            // Forces the label to redraw after its text was assigned directly.
            userNameInput.label.SetDirty();

            // Added with an explicit callback so OnDestroy can remove the same delegate.
            EventDelegate.Add(userNameInput.onChange, new EventDelegate.Callback(OnChange));

            // wait until hero has initialized
            heroNameLabel.text = string.Empty;
            // Labels and input stay hidden until ShowHero (0.1 s) and ShowIntroText (0.2 s) run
            // through the delayed invokes.
            familyNameLabel.enabled = false;
            userNameInput.label.gameObject.SetActive(false);
            Invoker.Invoke(this.ShowHero, 0.1f);
            Invoker.Invoke(ShowIntroText, 0.2f);
            ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.First_Castle, FunnelEvent.enter_username_dialog_open);
            // Created at the end of Start; SubmitName depends on it.
            profanityChecker = new ProfanityFilter("profanity_username");
        }

        private void OnChange()
        {
            if (userNameInput != null)
            {
                if (!startedEnteringName)
                {
                    if (userNameInput.label.text.Length >= 2)
                    {
                        startedEnteringName = true;
                        TrackEnteredSomething();
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // Only the OnChange callback is removed here; the delegates added through EventUtil in
            // Start are left in place.
            EventDelegate.Remove(userNameInput.onChange, new EventDelegate.Callback(OnChange));
        }

        /// <summary>
        /// Polls the input's selection state every frame until the first selection.
        /// </summary>
        private void Update()
        {
            if (userNameInput != null)
            {
                if (!hasSubmittedAnyName)
                {
                    if (userNameInput.isSelected)
                    {
                        hasSubmittedAnyName = true;
                        TrackFocus();
                    }
                }
            }
        }

        private void ShowIntroText()
        {
            SetInfoTextKey("texts.setUsernamePopup");
            userNameInput.label.gameObject.SetActive(true);
        }

        private void ShowHero()
        {
            familyNameLabel.enabled = true;
            Hero hero = ObjectManagerHub.Instance.HeroManager.GetActiveHero();
            heroNameLabel.text = hero.GetName().ToUpper();
            heroDisplay.SetHero(hero);
        }

        void ValidateName()
        {
            playerName = userNameInput.label.text;
            // An empty input shows the fixed text "family_name_default" in the family label.
            familyNameLabel.text = playerName == string.Empty ? "family_name_default" : playerName;

            // Pads the family label to at least two characters by appending the fixed suffix, so a
            // one-character name is never shown alone.
            while (familyNameLabel.text.Length < 2)
            {
                familyNameLabel.text += "source_camo52";
            }

            // Uses the same two-character minimum as SubmitName.
            if (playerName.Length >= 2)
            {
                SetPointToConfirm(true);
            }
            else
            {
                SetPointToConfirm(false);
            }

            // The alpha tween runs only while the input is empty or still shows the default name;
            // it stops once the player types over the default.
            tweenAlpha.enabled = (userNameInput.label.text.Equals(playerConcepName) || userNameInput.label.text.Length == 0);
        }

        /// <summary>
        /// Keeps the UsernameConfirm tutorial key in step with the button's enabled state; the
        /// IsKeyActive checks mean keys are only added or removed on a change.
        /// </summary>
        private void SetPointToConfirm(bool value)
        {
            if (value)
            {
                if (!ObjectManagerHub.Instance.TutorialManager.IsKeyActive(ActionKey.UsernameConfirm))
                {
                    ObjectManagerHub.Instance.TutorialManager.AddActiveKey(ActionKey.UsernameConfirm);
                }

                confirmButton.isEnabled = true;
            }
            else
            {
                if (ObjectManagerHub.Instance.TutorialManager.IsKeyActive(ActionKey.UsernameConfirm))
                {
                    ObjectManagerHub.Instance.TutorialManager.RemoveActiveKey(ActionKey.UsernameConfirm);
                }

                confirmButton.isEnabled = false;
            }
        }

        void SetInfoTextKey(string locaKey)
        {
            // The bubble is sized with its own minimum frame width and height.
            speechBubble.ShowText(LocaUtil.GetText(locaKey), speechBubble.frameMinWidth, speechBubble.frameMinHeight);
        }

        private void TrackEnteredSomething()
        {
            ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.First_Castle, FunnelEvent.username_entered);
        }

        private void TrackFocus()
        {
        }

        private void TrackConfirm()
        {
        }

        private void TrackPopupConfirm()
        {
        }

        /// <summary>
        /// username_confirmed is tracked before any check, so every attempt counts. The button is
        /// disabled first; after a rejection it stays disabled until the next text change reruns
        /// ValidateName.
        /// </summary>
        void SubmitName()
        {
            ObjectManagerHub.Instance.TutorialManager.TrackFunnelEvent(Funnel.First_Castle, FunnelEvent.username_confirmed);
            SetPointToConfirm(false);
           
            submitCount++;
            if (playerName.Length < 2)
            {
                SetInfoTextKey("texts.setUsernameTooShort");
                // Returns focus to the input so the player can correct the name.
                UICamera.selectedObject = userNameInput.gameObject;
                ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackUsernameSet(SetUsernameResult.TooShort, submitCount);
                return;
            }

            // Runs only for names that passed the length check.
            if (profanityChecker.IsOffensive(playerName))
            {
                SetInfoTextKey("texts.setUsernameNotAllowed");
                UICamera.selectedObject = userNameInput.gameObject;
                ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackUsernameSet(SetUsernameResult.Offensive, submitCount);
                return;
            }
            
            TrackConfirm();
            SubmitNameToServer();
        }

        private void SubmitNameToServer()
        {
            TrackPopupConfirm();

            // A name equal to the one loaded in Start skips the server and completes after 0.05 s.
            // Otherwise the name is posted only when no request is in flight; submits made while
            // posting are dropped.
            if (label == playerName)
            {
                Invoker.Invoke(NameSettingSuccess, 0.05f);
            }
            else if (postingName == false)
            {
                postingName = true;

                JObject token = new JObject();
                token.Add("userName", playerName);

                // The server reply is handled by OnSetUsernameCallback.
                Request request = GameServer.Send("setplayername/add", token, OnSetUsernameCallback);
            }
        }

        /// <summary>
        /// A non-empty "message" is treated as an error: it is lowercased and used as a
        /// localization key for the bubble. Only the "already exists" and "offensive language"
        /// substrings are tracked; other messages are shown but not tracked. A missing or empty
        /// message means success. A null response shows nothing and only clears the flag.
        /// </summary>
        void OnSetUsernameCallback(JObject response)
        {
            if (response != null)
            {
                string message = response.Value<string>("message");
                if (!string.IsNullOrEmpty(message))
                {
                    SetInfoTextKey(message.ToLower());
                    UICamera.selectedObject = userNameInput.gameObject;
                    if (message.Contains("already exists"))
                    {
                        ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackUsernameSet(SetUsernameResult.Exists, submitCount);
                    }
                    else if (message.Contains("offensive language"))
                    {
                        ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackUsernameSet(SetUsernameResult.Offensive, submitCount);
                    }
                }
                else
                {
                    ((IEventTracker)ObjectManagerHub.Instance.MetricsTracker).TrackUsernameSet(SetUsernameResult.Success, submitCount);
                    NameSettingSuccess();
                }   
            }
            // Cleared on every path so the player can submit again.
            postingName = false;
        }

        /// <summary>
        /// The name is stored first, then the dialog closes, IntroTutorial is set to 15 and the
        /// village tutorial is triggered; FindObjectOfType needs a TutorialVillageControl in the
        /// scene.
        /// </summary>
        private void NameSettingSuccess()
        {
            ObjectManagerHub.Instance.Player.SetName(playerName);
            ObjectManagerHub.Instance.DialogManager.CloseDialog(DIALOG_TYPE.SET_USERNAME_DIALOG, string.Empty);
            ObjectManagerHub.Instance.TutorialManager.pTutorialValues.SetValue(TutorialValue.IntroTutorial, 15, true, false);
            FindObjectOfType<TutorialVillageControl>().TriggerAppropriateTutorialActions();
            ObjectManagerHub.Instance.BannerManager.ShowBanner(BannerPlacement.UsernameSet);
            Events.Instance.Dispatch(new Toy.ToyEvent(TOY_EVENT_TYPE.USER_INFO_CHANGED));
        }
    }
}
