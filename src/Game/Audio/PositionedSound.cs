/*
 * Registers a sound placed in the world with the shared SfxManager, either in Start or after a
 * chosen dialog event, and plays it only while SetInRange reports it in range. Looping sounds
 * start and stop as the range changes. One-shot sounds play through SoundTrigger1, and with
 * repeatRandom set they reschedule themselves after each clip until a play happens out of range.
 * The sound's position is kept in monitorPos, exposed as curPos, and refreshed in each FixedUpdate
 * when followTransform is set. OnDestroy removes the dialog listener, unregisters from the manager
 * and stops any loop.
 */
using UnityEngine;
using Game.Util;
using Common;

namespace Game.Audio
{
    /// <summary>
    /// Controls a single sound effect that is placed somewhere in the world.
    /// 
    /// SfxManager will handle the logic for managing playing sound effects
    /// based on hero/camera distance when you call AddPositionedSound().
    /// </summary>
    public class PositionedSound : MonoBehaviour
    {
        public Transform soundTransform;
        public SoundEffectType soundEffectType1;
        public bool loopEffect;
        public bool forceOnTrigger;
        public bool onTriggerEnter;
        public bool repeatRandom;
        public float repeatOffset;

        // forces the sound to be exclusive and not stack the sound, if there is the same sound happening nearby
        public bool exclusiveSound;
        public bool followTransform;
        private float nextTime = float.MaxValue;
        public bool timeScalePitch;

        public Common.EventManagement.DialogEventType eventType = Common.EventManagement.DialogEventType.Destroyed;
        public DIALOG_TYPE triggerDialogType;

        private float prevTime;
        private bool inRange;
        /// <summary>
        /// Position used for playback and distance checks; it stays fixed after Start unless
        /// followTransform is set.
        /// </summary>
        private Vector3 monitorPos;

        AudioSource source;
        Transform audioSourceTrans;
        

        void Start()
        {
            if (soundTransform == null)
            {
                soundTransform = transform;
            }
            monitorPos = soundTransform.position;

            // A non-zero dialog type delays registration with the manager until that dialog raises
            // eventType.
            if ( triggerDialogType != 0) {
                Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.AddListener<Common.EventManagement.DialogEvent>( OnDialogEvent );
            } else {
                AddSoundToManager();
            }
        }

        void OnDialogEvent( Common.EventManagement.DialogEvent e) {
            if( e.EventType == eventType ) {
                if (e.GetDialogType() == triggerDialogType) {
                    // The listener is removed first, so the sound registers only once.
                    Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<Common.EventManagement.DialogEvent>( OnDialogEvent );
                    AddSoundToManager();
                }
            }
        }

        void AddSoundToManager() {
            SfxManager manager = Common.ObjectManager.ObjectManagerHub.Instance.SFXM;
            manager.AddPositionedSound( this );
        }

        void OnDestroy()
        {
            Common.ObjectManager.ObjectManagerHub.Instance.DialogManager.Dispatcher.RemoveListener<Common.EventManagement.DialogEvent>( OnDialogEvent );
            SfxManager manager = Common.ObjectManager.ObjectManagerHub.Instance.SFXM;
            manager.RemovePositionedSound( this );
            StopLoop();
            source = null;
        }

        public void SoundTrigger1()
        {
            // Plays unless a sound from this component is still playing; forceOnTrigger allows
            // overlapping plays.
            if(forceOnTrigger || source == null || !source.isPlaying)
            {
                AudioSource src = PlaySound(soundEffectType1);
            }
        }

        void FixedUpdate()
        {
            // if we are attached to the transform, we need to keep monitorPos up to date
            // with this position
            if (followTransform)
            {
                if(source != null)
                {
                    // audioSourceTrans belongs to the last source played, and moving it keeps a
                    // following sound attached to its target.
                    audioSourceTrans.position = soundTransform.position;
                }
                monitorPos = soundTransform.position;
            }
        }


        /// <summary>
        /// Plays the sound, adjusting settings based on the game state.
        /// </summary>
        /// <param name='type'>
        /// The type of sound meta-data to use.
        /// </param>
        /// <param name='loop'>
        /// If set to <c>true</c> if this clip should loop.
        /// </param>
        private AudioSource PlaySound(SoundEffectType type, bool loop = false)
        {
            // Looping effects ignore one-shot requests; only StartLoop passes loop as true.
            if(!loop && loopEffect)
                return null;
            
            source = null;

            // Out of range, the call returns null, which also ends a repeatRandom chain.
            if(inRange)
            {
                if (exclusiveSound) {
                    source = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayExclusiveLibrarySound( type, 
                                                                        monitorPos, 
                                                                        SoundChannelType.DungeonMisc, 
                                                                        0.1f ); 
                    if (loop && source != null) {
                        source.loop = true;
                    }
                } else {
                    source = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayRandomLibrarySound( type, 
                                                                        monitorPos, 
                                                                        SoundChannelType.DungeonMisc, 
                                                                        loop );
                }
            }

            if(source != null)
            {
                audioSourceTrans = source.transform;
            }
            if(source != null)
            {
                if(repeatRandom)
                {
                    // Example: a 2.5 s clip with repeatOffset 1 plays again 3.5 s later through
                    // RepeatSound.
                    Invoker.Invoke(RepeatSound, source.clip.length + repeatOffset);
                }

                nextTime = 0;
            }
            return source;
        }

        void RepeatSound()
        {
            AudioSource src = PlaySound(soundEffectType1);
        }

        public Vector3 curPos {
            get { return monitorPos; }
        }

        public void SetInRange(bool value, float sqrDistance) {
            if( nextTime < sqrDistance ) {
                nextTime = sqrDistance;
            }
            // Acts only when the range state changes, so repeated reports of the same state do
            // nothing.
            if(inRange != value)
            {
                inRange = value;
                if(loopEffect)
                {
                    if(inRange)
                    {
                        StartLoop();
                    }
                    else
                    {
                        StopLoop();
                    }
                }
                else
                {
                    // Entering range restarts a repeating one-shot sound unless onTriggerEnter is
                    // set.
                    if(repeatRandom && !onTriggerEnter)
                    {
                        if(inRange)
                        {
                            SoundTrigger1();
                        }
                    }
                }
            }
        }

        void StartLoop()
        {
            source = PlaySound(soundEffectType1, true);
        }

        void StopLoop()
        {
            // Only looping effects are stopped; one-shot clips are left to finish.
            if(loopEffect)
            { 
                if(source != null) {
                    Common.ObjectManager.ObjectManagerHub.Instance.SFXM.StopManagedSound(source);
                }
            }
        }

    }
}
