/*
 * Plays idle speech clips at the character's position on the NPC voice channel, and loads the
 * character's monster sound pack in Awake. The three RandomIdleSound methods each pick a fixed
 * clip from the randomIdleSound mapping and pass it through a countdown that lets only some calls
 * play.
 */
using UnityEngine;
using Common;
using Game.Util;

namespace Game.Audio
{
	/// <summary>
	/// Stores and plays speech clips for this character.
	/// </summary>
	public class CharacterSpeechSounds : MonoBehaviour
	{
        public MonsterSoundGroup monsterSoundGroup;
        public SoundEffectType randomIdleSound;
        public int nextMin;
        public int nextMax;

        /// <summary>
        /// Number of calls left before the next random clip plays; PlayClip counts it down.
        /// </summary>
        public int nextRandom;

        public bool soundsEnabled = true;

        void Awake() {
            // prebuffer the sound values for this monster
            if (monsterSoundGroup != MonsterSoundGroup.None) {
                Common.ObjectManager.ObjectManagerHub.Instance.SFXM.LoadMonsterPack(monsterSoundGroup);
            }
        }

        void RandomIdleSound1() {
            PlayMappingIndex(randomIdleSound, 0, true);
        }
        void RandomIdleSound2() {
            PlayMappingIndex(randomIdleSound, 1, true);
        }
        void RandomIdleSound3() {
            PlayMappingIndex(randomIdleSound, 2, true);
        }

        void PlayMappingIndex(SoundEffectType type, int index, bool random) {
            if (soundsEnabled) {
                SoundEffectTypeMapping mapping = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.GetMapping(type);
                // The mapping must hold at least index + 1 clips, or the array access throws.
                PlayClip(mapping.clips[index], random);
            }
        }

        void PlayClip(AudioClip clip, bool random) {
            if (random) {
                // only play sometime
                nextRandom--;
                // Example: with nextRandom at 3, the first two calls return early and the third
                // plays; the count then resets to Random.Range(nextMin, nextMax), whose max is
                // excluded.
                if (nextRandom > 0) {
                    return;
                }
                nextRandom = UnityEngine.Random.Range(nextMin, nextMax);
            }
            
            if(soundsEnabled) {
                AudioSource src = Common.ObjectManager.ObjectManagerHub.Instance.SFXM.PlayManagedSound(clip, transform.position, SoundChannelType.NPCVoice, false, 1, 1, 0);
            }
        }

		
	}
}
