/*
 * Breaks on the first hit, whatever its size. It spawns replacePrefab at the same position and
 * rotation, drops loot if a LootBehaviour is attached, pushes each mapped state to its object,
 * then removes itself and plays destroyedSound.
 */
using Common.ObjectManager;
using Game.Audio;
using Game.Core;
using UnityEngine;
using Game.Loot;

namespace Game.Gameplay
{
	public class BreakableObject : Hitable
	{
		public GameObject replacePrefab;
		public SoundEffectType destroyedSound;
		bool destroyed;
		
		public BehaviourMapping[] triggerMapping = new BehaviourMapping[0];
		
		public override bool TakeDamage(Damage dmg, GameObject attacker = null, bool playOnHit = true, bool playAttackerWeaponSound = false)
		{
			// Unity's Destroy only takes effect at the end of the frame, so this flag stops a
			// second hit in the same frame from breaking the object twice.
			if (destroyed) return true;

			var newObj = Instantiate(replacePrefab, transform.position, transform.rotation) as GameObject;

			var lootBehaviour = GetComponent<LootBehaviour>();
			if (lootBehaviour)
			{
				lootBehaviour.SpawnLoot();
			}

			//apply all actions to the other object/related object
			foreach (var b in triggerMapping)
			{
				b.obj.ApplyState(b.state);
			}

			Destroy(gameObject);
			
			if (destroyedSound != SoundEffectType.None)
			{
				var manager = ObjectManagerHub.Instance.SFXM;
				AudioSource s = manager.PlayRandomLibrarySound(destroyedSound, transform.position, SoundChannelType.AttackOrHit);
			}
			destroyed = true;
			return true;
		}
	}
}
