/*
 * Spins the caster's model once and fires a ring of projectiles around it over a fixed time.
 * SetParams must run before Start: it stores the dart and effect prefabs, the skill level and the
 * sound source, and pools the dart prefab. Start reads the real duration and dart count from the
 * spawned effect's CircularProjectileParams. Update then fires darts on a timer through SpawnDart,
 * which turns the aim by a fixed step after each shot and counts numProjectiles down. When the
 * duration ends the component removes itself.
 */
using UnityEngine;
using Game.Core;
using Game.Gameplay;
using Helpers;

namespace Game.Skill
{
    public class CircularProjectileSpawnAction : MonoBehaviour
    {
        /// <summary>
        /// The default of 12 sizes the pool in SetParams; Start overwrites it, and SpawnDart counts
        /// it down as the number of shots left.
        /// </summary>
        private int numProjectiles = 12;
        private float interval = 0.3f;
        private float dt;
        
        private GameObject prefab;
        private GameObject projectilePrefab;
        private SkillLevel sl;
        private Game.Audio.SoundTriggers soundTrigger;

        private float offset;
        private Vector3 direction;
        
        private GameObject model;
        private CharController charController;

        private float time;
		
		public void SetParams(GameObject projectilePrefab, GameObject prefab, SkillLevel sl)
        {
			this.projectilePrefab = projectilePrefab;
			if (projectilePrefab != null)
			{
                ObjectPool.CreatePool(projectilePrefab, numProjectiles);
			}
            this.prefab = prefab;
            this.sl = sl;			
            soundTrigger = projectilePrefab.GetComponent<Game.Audio.SoundTriggers>();
		}
		
        void Start()
        {
            direction = transform.forward;
            // offset is still zero at this point, so the first dart leaves straight along
            // transform.forward; the step angle is only set further down.
            direction = Quaternion.AngleAxis(offset, Vector3.up) * direction;

            if (soundTrigger != null)
                soundTrigger.PlayManualSounds(transform.position);

            model = PlayerExtension.GetPlayerController(this).GetModel();

			charController = GetComponent<CharController>();
			charController.PlayAnimation(CharacterAnimations.WHIRL, 1.0f, true);
			
			
            var spawnPrefab = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
            spawnPrefab.transform.parent = model.transform;
			var p = spawnPrefab.GetComponent<CircularProjectileParams>();
			interval = p.duration;
			numProjectiles = p.numProjectiles;
            offset = 360f / numProjectiles;

            // Time between shots: a duration of 0.3 s over 12 darts gives 0.025 s, with a 30
            // degree step between darts.
            dt = interval / numProjectiles;
			
			if (charController is PlayerController)
			{
				spawnPrefab = Instantiate(Common.Util.ResourceUtil.Load<GameObject>(StringTable.GetString2(81760), false), transform.position, transform.rotation) as GameObject;
				spawnPrefab.transform.parent = transform;
			}
        }
		
        void Update()
        {
            time += Time.deltaTime;

            // Turning 360/interval degrees per second gives exactly one full turn over the skill's
            // duration.
            model.transform.Rotate(Vector3.up, Time.deltaTime * (360f / interval));

            // idx is how many darts should still be waiting. At time 0.01 it is floor(0.29/0.025)
            // = 11, so with 12 left one dart fires, and the loop stops once SpawnDart has lowered
            // numProjectiles to 11.
            var idx = System.Convert.ToInt32(Mathf.Floor((interval - time) / dt));
            while (idx >= 0 && idx < numProjectiles)
            {
                SpawnDart();
            }

            if (time >= interval)
            {
                model.transform.rotation = transform.rotation;
				charController.PlayAnimation(CharacterAnimations.END_SKILL, 1.0f, true);
                // Destroy(this) removes only this component, not the character.
                Destroy(this);
            }
        }
		
        private void SpawnDart()
        {
            var rotation = Quaternion.LookRotation(direction);
            var spawnPrefab = projectilePrefab.Spawn(transform.position + Vector3.up * 1.0f, rotation);
			NGUITools.SetLayer(spawnPrefab, 0);
            var bm = spawnPrefab.GetComponent<BuffMissile>();
			bm.SetTarget(null, gameObject);
            bm.SetDamage(Skill.CalculateDamage(gameObject, sl, DamageType.POISON), 0f);
            bm.SetBuffValues(StringTable.GetString2(68069), sl.activationChance, sl.baseDuration);

            direction = Quaternion.AngleAxis(offset, Vector3.up) * direction;

            numProjectiles--;
        }
    }
}
