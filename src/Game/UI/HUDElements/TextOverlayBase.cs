/*
 * Base for HUD text overlays: creates them from prefabs under the first HUD slot, shrinks wide
 * text to fit the screen and shows them one at a time through a static queue. Each queued overlay
 * stays hidden until those before it call OnFinished, which destroys it, drops the queue head and
 * activates the next. Subclasses supply the text handling and animation and must call OnFinished
 * when they are done.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Audio;

namespace Game.UI.HUDElements
{
    public abstract class TextOverlayBase : MonoBehaviour {

        /// <summary>
        /// The array is indexed by (int)TextOverlayType, so this order must match the enum's
        /// values.
        /// </summary>
        private static string[] overlayPrefabs = {
            "Prefabs/UI/HUD/TextOverlay_LevelIntro",
            "Prefabs/UI/HUD/TextOverlay_Chat",
            "Prefabs/UI/HUD/TextOverlay_Receive",
            "Prefabs/UI/HUD/TextOverlay_LogEvent",
            "Prefabs/UI/HUD/TextOverlay_LevelStat",
            "Prefabs/UI/HUD/TextOverlay_TimeUp",
            "Prefabs/UI/HUD/TextOverlay_Splash",
            "Prefabs/UI/HUD/TextOverlay_Arena"
        };
        protected static List<GameObject> overlayQueue = new List<GameObject>();

        public string text;

        protected abstract void ApplyText();
        
        public abstract UILabel mainTextLabel { get; }
		public virtual void Start() {
		    ApplyText();
		}

        public bool debugDontDestroy;

        #region Overlay lifecycle
        protected void OnFinished() {
            if (_finishedCalled)
                return;
            _finishedCalled = true;

            if (!debugDontDestroy)
            {
                if (this != null)
                    Destroy(gameObject);
            }
            else {
                //restart
                Start();
            }

        RemoveQueuedNullOverlays();

            // Drops the head entry, taken to be the overlay that just finished, then activates the
            // next waiting one.
            if (overlayQueue.Count > 0)
            {
                overlayQueue.RemoveAt(0);
                if (overlayQueue.Count > 0)
                {
                    var queuedOverlay = overlayQueue[0];
                    queuedOverlay.SetActive(true);
                }
            }
        }
        
        protected void OnDestroy()
        {
            StopTypingSound();
            // If an overlay is destroyed before finishing, this still advances the queue so later
            // overlays are not left hidden.
            if (!_finishedCalled)
                OnFinished();
        }

        static void RemoveQueuedNullOverlays()
        {
            int i = 0;
            while (i < overlayQueue.Count)
            {
                if (overlayQueue[i] == null)
                {
                    // The post-decrement followed by i++ keeps i on the same index, which now
                    // holds the element that shifted down.
                    overlayQueue.RemoveAt(i--);
                }
                i++;
            }
        }
        
        public static TextOverlayBase CreateOverlay(TextOverlayType type, string text, bool skipIfNoPlayer = true, bool ignoreQueue = false) {
            // Returns null without creating anything when there is no dialog manager or HUD slot,
            // or when there is no player and skipIfNoPlayer is true.
            if (Common.ObjectManager.ObjectManagerHub.Instance.DialogManager == null || Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetHudSlotOne() == null || (!PlayerExtension.HasPlayer() && skipIfNoPlayer))
                return null;

            GameObject textObj = Instantiate(Resources.Load(overlayPrefabs[(int) type])) as GameObject;
            // Reparenting can change localScale, so the prefab's scale is saved here and restored
            // after initialization.
            Vector3 isolatedScale = textObj.transform.localScale;
            textObj.transform.parent = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetHudSlotOne().transform;
            Common.Util.GameObjectUtil.InitializeObject(textObj);
            textObj.transform.localScale = isolatedScale;
            var textOverly = textObj.GetComponent<TextOverlayBase>();
            textOverly.text = text;
            UILabel label = textOverly.mainTextLabel;
            label.text = text;
            label.ProcessText();

			// Ensure label fits within width.
			float width = label.localSize.x * (label.transform.lossyScale.x / Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetHudSlotOne().transform.lossyScale.x);
			// The label width is converted to HUD-slot units, and the limit is the screen width
			// less 200 px in a space 768 high. For example, 1920x1080 gives about 1223, so a label
			// 1500 wide scales by about 0.82.
			float maxWidth = (Screen.width - 200) * 768f / Screen.height;
			if (width > maxWidth)
				textOverly.transform.localScale = isolatedScale * (maxWidth/width);
            

            RemoveQueuedNullOverlays();
            // A queued overlay starts hidden unless the queue was empty, while ignoreQueue
            // overlays show at once and are never tracked.
            if (!ignoreQueue)
            {
                if (overlayQueue.Count > 0)
                    textObj.SetActive(false);
                overlayQueue.Add(textObj);
            }
            return textOverly;
        }

        public static TextOverlayBase CreateOverlayWithTopOffset(TextOverlayType type, string text, int topOffset) {
            var textOverlay = CreateOverlay(type, text);
            if (topOffset != 0 && textOverlay != null) {
                Transform parentXform = Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.GetHudSlotOne().transform;
                var widget = textOverlay.GetComponent<UIWidget>();
                widget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
                // Both edges anchor to the parent's top (relative 1), pulled down by topOffset and
                // re-evaluated on every update.
                widget.bottomAnchor.Set(parentXform, 1, -topOffset);
                widget.topAnchor.Set(parentXform, 1, -topOffset);
            }
            return textOverlay;
        }

        #endregion

        #region Typing sound
        public SoundEffectType typingSound;
        AudioSourceControl mTypingAS;
        protected void StartTypingSound()
        {
            // Plays the UITextScrollLong library sound and keeps its AudioSourceControl so its
            // volume and fade can be driven later.
            AudioSource audioSource = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound(
                SoundEffectType.UITextScrollLong, Vector3.zero, SoundChannelType.UI, true, 1,
                0, 0, 1);
            if (audioSource != null)
                mTypingAS = audioSource.GetComponent<AudioSourceControl>();
        }
        
        protected void ValidateTypingSoundVolume()
        {
            if (mTypingAS != null)
                mTypingAS.audioSource.volume = (Time.timeScale > 0) ? mTypingAS.fullVolume : 0;
        }
        
        protected void StopTypingSound()
        {
            if (mTypingAS != null)
            {
                mTypingAS.fadeSecs = 0.05f;
                mTypingAS.FadeOut(true);
                mTypingAS = null;
            }
        }
        #endregion

        private bool _finishedCalled;
    }
}
