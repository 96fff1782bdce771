/*
 * Runs the player's side of combat. It builds a set of attacks and camera curves for each hand
 * from the equipped weapons, and steps through an attack combo that alternates hands when two
 * weapons are held. It also regenerates health and mana every frame and scales damage going out
 * and coming in. SetWeapons must run before StartNextAttack, because only CreateAttacksFromItem
 * fills the attack and curve arrays. SwitchToMainHand is the one place that sets m_MainAttack,
 * attackList and the animator flag, and StartNextAttack reads these back when it picks a camera
 * curve. Listeners added in OnStart are removed in OnDestroyInternal.
 */
using Common.EventManagement;
using Game.AI;
using Game.Core.Attacks;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using UnityEngine;
using System;
using Common.ObjectManager;
using System.Collections.Generic;

namespace Game.Core
{
    public class PlayerCombatController : CombatController
    {
        /// <summary>
        /// Both regen values are rates per second, since OnUpdate multiplies them by
        /// Time.deltaTime. For example, 0.02 health per second in combat becomes 0.1 per second out
        /// of combat with the default factor of 5.
        /// </summary>
        public ObscuredFloat HealthRegen = 0.02f;
        public ObscuredFloat ManaRegen = 0.05f;
        /// <summary>
        /// Defaults to 5. Awake replaces it with the value from the player regeneration settings
        /// when those exist.
        /// </summary>
        private ObscuredFloat outOfCombatFactor = 5f;

        /// <summary>
        /// Holds one slot per DamageType value and is read with the enum cast to int. The enum
        /// values must therefore run contiguously from zero, or the index falls out of range.
        /// </summary>
        public ObscuredFloat[] damageBonus = new ObscuredFloat[Enum.GetValues(typeof(DamageType)).Length];
        /// <summary>
        /// Holds one slot per weapon type. Each slot scales both the minimum and maximum damage of
        /// every attack built for that type. Unarmed attacks always read slot 0.
        /// </summary>
        public ObscuredFloat[] weaponBonus = new ObscuredFloat[Enum.GetValues(typeof(Common.Item.WEAPON_TYPE)).Length];

        // Factor that determines how much damange is incoming for ALL classes
        public ObscuredFloat ClassSpecificDamageInMultiplier = 1f;

        private static float MANA_GAIN_FACTOR;

        /// <summary>
        /// Set in OnStart. OnUpdate asks it whether the player is in combat to choose between the
        /// in-combat and out-of-combat regen rates.
        /// </summary>
        private AIManager m_AIManager;

        /// <summary>
        /// A null off-hand array means no off-hand weapon is held. IsOffhandEquipped and
        /// SwitchHands both depend on that null test.
        /// </summary>
        private BaseAttack[] m_MainHandAttacks;
        private BaseAttack[] m_OffHandAttacks;

        /// <summary>
        /// Parallel to the attack arrays of the same hand. Entry i is the camera curve taken from
        /// the animation clip of attack i.
        /// </summary>
        private AnimationCurve[] m_MainHandAttackCameraCurve;
        private AnimationCurve[] m_OffHandAttackCameraCurve;

        private PlayerController m_PlayerController;

        private CharacterAnimationData m_AnimationData;

        // for simplified attackCombo code
        private int m_CurrentAttackPatternIndex = 0;

        /// <summary>
        /// Compared against the current time to decide whether the combo has broken.
        /// </summary>
        private float m_TimeOfLastAttack;

        private bool m_MainAttack = true;
        /// <summary>
        /// Copied from repeatLastCombo of the main-hand or unarmed combo data. When true, a
        /// finished combo keeps repeating its last attack or pair of attacks instead of wrapping
        /// back to the first attack.
        /// </summary>
        private bool m_DualWieldingAndStartedWithMelee;

        /// <summary>
        /// While false, monster kills give no Charge. DisableChargeGeneration clears it, and the
        /// EnableChargeGeneration coroutine sets it again.
        /// </summary>
        private ObscuredBool m_ChargeGeneration = true;

        /// <summary>
        /// Chooses the hand and the attack index for the next hit, starts that attack and applies
        /// its camera curve. With 3 main-hand and 2 off-hand attacks, pattern indices 0 to 4 give
        /// main 0, off 0, main 1, off 1, then main 2. After that the pattern wraps to 0, or, in
        /// repeat mode, stays on main 2.
        /// </summary>
        public void StartNextAttack()
        {
            float timeNow = Time.time;
            // if the combin was broken, reset the attack counter
            if (timeNow > m_TimeOfLastAttack + CurrentAttack.AttackDuration + 0.2f)
            {
                ResetAttackCombo();

                // ResetAttackCombo leaves the main hand active. Switching to the off hand here
                // makes the SwitchHands call below flip back, so the restarted combo opens with
                // the main hand.
                if (IsOffhandEquipped())
                {
                    SwitchToMainHand(false);
                }
            }

            m_TimeOfLastAttack = timeNow;

            if (IsOffhandEquipped())
            {
                if (m_DualWieldingAndStartedWithMelee)
                {
                    // Once every attack of both hands has been used, the pattern steps back. It
                    // steps back by 1 when the hand lengths differ, which repeats the lone
                    // leftover attack. It steps back by 2 when they are equal, which repeats the
                    // last main/off pair. For example, with lengths 3 and 2, an index of 5 becomes
                    // 4.
                    if (m_CurrentAttackPatternIndex == m_MainHandAttacks.Length + m_OffHandAttacks.Length)
                    {
                        m_CurrentAttackPatternIndex -= 2 - Mathf.Min(1, Mathf.Abs(m_MainHandAttacks.Length - m_OffHandAttacks.Length));
                    }
                }
                else
                {
                    m_CurrentAttackPatternIndex = m_CurrentAttackPatternIndex % (m_MainHandAttacks.Length + m_OffHandAttacks.Length);
                    if (m_CurrentAttackPatternIndex == 0)
                    {
                        // At the start of a wrapped cycle, setting the off hand first makes
                        // SwitchHands land on the main hand.
                        SwitchToMainHand(false);
                    }
                }

                // Inside the interleaved part, even indices fall on the main hand and odd indices
                // on the off hand. Both use index / 2 into their own array.
                if (m_CurrentAttackPatternIndex < Mathf.Min(m_MainHandAttacks.Length, m_OffHandAttacks.Length) * 2)
                {
                    SwitchHands();
                    attackIndex = m_CurrentAttackPatternIndex / 2;
                }
                else
                {
                    // The leftover attacks belong to whichever hand has more attacks. They are
                    // indexed after the shared part, so with lengths 3 and 2, pattern 4 gives
                    // main-hand attack 2. Equal lengths never reach this branch.
                    SwitchToMainHand(m_MainHandAttacks.Length > m_OffHandAttacks.Length);
                    attackIndex = m_CurrentAttackPatternIndex - Mathf.Min(m_MainHandAttacks.Length, m_OffHandAttacks.Length);
                }
                
                ++m_CurrentAttackPatternIndex;
            }
            else
            {
                // With one hand and 3 attacks, the sequence is 0, 1, 2, 0 when wrapping, or 0, 1,
                // 2, 2, 2 when repeating the last attack.
                attackIndex = m_CurrentAttackPatternIndex;
                ++m_CurrentAttackPatternIndex;

                if (m_DualWieldingAndStartedWithMelee)
                {
                    m_CurrentAttackPatternIndex = Mathf.Min(m_CurrentAttackPatternIndex, attackList.Length - 1);
                }
                else
                {
                    m_CurrentAttackPatternIndex = m_CurrentAttackPatternIndex % attackList.Length;
                }
            }

            StartAttack(attackList[attackIndex]);

            // Uses the same attackIndex as the attack itself, taking it from the curve array of
            // whichever hand is now active.
            m_PlayerController.SetAttackCameraOffset(
                m_MainAttack ?
                    m_MainHandAttackCameraCurve[attackIndex] : 
                    m_OffHandAttackCameraCurve[attackIndex]
            );
        }

        /// <summary>
        /// Returns the combo to its first main-hand attack.
        /// </summary>
        public void ResetAttackCombo()
        {
            m_CurrentAttackPatternIndex = 0;
            SwitchToMainHand(true);
            attackIndex = 0;
        }

        /// <summary>
        /// If no regeneration settings exist, outOfCombatFactor keeps its default of 5.
        /// </summary>
        protected override void Awake()
        {
            m_PlayerController = GetComponent<PlayerController>();
            var regenerationSettings = ObjectManagerHub.Instance.Static.PlayerSettings.Regeneration;
            m_AnimationData = GetComponentInChildren<CharacterAnimationData>();

            if (regenerationSettings != null)
            {
                outOfCombatFactor = regenerationSettings.outOfCombatFactor;
            }
        }

        protected override void OnStart()
        {
            m_CurrentAttackPatternIndex = 0;
            m_TimeOfLastAttack = 0;

            m_AIManager = AIManager.GetInstance();
                        
            Events.Instance.AddListener<HeroEvent>(OnHeroEvent); 
            Events.Instance.AddListener<MonsterKillEvent>(OnMonsterKillEvent);
            Events.Instance.AddListener<HeroLevelChangedEvent>(OnHeroLevelChanged);

            // initial state is main hand equipped
            SwitchToMainHand(m_MainAttack);
        }

        /// <summary>
        /// Removes exactly the listeners that SetWeapons and OnStart registered.
        /// </summary>
        protected override void OnDestroyInternal()
        {
            UnregisterAttackListeners(m_MainHandAttacks);
            UnregisterAttackListeners(m_OffHandAttacks);

            Events.Instance.RemoveListener<HeroEvent>(OnHeroEvent);
            Events.Instance.RemoveListener<MonsterKillEvent>(OnMonsterKillEvent);
            Events.Instance.RemoveListener<HeroLevelChangedEvent>(OnHeroLevelChanged);
        }

        /// <summary>
        /// Adds health and mana for this frame, multiplied by outOfCombatFactor out of combat, and
        /// then clamps both to their maximums. Health regenerates only while Hitpoints is above
        /// zero, so a dead player stays dead, but mana regenerates regardless.
        /// </summary>
        protected override void OnUpdate()
        {
            if (m_AIManager.IsPlayerInCombat())
            {
                if (Hitpoints > 0)
                {
                    Hitpoints = Hitpoints + HealthRegen * Time.deltaTime;
                }
                Mana = Mana + ManaRegen * Time.deltaTime;
            }
            else
            {
                if (Hitpoints > 0)
                {
                    // For example, with HealthRegen 0.02, deltaTime 0.02 and a factor of 5, this
                    // adds 0.002 health per frame.
                    Hitpoints = Hitpoints + HealthRegen * Time.deltaTime * outOfCombatFactor;
                }
                Mana = Mana + ManaRegen * Time.deltaTime * outOfCombatFactor;
            }
            
            if (Hitpoints > MaxHitpoints)
            {
                Hitpoints = MaxHitpoints;
            }

            if (Mana > MaxMana)
            {
                Mana = MaxMana;
            }
        }

        /// <summary>
        /// Toggles the main hand to the off hand only when off-hand attacks exist. Every other case
        /// ends on the main hand, so with one weapon this always selects the main hand.
        /// </summary>
        protected void SwitchHands()
        {
            if (m_MainAttack)
            {
                if (m_OffHandAttacks != null)
                {
                    SwitchToMainHand(false);
                    return;
                }
            }

            SwitchToMainHand(true);
        }

        /// <summary>
        /// Keeps m_MainAttack and attackList in step. The animator's DualWielding parameter
        /// receives the same value as toMainHand.
        /// </summary>
        protected void SwitchToMainHand(bool toMainHand)
        {
            m_MainAttack = toMainHand;

            attackList = toMainHand ? m_MainHandAttacks : m_OffHandAttacks;
            
            m_PlayerController.Animator.SetBool(CharController.animationHashes.DualWielding, toMainHand);
        }

        public bool IsOffhandEquipped()
        {
            return m_OffHandAttacks != null;
        }

        /// <summary>
        /// Rebuilds both hands' attacks for new equipment. It removes the old listeners first,
        /// builds the new arrays, registers listeners on the new attacks, and then returns to the
        /// first main-hand attack. A null main-hand weapon produces the unarmed combo, and a null
        /// off-hand weapon leaves the off hand empty.
        /// </summary>
        public void SetWeapons(float baseDamage, Common.Item.EquipableItem mainHandWeapon, Common.Item.EquipableItem offHandWeapon = null)
        {
            m_PlayerController.SetWeaponType(mainHandWeapon?.GetWeaponType() ?? Common.Item.WEAPON_TYPE.NONE, offHandWeapon?.GetWeaponType() ?? Common.Item.WEAPON_TYPE.NONE);

            UnregisterAttackListeners(m_MainHandAttacks);
            UnregisterAttackListeners(m_OffHandAttacks);
            
            CreateAttacksFromItem(mainHandWeapon, baseDamage, true);

            if (offHandWeapon != null)
            {
                CreateAttacksFromItem(offHandWeapon, baseDamage, false);
            }
            else
            {
                m_OffHandAttacks = null;
            }

            RegisterAttackListeners(m_MainHandAttacks);
            RegisterAttackListeners(m_OffHandAttacks);

            attackIndex = 0;
            SwitchToMainHand(true);
        }

        public bool IsMainHandAttack()
        {
            return m_MainAttack;
        }
        /// <summary>
        /// For example, a DamageOutMultiplier of 1.2 and a bonus of 1.5 turn 100 damage into 180.
        /// </summary>
        public override void ModifyDamage(Damage dmg)
        {
            dmg.value *= DamageOutMultiplier * damageBonus[(int) this.DamageType];
        }

        /// <summary>
        /// Builds the attacks and camera curves for one hand, using the combo blueprint chosen by
        /// the weapon type, or blueprint 0 when unarmed. It throws if the item is not a weapon.
        /// Each attack is initialized only after all its fields are set, and the result replaces
        /// that hand's arrays.
        /// </summary>
        private void CreateAttacksFromItem(Common.Item.EquipableItem weapon, float baseDamage, bool isMainHand)
        {
            var attacks = new BaseAttack[0];
            var cameraOffsetCurves = new AnimationCurve[0];
            
            if (weapon != null)
            {
				if(weapon.ItemEquipType() != Common.Item.EQUIPABLE_ITEM_TYPE.WEAPON)
                {
                	throw new InvalidOperationException(weapon.GetName() + " is not a weapon");
                }

				var type = weapon.GetWeaponType();

                var combos = ObjectManagerHub.Instance.Static.WeaponComboInfo;

                // Get Player Attacks Data
                var attackDataCombo = (PlayerAttackComboData)combos.GetBlueprint((int)type);

                // Use attacks from the offhand if needed
                if (isMainHand)
                {
                    // Only the main-hand blueprint decides the repeat mode, so the off-hand data
                    // cannot change it.
                    m_DualWieldingAndStartedWithMelee = attackDataCombo.repeatLastCombo;
                }

                var attacksData = isMainHand ? attackDataCombo.attacks : attackDataCombo.offhandAttacks;

                attacks = new BaseAttack[attacksData.Length];
                cameraOffsetCurves = new AnimationCurve[attacksData.Length];

                for (int i = 0; i < attacksData.Length; ++i)
                {
                    var a = attacksData[i];
                    var attackClassType = "Game.Core.Attacks." + a.attackClass;

                    // The attack class is created by name inside the Game.Core.Attacks namespace,
                    // so attackClass in the data must name a class there.
                    BaseAttack attack = Util.ClassLoader.CreateInstance<BaseAttack>(attackClassType, new object[0]);

                    var ranged = attack as RangedAttack;

                    if (ranged != null)
                    {
                        var r = attack as RangedAttack;
                        var weaponModel = Common.Item.WeaponInfo.GetWeaponModel(type, weapon.GetDamageType());

                        // When a projectile prefab exists, it is pooled three times and its
                        // Missile range becomes the attack's damage range.
                        r.projectilePrefab = Common.Util.ResourceUtil.Load<GameObject>(weaponModel, false);
                        
                        if(r.projectilePrefab != null)
                        {
                            r.projectilePrefab.CreatePool(3);

							// copy arrow range
							r.damageRange = r.projectilePrefab.GetComponent<Game.Gameplay.Missile>().range;
                        }
                        
                        r.ProjectileSpawnPoint = a.spawnPointIfRanged;
 
                    }
                    else
                    {
                        var m = attack as MeleeAttack;

                        var weaponViewScriptName = "Melee" + Common.Item.WeaponInfo.GetMeleeFunctionNameFromDamageType(weapon.GetDamageType());
                        var weaponView = Common.Util.ResourceUtil.Load<GameObject>(weaponViewScriptName, false);

                        m.impactEffectPrefab = weaponView;
                        m.coneAngle = a.attackConeIfMelee;
                        m.damageRange = m.maxAttackRange = a.rangeIfMelee;
                        if(m.impactEffectPrefab != null)
                        {
			   				m.impactEffectPrefab.CreatePool(3);
                        }
                    }

                    // While DebugDontChangeAttackSpeed is set, each attack keeps its class default
                    // speed.
                    if (!DebugDontChangeAttackSpeed)
                    {
                        attack.attackSpeed = a.attackSpeed;
                    }
                    attack.animationIndex = a.characterAnimationIndex;
                    attack.damageScale = a.damageScale;
                    attack.pushBackStrength = a.pushBackStrength;
                    attack.pushBackProbability = a.pushBackProbability;

                    // The attack clip is looked up by name in the override controller, so each
                    // hand and animation index must have a clip. That clip supplies the forward
                    // motion and the camera curve.
                    var animatorController = m_PlayerController.Animator.runtimeAnimatorController as AnimatorOverrideController;
                    string attackClipName = AnimationOverride.GetAttackClipName(isMainHand, a.characterAnimationIndex);
                    var attackClip = animatorController[attackClipName];

                    var parameters = m_AnimationData.GetParams(attackClip);
                    attack.attackMovementCurve = parameters.forwardMotionCurve;
                    attack.attackMovementTotalDistance = parameters.forwardMotionTotalDistance;
                    cameraOffsetCurves[i] = parameters.cameraOffsetCurve;

                    var range = weapon.GetDamageRange();

                    // For example, a weapon range of 10 to 20, baseDamage 5 and a weapon bonus of
                    // 1.5 give 22.5 to 37.5 damage.
                    attack.minAttackDamage = (range.min + baseDamage) * weaponBonus[(int)weapon.GetWeaponType()];
                    attack.maxAttackDamage = (range.max + baseDamage) * weaponBonus[(int)weapon.GetWeaponType()];

                    attack.damageType = weapon.GetDamageType();

                    attacks[i] = attack;
                }

            }
            else
            {
                var combos = ObjectManagerHub.Instance.Static.WeaponComboInfo;

                // Get Player Attacks Data
                var attackDataCombo = (PlayerAttackComboData)combos.GetBlueprint(0);

                // Every unarmed attack is a physical melee attack doing 70 to 100 damage scaled by
                // weaponBonus slot 0, and baseDamage is ignored.
                m_DualWieldingAndStartedWithMelee = attackDataCombo.repeatLastCombo;

                attacks = new BaseAttack[attackDataCombo.attacks.Length];
                cameraOffsetCurves = new AnimationCurve[attackDataCombo.attacks.Length];

                for (int i = 0; i < attackDataCombo.attacks.Length; ++i)
                {
                    var a = attackDataCombo.attacks[i];
                    var attack = new MeleeAttack();
                    attack.maxAttackRange = attack.damageRange = a.rangeIfMelee;
                    attack.minAttackDamage = 70 * weaponBonus[0];
                    attack.maxAttackDamage = 100 * weaponBonus[0];
                    attack.damageType = DamageType.PHYSICAL;

                    if (!DebugDontChangeAttackSpeed)
                    {
                        attack.attackSpeed = a.attackSpeed;
                    }
                    attack.animationIndex = a.characterAnimationIndex;
                    attack.damageScale = a.damageScale;
                    attack.pushBackStrength = a.pushBackStrength;
                    attack.pushBackProbability = a.pushBackProbability;
                    attack.coneAngle = a.attackConeIfMelee;

                    var animatorController = m_PlayerController.Animator.runtimeAnimatorController as AnimatorOverrideController;
                    string attackClipName = AnimationOverride.GetAttackClipName(isMainHand, a.characterAnimationIndex);
                    var attackClip = animatorController[attackClipName];

                    var parameters = m_AnimationData.GetParams(attackClip);
                    attack.attackMovementCurve = parameters.forwardMotionCurve;
                    attack.attackMovementTotalDistance = parameters.forwardMotionTotalDistance;
                    cameraOffsetCurves[i] = parameters.cameraOffsetCurve;

                    attack.impactEffectPrefab = Common.Util.ResourceUtil.Load<GameObject>("Melee_Sword_Pack_Player", false);
					attacks[i] = attack;
                }

            }

            foreach(var atk in attacks)
            {
                atk.Initialize();
            }
                        
            if (isMainHand)
            {
                m_MainHandAttacks = attacks;
                m_MainHandAttackCameraCurve = cameraOffsetCurves;
            }
            else
            {
                m_OffHandAttacks = attacks;
                m_OffHandAttackCameraCurve = cameraOffsetCurves;
            }                
        }

        /// <summary>
        /// On LEARN_SKILL and UNEQUIP, this sends the current mana state to the quest objectives
        /// and resets the combo to the first main-hand attack. All other hero events are ignored.
        /// </summary>
        private void OnHeroEvent(HeroEvent e)
        {
            switch (e.EventType)
            {
                case HERO_EVENT_TYPE.LEARN_SKILL:
                case HERO_EVENT_TYPE.UNEQUIP:
                    ApplyStats();
                    attackIndex = 0;
                    SwitchToMainHand(true);
                    break;
            }
        }

        private void OnHeroLevelChanged(HeroLevelChangedEvent e)
        {
            ApplyStats();
        }

        /// <summary>
        /// Pushes Charge to one mana objective and passes this whole controller to the other.
        /// </summary>
        private void ApplyStats()
        {
            ObjectManagerHub.Instance.QuestController.GetQuestObjectiveController<ManaQuestObjectiveController>().SetCurrentMana(Charge);
            ObjectManagerHub.Instance.QuestController.GetQuestObjectiveController<ManaWithPowerQuestObjectiveController>().SetCurrentMana(this);
        }

        /// <summary>
        /// Adds one Charge per kill while generation is enabled.
        /// </summary>
        private void OnMonsterKillEvent(MonsterKillEvent e)
        {
            if (m_ChargeGeneration)
            {
                Charge += 1f;
            }
        }

        /// <summary>
        /// A time of zero or less starts no coroutine, so nothing in this class turns generation
        /// back on. Repeated calls start overlapping coroutines, and the first one to finish
        /// re-enables generation.
        /// </summary>
        public void DisableChargeGeneration(float disabledTime = 0f)
        {
            m_ChargeGeneration = false;
            if(disabledTime > 0f)
            {
                StartCoroutine(EnableChargeGeneration(disabledTime));
            }
        }

        private IEnumerator EnableChargeGeneration(float disabledTime)
        {
            yield return new WaitForSeconds(disabledTime);
            m_ChargeGeneration = true;
        }

        /// <summary>
        /// Applies the base reduction first and then the class multiplier. For example, if the base
        /// leaves 50 damage, a multiplier of 0.8 leaves 40.
        /// </summary>
        protected override Damage ReduceDamage(Damage dmg)
        {
            dmg = base.ReduceDamage(dmg);
            dmg.value *= ClassSpecificDamageInMultiplier;
            return dmg;
        }
    }
}
