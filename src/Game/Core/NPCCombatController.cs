/*
 * Adds NPC behaviour on top of the shared combat controller. When the player hits an NPC that is
 * not already attacking, TakeDamage puts nearby enemy-tagged AIs into their attack state. It then
 * applies the base damage, adds a freeze frame on crits, pushes the NPC back and notifies its AI.
 * Die adds a camera shake that is stronger the nearer the NPC is to screen centre. ApplyValues
 * copies a CombatValues stat block onto hitpoints, mana, attacks and resistances.
 */
using UnityEngine;
using Game.AI;
using Game.Core.Attacks;
using Common.FiniteStateMachine;
using Common.Util;

namespace Game.Core
{
    public class NPCCombatController : CombatController
    {
        /// <summary>
        /// Cached in OnStart and cleared on destroy. While it is null, the alert and the AI
        /// notification in TakeDamage are skipped.
        /// </summary>
        protected BaseAI baseAI;
        protected bool isHighAttackPriority = false;
        public bool HighAttackPriority
        {
            get
            {
                return isHighAttackPriority;
            }
            set
            {
                isHighAttackPriority = value;
            }
        }

        protected bool notDeactivatedByAiManager = false;

        public bool NotDeactivatedByAIManager
        {
            get
            {
                return notDeactivatedByAiManager;
            }
            set
            {
                notDeactivatedByAiManager = value;
            }
        }

        protected override void OnStart()
        {
            baseAI = base.GetComponent<BaseAI>();
        }

        protected override void OnDestroyInternal()
        {
            baseAI = null;
        }

        public override bool TakeDamage(Damage dmg, GameObject attacker, bool playOnHit, bool playAttackerWeaponSound)
        {
            if (baseAI != null)
            {
                if (attacker != null
                    && attacker == PlayerExtension.GetPlayerObject(this))
                {
                    if (dmg != null)
                    {
                        FiniteStateMachine<BaseAI, AISTATES> fsm = baseAI.BaseFSM;

                        // An NPC already in ATTACK skips the alert. Otherwise every enemy-tagged
                        // collider within 11 units is alerted, including this NPC's own collider
                        // if it carries the tag.
                        if(fsm.GetCurrentState() != AISTATES.ATTACK)
                        {
                            Transform trans = base.transform;
                            Collider[] targetColliders = Physics.OverlapSphere(trans.position, 11.0f);

                            foreach(Collider collider in targetColliders)
                            {
                                if(collider.CompareTag(Constants.ENEMY_TAG))
                                {
                                    BaseAI ai = collider.GetComponent<BaseAI>();

                                    if(ai != null)
                                    {
                                        ai.SetAttackState();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Base damage is applied before the effects below, which read dmg without a null
            // check, so dmg must not be null past this point.
            bool dmgd = base.TakeDamage(dmg, attacker, playOnHit, playAttackerWeaponSound);

            if (!dmg.blocked && dmg.crit && dmg.value != 0)
            {
                if (dmg.direction != Vector3.zero)
                {
                    float minChance = 0.1f;
                    float maxChance = 0.3f;
                    float critChance = 0.0f;

                    if (PlayerExtension.GetPlayerCombatController(this) != null)
                        critChance = PlayerExtension.GetPlayerCombatController(this).CritChance;

                    // A higher player crit chance gives a shorter freeze. At crit 0.2, InverseLerp
                    // gives 0.5 and the freeze lasts 0.4 * 0.5 = 0.2. At 0.3 or more the factor is
                    // 0 and no freeze happens; at 0.1 or less it is the full 0.4.
                    float lw = Mathf.InverseLerp(minChance, maxChance, critChance);
                    float clamp = Mathf.Clamp01(lw);
                    critChance = clamp;

                    float freezeFrameTime = (1.0f - critChance);

                    if (freezeFrameTime > 0)
                    {
                        GameManagerBase.GetInstance().FreezeFrame(0.4f * freezeFrameTime, AnimationCurve.Linear(0.4f, 0.1f, 1.0f, 1.0f));
                    }
                }
            }

            if (!dmg.blocked && !dmg.dodged)
            {
                Vector3 dir = dmg.direction;

                // A hit with no direction still knocks the NPC back, in a random flat direction.
                if (dir == Vector3.zero)
                    dir = MathUtil.RandomFlatDirection();

                character.StartHitMovement(dir);
            }

            if (baseAI != null)
            {
                baseAI.OnTakeDamage(dmg);
            }
            
            return dmgd;
        }

        /// <summary>
        /// Shake falls off from screen centre: distance is doubled so the edge midpoints reach 1.
        /// An NPC at viewport (0.5, 0.75) gives 0.5, then 0.5^0.25 ≈ 0.84, so the shake is about
        /// (0.15, 0.23). At distance 1 or more there is no shake.
        /// </summary>
        protected override void Die()
        {
            base.Die();

            CameraControl cameraController = PlayerExtension.GetCameraControl(this);

            if (cameraController != null)
            {
                Vector3 npcViewPos = cameraController.camera.WorldToViewportPoint(transform.position);
                // Depth is dropped so only the on-screen position counts toward the distance.
                npcViewPos.z = 0.0f;

                float distToCenter = Vector3.Distance(npcViewPos, new Vector3(0.5f, 0.5f)) * 2.0f;

                float shake = Mathf.Pow(Mathf.Clamp01(1.0f - distToCenter), 0.25f);

                if (shake > 0)
                {
                    cameraController.CameraShake(shake * 0.18f, shake * 0.27f);
                }
            }
        }

        public void KillNPC()
        {
            Die();
        }

        /// <summary>
        /// Only hitpoints and damage are scaled. Current and max values are both reset, so
        /// hitpoints 200 with scale 1.5 gives 300 of 300.
        /// </summary>
        public void ApplyValues(CombatValues values, float healthScaleFactor = 1, float damageScaleFactor = 1)
        {
            this.Hitpoints = this.MaxHitpoints = values.hitpoints*healthScaleFactor;
            this.Mana = this.MaxMana = values.mana;

            foreach (BaseAttack attack in attackList)
            {
                attack.minAttackDamage = values.minDamage * damageScaleFactor;
                attack.maxAttackDamage = values.maxDamage * damageScaleFactor;

                attack.damageType = values.damageType;

                // A nonzero per-attack range is kept. maxAttackRange then falls back to
                // damageRange, so an attack with both at zero gets attackRange for both.
                if (attack.damageRange == 0)
                {
                    attack.damageRange = values.attackRange;
                }
                if (attack.maxAttackRange == 0)
                {
                    attack.maxAttackRange = attack.damageRange;
                }

                if (!DebugDontChangeAttackSpeed) 
                {
                    // A speed of exactly 1 is treated as unset and replaced; any other per-attack
                    // speed is kept.
                    if(attack.attackSpeed == 1)
                        attack.attackSpeed = values.attackSpeed;
                }
            }
            
            this.CritChance = values.critChance;
            this.Armor = values.armor;
            this.BlockChance = values.blockChance;
            this.BlockValue = values.blockValue;
            this.DodgeChance = values.dodgeChance;
            // Resistance slots follow a fixed order: physical, fire, cold, holy, lightning,
            // arcane, poison.
            this.resistances[0] = values.physicalResistance;
            this.resistances[1] = values.fireResistance;
            this.resistances[2] = values.coldResistance;
            this.resistances[3] = values.holyResistance;
            this.resistances[4] = values.lightningResistance;
            this.resistances[5] = values.arcaneResistance;
            this.resistances[6] = values.poisonResistance;
        }
    }
}
