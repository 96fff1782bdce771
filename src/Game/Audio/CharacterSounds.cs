/*
 * Plays a character's combat, voice, footstep and death sounds through the shared SfxManager, with
 * each clip type and channel taken from serialized fields. Animation events arrive through
 * OnCharacterAnimationEvent, which dispatches to the play methods. The damage path arrives through
 * PlayGetHitSound, which also calls the attacker's own CharacterSounds so that the attacker's
 * weapon hit sound plays at the victim's position. Two flags limit get-hit and attack-hit sounds
 * to once per frame and are cleared in LateUpdate. Attack voices are rationed by a countdown in
 * AttackVoiceCheck, and the Animator is fetched lazily from the CharController on the first
 * attack-start event.
 */
using UnityEngine;
using Game.Core;
using Common;
using Common.EventManagement;

namespace Game.Audio
{
    /// <summary>
    /// Stores the CharacterSounds associated with this Character.
    /// </summary>
    public class CharacterSounds : MonoBehaviour
    {
        /// <summary>
        /// Cached in Awake; every play method uses it, so none of them may run before Awake.
        /// </summary>
        SfxManager m_sfxManager;

        public SoundEffectType attackStart;
        public SoundEffectType attackHit;
        public bool useOffhand;
        public SoundEffectType attackStartOffhand;
        public SoundEffectType attackHitOffhand;
        public SoundEffectType attackVoice;
        /// <summary>
        /// When true, the attack voice plays together with the attack start sound; when false, it
        /// plays only on the separate AttackVoiceStartSound event, so only one of the two paths
        /// ever plays it.
        /// </summary>
        public bool playVoiceOnAttack = true;
        public int nextAttackVoicePauseMax = 2;
        public SoundEffectType getHitVoice;
        public SoundEffectType engageVoice;
        public SoundEffectType attackSpecial;
        public SoundEffectType castVoice;
        public SoundEffectType chargeCastVoice;
        public bool pitchScaleAttacks;
        public bool isHero;

        public int nextAttackVoicePauseMin;
        /// <summary>
        /// Number of attack voices still to skip; zero means the next check plays.
        /// </summary>
        private int nextAttackVoicePause;

        public SoundEffectType footSteps;

        public MonsterSoundGroup monsterSoundGroup;
        public SoundEffectType destroyed;
        public SoundEffectType destroyedVoice;

        [System.Serializable]
        public class AudioClipMapping {
            public SoundEffectType soundEffectType;
            public SoundChannelType soundChannel;
            public int index = -1; //if this value is -1 then we play a random element, otherwise play the sound at that index
        }
        public AudioClipMapping[] audioClips;

        /// <summary>
        /// Null until the first AttackStartSound event, which fetches it from the CharController
        /// component.
        /// </summary>
        Animator charAnimator;

        /// <summary>
        /// Set when a sound plays and cleared in LateUpdate, so several hits in one frame produce a
        /// single sound.
        /// </summary>
        bool playedGetHitSound;
        bool playedAttackHitSound;
        
        void Awake()
        {
            m_sfxManager = Common.ObjectManager.ObjectManagerHub.Instance.SFXM;
        }

        public void OnCharacterAnimationEvent(CharacterAnimationEvent e)
        {
            switch(e.type)
            {
                case CharacterAnimationEventType.StepTaken:
                    m_sfxManager.PlayRandomLibrarySound(footSteps, transform.position, SoundChannelType.FootSteps);
                    break;
                case CharacterAnimationEventType.AttackStartSound:
                    // Requires a CharController on this object; without one, reading c.Animator
                    // throws a NullReferenceException.
                    if(charAnimator == null)
                    {
                        CharController c = gameObject.GetComponent<CharController>();
                        charAnimator = c.Animator;
                    }

                    // Offhand applies only if this character is set up for it and the Animator's
                    // UsingOffhand bool is true.
                    bool offhand = useOffhand && charAnimator.GetBool("UsingOffhand");
                    float animationSpeed = charAnimator.GetFloat("AttackSpeedMult");
                    PlayAttackStartSound(offhand, animationSpeed);
                    break;
                case CharacterAnimationEventType.AttackVoiceStartSound:
                    // Plays the voice here only when it was not already played together with the
                    // attack start sound.
                    if(!playVoiceOnAttack)
                        PlayAttackVoice();
                    break;
                case CharacterAnimationEventType.AttackSpecialStartSound:
                    PlayAttackSpecialSound();
                    break;
                case CharacterAnimationEventType.VoiceCastSound:
                    PlayCastVoice();
                    break;
                case CharacterAnimationEventType.VoiceChargeCastSound:
                    PlayChargeCastVoice();
                    break;
                case CharacterAnimationEventType.PlayAudioClip:
                    // e.param indexes audioClips, and an index outside the array throws.
                    PlayAudioClip(e.param);
                    break;
            }
        }

        private void PlayAttackSpecialSound() {
            AudioSource src = m_sfxManager.PlayRandomLibrarySound(attackSpecial, transform.position, SoundChannelType.Effect);
        }

        public void PlayGetHitSound(DamageType damageType, GameObject attacker = null)
        {
            // special case for the hero so they don't play their hit sound alot when hit
            if(isHero)
            {
                AudioSource src = m_sfxManager.PlayExclusiveLibrarySound(getHitVoice, transform.position, GetVoiceChannel(), 0.1f);
            }
            else
            {
                // Non-hero characters play a random get-hit clip on every call.
                AudioSource src2 = m_sfxManager.PlayRandomLibrarySound(getHitVoice, transform.position, GetVoiceChannel());
            }

            // Only play a get hit weapon sound once per frame but not for nuetral damage (until we have a nuetral WAV file)
            if (!playedGetHitSound && damageType != DamageType.PHYSICAL)
            {
                // Maps the damage type to a swing clang effect, which plays on the magic damage
                // channel.
                SoundEffectType swingClang = WeaponTypeSounds.GetSwingClang( damageType );
                AudioSource src = m_sfxManager.PlayRandomLibrarySound( swingClang, transform.position, SoundChannelType.DamageEffectMagic );
                playedGetHitSound = true;
            }
            // Lets the attacker play its own hit sound at this character's position; because of
            // the attacker's per-frame flag, an attacker that hits several targets in one frame
            // plays it once.
            if(attacker != null)
            {
                CharacterSounds attackerSounds = attacker.GetComponent<CharacterSounds>();
                CharController charController = attacker.GetComponent<CharController>();
                if(attackerSounds != null)
                {
                    bool offhand = false;
                    // Offhand stays false unless the attacker uses offhand and also has a
                    // CharController whose Animator can be read.
                    if(attackerSounds.useOffhand)
                    {
                        if(charController != null)
                        {
                            offhand = charController.Animator.GetBool("UsingOffhand");
                        }
                    }
                   attackerSounds.PlayAttackHitSound(offhand, transform.position);
                }
            }
        }

        public void PlayAttackHitSound(bool offhand, Vector3 position)
        {
            if(!playedAttackHitSound)
            {
                SfxManager sfxMan = m_sfxManager;
                SoundEffectType type;
                // Falls back to the main-hand hit sound when no offhand sound is set.
                if(offhand && attackHitOffhand != SoundEffectType.None)
                {
                    type = attackHitOffhand;
                }
                else
                {
                    type = attackHit;
                }

                AudioSource src = sfxMan.PlayRandomLibrarySound(type, position, SoundChannelType.AttackOrHit);
                playedAttackHitSound = true;
            }
        }

        /// <summary>
        /// Runs after all Update calls of the frame and reopens both once-per-frame gates for the
        /// next frame.
        /// </summary>
        void LateUpdate(){
            playedAttackHitSound = false;
            playedGetHitSound = false;
        }

        /// <summary>
        /// Plays the attack blocked sound.
        /// </summary>
        public void PlayBlockedSound()
        {
            AudioSource src = m_sfxManager.PlayRandomLibrarySound(SoundEffectType.AttackShieldBlock, transform.position, SoundChannelType.Effect);
        }

        /// <summary>
        /// Plays the spell cast sound.
        /// </summary>
        public void PlayCastVoice()
        {
            AudioSource src = m_sfxManager.PlayRandomLibrarySound(castVoice, transform.position, GetVoiceChannel());
        }

        /// <summary>
        /// Plays the spell charged up sound.
        /// </summary>
        public void PlayChargeCastVoice()
        {
            AudioSource src = m_sfxManager.PlayRandomLibrarySound(chargeCastVoice, transform.position, GetVoiceChannel());
        }


        /// <summary>
        /// Plays the start attack sound.
        /// </summary>
        /// <param name='offhand'>
        /// True if this is an offhand attack.
        /// </param>
        /// <param name='animationSpeed'>
        /// The current animation speed (usually just 1).
        /// </param>
        private void PlayAttackStartSound(bool offhand, float animationSpeed)
        {
            if(playVoiceOnAttack)
                PlayAttackVoice();

            float pitch;
            // With pitch scaling, an AttackSpeedMult of 1.5 gives pitch 1.5, so faster attacks
            // sound higher; otherwise pitch stays 1.
            if(pitchScaleAttacks)
            {
                pitch = animationSpeed;
            }
            else
            {
                pitch = 1f;
            }

            SoundEffectType type;
            // Uses the same main-hand fallback as PlayAttackHitSound.
            if(offhand && attackStartOffhand != SoundEffectType.None)
            {
                type = attackStartOffhand;
            }
            else
            {
                type = attackStart;
            }

            AudioSource src = m_sfxManager.PlayRandomLibrarySound(type, transform.position, SoundChannelType.AttackOrHit, false, pitch);
        }

        public void PlayAttackVoice()
        {
            if(AttackVoiceCheck())
            {
                AudioSource src = m_sfxManager.PlayRandomLibrarySound(attackVoice, transform.position, GetVoiceChannel());
            }
        }

        public void PlayEngagedSound()
        {
            AudioSource src = m_sfxManager.PlayRandomLibrarySound(engageVoice, transform.position, SoundChannelType.NPCVoiceEngage);
        }

        public void PlayDestroyedSound()
        {
            AudioSource src = m_sfxManager.PlayRandomLibrarySound(destroyed, transform.position, SoundChannelType.Effect);
            AudioSource srcVoice = m_sfxManager.PlayRandomLibrarySound(destroyedVoice, transform.position, SoundChannelType.Effect);
        }

        public void PlayAudioClip(int index) {
            // The mapping's own index then chooses the clip within its sound type.
            AudioClipMapping m = audioClips[index];
            AudioSource src = m_sfxManager.PlayLibrarySoundByIndex(m.soundEffectType, m.index, transform.position, m.soundChannel);
        }

        /// <summary>
        /// Determines if we are the hero
        /// </summary>
        /// <returns>
        /// The voice channel base on if this is a hero
        /// </returns>
        private SoundChannelType GetVoiceChannel()
        {
            return isHero ? SoundChannelType.HeroVoice : SoundChannelType.NPCVoice;
        }

        /// <summary>
        /// This is used to limit the number of attack voices played in a row
        /// if nextAttackVoicePauseMax is less than or equal to 0 then we don't
        /// wait.
        /// By default the max is 2.
        /// </summary>
        /// <returns><c>false</c> if it's not our turn, <c>true</c> if it is our turn.</returns>
        private bool AttackVoiceCheck()
        {
            if(nextAttackVoicePauseMax > 0)
            {
                if(nextAttackVoicePause == 0)
                {
                    // Random.Range with ints excludes the max: with min 0 and max 2 the pause is 0
                    // or 1, so after a voice plays, either the next call plays again or one call
                    // is skipped first.
                    nextAttackVoicePause = UnityEngine.Random.Range(nextAttackVoicePauseMin, (nextAttackVoicePauseMax));
                    return true;
                }
                else
                {
                    // Each skipped call lowers the pause by one until it reaches zero.
                    --nextAttackVoicePause;
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
    }
}
