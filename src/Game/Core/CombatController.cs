/*
 * Holds a character's combat stats and turns incoming hits into hitpoint loss, death and on-screen
 * feedback. TakeDamage runs a hit through these steps in order: a dodge roll, armor and resistance
 * reduction, block, the attacker's buffs, a stay-alive check and the defender's buffs. ApplyDamage
 * then subtracts hitpoints, shows numbers, shakes the camera, dispatches a DamageEvent and calls
 * Die at zero. TakeUnmodifiedDamage goes straight to ApplyDamage. A pooled damage display is
 * created on the first hit, kept for a timer that each hit resets, and cleared by Update, Die or
 * OnDestroy. Start needs the CharController, its model and its buff controller to exist, and it
 * subscribes to buff events that OnDestroy removes.
 */
using System;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Util;
using UIManagement;
using Game.AI;
using Game.Audio;
using Game.Core.Attacks;
using Game.Core.CameraBehaviour;
using Game.FX;
using Game.UI.HUDElements;
using Logger = Common.Util.Logger;

namespace Game.Core {
    /// <summary>
    /// Base for combat behaviours. Subclasses hook in through OnStart, OnUpdate and
    /// OnDestroyInternal, and may override Attacks, CurrentAttack, Die, ModifyDamage and
    /// ReduceDamage.
    /// </summary>
    public abstract class CombatController : Hitable {
        /// <summary>
        /// Pooled HUD element shown while this object takes hits. It is null whenever no display is
        /// up, which is how Update, OnBuffEvent and ClearDamageDisplay tell whether one exists.
        /// </summary>
        private DamageDisplay damageDisplay;
        private UIFollowTarget damageDisplayFollowTarget;
        protected Transform damageAnchor;
        protected CharController character;

        //Has the object died?
        private bool died = false;

        //Reference to the sound component
        private CharacterSounds soundScript;

        /// <summary>
        /// Seconds a display stays after the last hit: the short value for objects tagged as
        /// enemies, the long one for everything else. ShowDamageDisplay resets the timer on every
        /// call.
        /// </summary>
        private static float DAMAGE_DISPLAY_TIME = 5f;
        private static float DAMAGE_DISPLAY_TIME_SHORT = 1.4f;

        // Reference to the model modifier
        private CharacterMaterialModifier modifier;

        /// <summary>
        /// Invoked from ApplyDamage after hitpoints drop and the DamageEvent is dispatched.
        /// </summary>
        public Action<CombatController> onDamageTaken;
        /// <summary>
        /// Invoked from Die before the died flag is set.
        /// </summary>
        public Action<CombatController> onDied;

        // Stats
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Hitpoints = 200; //(current hitpoints)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Mana = 100; //(current mana)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat MaxHitpoints = 200; //(max hitpoints)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat MaxMana = 100; //(max mana)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat HealthOnHit = 0; //How much hp do you receive per attack.
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat ManaOnHit = 0; //How much mana do you receive per attack.
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Charge = 0; //How much charge does this character currently have
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat AttackSpeedModifier = 1; //Percentage off the regular attack speed modifier, i.e. 1f = 100% attack speed modifier.
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool DebugDontChangeAttackSpeed = false;
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat Armor = 10; //The Armor of the character
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat CritChance = 0.05f; //(Percentage in hit to deal x2 damage)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat CritDamage = 1.2f; //Extra damage when you do a crit
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat BlockChance = 0; //How likely is it to block an attack (makes the attack useless)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat BlockValue = 0; //Flat amout of damage reduction when you block
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat DodgeChance = 0; //How likely is it to dodge an attack (makes the attack useless)
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat DamageOutMultiplier = 1; //Multiply outgoing damage.
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat DamageInMultiplier = 1; //Extra damage received in case you want to make a debuff or something
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool dontShowHealthBar = false;
        /// <summary>
        /// One slot per DamageType value, indexed by the enum's integer value in ReduceDamage, so
        /// each value must lie below the enum's count. Positive entries reduce damage and negative
        /// ones raise it.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat[] resistances = new ObscuredFloat[System.Enum.GetValues(typeof (DamageType)).Length];
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool godMode = false;
        /// <summary>
        /// When set, TakeDamage turns any hit that would leave hitpoints below a quarter of the
        /// maximum into a dodge.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredBool stayAlive = false;

        public CharController CharController {
            get { return this.character; }
        }

        public DamageType DamageType;
        public static float BADLY_DAMAGED_PERC = 0.3f;
        public CharacterMaterialModifier MaterialModifier {
            get { return this.modifier; }
        }

        /// <summary>
        /// Starts empty rather than null. Assign it through Attacks so each attack is set up and
        /// torn down.
        /// </summary>
        protected BaseAttack[] attackList = new BaseAttack[] { };

        public virtual BaseAttack[] Attacks {
            get {
                return this.attackList;
            }
            // Old attacks are torn down before the new array is stored and set up, so a replaced
            // attack is no longer registered to this controller.
            set {
                this.UnregisterAttackListeners(this.attackList);
                this.attackList = value;
                this.RegisterAttackListeners(this.attackList);
            }
        }
        /// <summary>
        /// Passes the CharController on this GameObject, together with this controller, to each
        /// attack's Setup. A null array does nothing.
        /// </summary>
        protected void RegisterAttackListeners(BaseAttack[] attackArray) {
            CharController controller = GetComponent<CharController>();
            CharController c = controller;
            if (attackArray != null) {
                // A behaviour fills its new array after setting it (NPCFactory registers it again
                // once filled), so an empty slot is skipped.
                foreach (BaseAttack attack in attackArray) {
                    if (attack != null) attack.Setup(c, this);
                }
            }
        }

        protected void UnregisterAttackListeners(BaseAttack[] attackArray) {
            if (attackArray != null) {
                foreach (BaseAttack attack in attackArray) {
                    if (attack != null) attack.Teardown();
                }
            }
        }

        //The current attack of this character.
        protected int attackIndex = 0;

        /// <summary>
        /// Only selects the attack for later and does not start it. Nothing changes while the
        /// current attack is active. Array.IndexOf finds the first matching entry, so an attack
        /// listed twice always maps to its first slot.
        /// </summary>
        public virtual void QueueAttackIfNoneActive(BaseAttack attack) {
            if (this.CurrentAttack!=null && this.CurrentAttack.IsActive())
                return;
            int index = Array.IndexOf(this.attackList, attack);
            if (index != -1) {
                this.attackIndex = index;
            } else {
                Logger.LogError("Faulty index: " + index + ". Attack not found in attack list.", LoggerCategory.NO_CATEGORY);
            }
        }

        /// <summary>
        /// attackIndex should stay inside attackList. An index outside the list gives null, and
        /// Update reads it every frame. Setting Attacks does not reset the index.
        /// </summary>
        public virtual BaseAttack CurrentAttack {
            get { return (this.attackList != null && this.attackIndex >= 0 && this.attackIndex < this.attackList.Length) ? this.attackList[this.attackIndex] : null; }
        }

        /// <summary>
        /// Selects the attack and starts it unless it is already running. An attack missing from
        /// the list is logged and leaves the index unchanged.
        /// </summary>
        public virtual void StartAttack(BaseAttack attack) {
            if (this.attackList == null) {
                Logger.LogError("Attack objects is still null.", LoggerCategory.NO_CATEGORY);
                return;
            }

            if (attack == null) {
                Logger.LogError("Attack is null.", LoggerCategory.NO_CATEGORY);
                return;
            }

            int index = Array.IndexOf(this.attackList, attack);
            if (index != -1) {
                this.attackIndex = index;
                if (!this.CurrentAttack.IsActive())
                    this.CurrentAttack.TryStart();
            } else {
                Logger.LogError("Faulty index: " + index + ". Attack not found in attack list.", LoggerCategory.NO_CATEGORY);
            }
        }

        /// <summary>
        /// Fetches the CharController early so code reaching character before Start finds it; Start
        /// fetches it again if it is still null.
        /// </summary>
        protected virtual void Awake() {
            this.character = this.GetComponent<CharController>();
        }

        void Start() {
            // Skipped entirely when Die has already run, so a character killed before its first
            // frame gets no sound, modifier, anchor or buff listener.
            if (!this.died) {
                if(this.character == null) {
                    this.character = this.GetComponent<CharController>();
                }
                this.soundScript = this.GetComponent<CharacterSounds>();
                // A missing CharController or model throws on this line.
                this.modifier = this.character.GetModel().GetComponent<CharacterMaterialModifier>();

                // The damage display follows this child; without it ShowDamageDisplay returns
                // before creating a display.
                this.damageAnchor = this.transform.Find("AimPoint");
                this.character.GetBuffController().Dispatcher.AddListener<BuffEvent>(OnBuffEvent);

                this.OnStart();
            }
        }

        protected virtual void OnStart() { }

        /// <summary>
        /// Advances the current attack, then maintains the damage display, then calls the subclass
        /// hook.
        /// </summary>
        protected virtual void Update() {
            if(this.CurrentAttack != null) {
                this.CurrentAttack.UpdateAttack();
            }

            if(this.damageDisplay != null) {
                // Example: 150 of 200 hitpoints gives 0.75. The bar is only raised here, as when
                // healed; drops are pushed by ShowDamage in ApplyDamage.
                float hitpointsPercentage = this.Hitpoints / this.MaxHitpoints;
                if(this.damageDisplay.HealthBarVisible) {
                    if(hitpointsPercentage > this.damageDisplay.GetHealth()) {
                        this.damageDisplay.SetHealth(hitpointsPercentage, false);
                    }
                }

                this.displayTimer -= Time.deltaTime;
                // The display goes away when the timer runs out or when its follow target reports
                // that it is not visible, whichever comes first.
                if(this.displayTimer <= 0) {
                    this.ClearDamageDisplay();
                } else if(!this.damageDisplayFollowTarget.IsVisible) {
                    this.ClearDamageDisplay();
                }
            }
            this.OnUpdate();
        }

        protected virtual void OnUpdate() {

        }

        /// <summary>
        /// Undoes what the Attacks setter and Start registered, and returns any display to the
        /// pool, before the subclass hook runs.
        /// </summary>
        private void OnDestroy() {
            this.UnregisterAttackListeners(this.attackList);
            if(this.character != null && this.character.GetBuffController() != null)
                this.character.GetBuffController().Dispatcher.RemoveListener<BuffEvent>(OnBuffEvent);
            this.ClearDamageDisplay();
            this.OnDestroyInternal();
        }

        protected virtual void OnDestroyInternal() { }

        private float displayTimer = 0f;
        /// <summary>
        /// Creates the display on first use and otherwise only refreshes the timer. Returns without
        /// doing anything when post-processing is enabled or no player object is found.
        /// </summary>
        public void ShowDamageDisplay() {
            if (QualityManager.postProcessingEnabled) {
                return;
            }

            if(PlayerExtension.GetPlayerObject(this) == null || this == null) {
                return;
            }
            if(this.tag.Equals(Constants.ENEMY_TAG)) {
                this.displayTimer = DAMAGE_DISPLAY_TIME_SHORT;
            } else {
                this.displayTimer = DAMAGE_DISPLAY_TIME;
            }

            if(this.damageDisplay == null) {
                // While an enemy's display is up, the action-button HUD text is dimmed to 0.2
                // alpha; ClearDamageDisplay restores it to 1.
                if(this.tag.Equals(Constants.ENEMY_TAG)) {
                    if(ObjectManagerHub.Instance.DialogManager.ActionButtons != null) {
                        ObjectManagerHub.Instance.DialogManager.ActionButtons.HUDText.AnimateAlphaTint(0.2f);
                    }
                }
                GameObject hudCanvas = ObjectManagerHub.Instance.DialogManager.GetHudSlotOne();
                // Returns before anything is taken from the pool, so the timer is set but no
                // display exists.
                if(hudCanvas == null || this.damageAnchor == null) {
                    return;
                }
                GameObject damageDisplayGO = ObjectManagerHub.Instance.DialogManager.CreateHudObject(UIManager.DamageDisplaysPool, HUD_LAYERS.DUNGEON);
                damageDisplayGO.transform.localScale = Vector3.one;
                damageDisplayGO.layer = hudCanvas.layer;
                this.damageDisplayFollowTarget = damageDisplayGO.GetComponent<UIFollowTarget>();
                this.damageDisplayFollowTarget.target = this.damageAnchor.transform;
                // The follow target is pointed at the anchor and its update steps run once right
                // away, before the DamageDisplay itself is set up.
                this.damageDisplayFollowTarget.Init();
                this.damageDisplayFollowTarget.LateUpdate();
                this.damageDisplayFollowTarget.Update();

                this.damageDisplay = damageDisplayGO.GetComponentInChildren<DamageDisplay>();
                this.damageDisplay.Init();
                // Only enemies show a health bar, and only when dontShowHealthBar is off.
                this.damageDisplay.HealthBarVisible = this.tag.Equals(Constants.ENEMY_TAG) && !this.dontShowHealthBar;
                this.damageDisplay.SetHealth(this.Hitpoints / this.MaxHitpoints, false);
            }
        }

        /// <summary>
        /// Returns the display to its pool and nulls both references, so the next hit creates a
        /// fresh one.
        /// </summary>
        public void ClearDamageDisplay() {
            if(this.damageDisplay != null) {
                if(this.tag.Equals(Constants.ENEMY_TAG)) {
                    if(ObjectManagerHub.Instance.DialogManager.ActionButtons != null) {
                        ObjectManagerHub.Instance.DialogManager.ActionButtons.HUDText.AnimateAlphaTint(1.0f);
                    }
                }
                ObjectManagerHub.Instance.DialogManager.UnregisterHudObject(this.damageDisplay.gameObject, HUD_LAYERS.DUNGEON);
                this.damageDisplay.gameObject.Recycle();
                this.damageDisplay = null;
                this.damageDisplayFollowTarget = null;
            }
        }

        /// <summary>
        /// Mirrors buff additions and removals on the display while it is shown. Events that arrive
        /// with no display, or for buffs it can't show, are dropped.
        /// </summary>
        private void OnBuffEvent(BuffEvent e) {
            if(this.damageDisplay == null || !this.damageDisplay.CanDisplayBuff(e.buff)) {
                return;
            }

            if(e.type == BUFF_EVENT_TYPE.ADD) {
                this.damageDisplay.PushBuff(e.buff);
            }

            if(e.type == BUFF_EVENT_TYPE.REMOVE) {
                this.damageDisplay.RemoveBuff(e.buff);
            }
        }

        public void RefillHealthAndMana() {
            this.Mana = this.MaxMana;
            this.Hitpoints = this.MaxHitpoints;
        }

        /// <summary>
        /// Nothing here caps the result at MaxHitpoints or calls Die.
        /// </summary>
        public void AddHealth(float additionalHealth) {
            this.Hitpoints = this.Hitpoints + additionalHealth;
        }

        public void AddMana(float additionalMana) {
            this.Mana = this.Mana + additionalMana;
        }

        //Remove Mana from the character
        public void RemoveMana(float mana) {
            // Mana is clamped at 0, so removing more than is left empties it. Example: 30 minus 50
            // gives 0.
            this.Mana = this.Mana - mana;
            if(this.Mana < 0) {
                this.Mana = 0;
            }
        }

        //dying
        protected virtual void Die() {
            // Clears the display first, then lets the character run its death steps, resets
            // material effects and notifies onDied. The died flag is set last, and Start checks
            // it.
            this.ClearDamageDisplay();
            if(this.character != null) {
                this.character.BeforeDie();
                this.character.Die();
            }
            if(this.modifier != null) {
                this.modifier.Reset();
            }
            if(this.onDied != null) {
                this.onDied(this);
            }
            this.died = true;
        }
        /// <summary>
        /// Based on hitpoints alone, not the died flag; ApplyDamage clamps hitpoints to 0 on death.
        /// </summary>
        public bool IsAlive() {
            return this.Hitpoints > 0;
        }

        //apply damage to the object
        private bool ApplyDamage(Damage damage, GameObject attacker = null, bool playOnHit = true) {
            // Returns true when the target is dead afterwards, already at 0 hitpoints or no player
            // object is found. Returns false otherwise, including for a null damage.
            if(damage != null) {
                if(PlayerExtension.GetPlayerObject(this) == null || this.Hitpoints == 0) {
                    return true;
                }

                if(this.modifier != null) {
                    this.modifier.AddEffect(new CharacterMaterialModifierEffectHit());
                }

                this.ShowDamageDisplay();

                // Damage is subtracted as given; all reduction happens in TakeDamage before this
                // call.
                this.Hitpoints = this.Hitpoints - damage.value;

                if(PlayerExtension.GetPlayerObject(this) != null) {
                    if(this.damageDisplay != null && !QualityManager.postProcessingEnabled) {
                        this.damageDisplay.ShowDamage(damage, this.Hitpoints / this.MaxHitpoints);
                    }
                }

                // The camera shake and the crit sound only happen when the player object dealt the
                // hit. A crit gets the larger shake (0.5, 0.3) and any other hit the small one
                // (0.05, 0.1).
                if(attacker == PlayerExtension.GetPlayerObject(this)) {
                    CameraControl cameraControl = PlayerExtension.GetCameraControl(this);
                    if(damage.crit) {
                        ObjectManagerHub.Instance.SFXM.PlayExclusiveLibrarySound(SoundEffectType.UICriticalHit, gameObject.transform.position, SoundChannelType.UI, 0.1f);
                        if(cameraControl != null) {
                            cameraControl.CameraShake(0.5f, 0.3f);
                        }
                    } else if(cameraControl != null) {
                        cameraControl.CameraShake(0.05f, 0.1f);
                    }
                }

                // A target tagged as enemy reports the amount as DEALT; anything else reports it
                // as RECEIVED.
                Events.Instance.Dispatch(new DamageEvent(damage.value, (this.tag.Equals(Constants.ENEMY_TAG)?DamageEventType.DEALT:DamageEventType.RECEIVED)));

                if(this.onDamageTaken != null) {
                    this.onDamageTaken(this);
                }

                // Hitpoints are clamped so a kill never leaves a negative value, and the hit
                // animation is skipped on a killing blow.
                if(this.Hitpoints <= 0) {
                    this.Hitpoints = 0;
                    this.Die();
                    return true;
                } else {
                    if(playOnHit) {
                        this.character.PlayAnimation(CharacterAnimations.GET_HIT, 1.0f, attacker);
                    }
                }
            } else {
                Logger.LogWarning("Damage was null in CombatController.applyDamage.", LoggerCategory.NO_CATEGORY);
            }
            return false;
        }

        /// <summary>
        /// Shows the dodged text when post-processing is off and lets the buff controller react.
        /// TakeDamage uses it both for real dodges and for the stay-alive rescue.
        /// </summary>
        private void Dodge(GameObject attacker, Damage dmg) {
            if(!QualityManager.postProcessingEnabled) {
                this.ShowDamageDisplay();
                if(this.damageDisplay != null) {
                    this.damageDisplay.ShowDodged();
                }
            }
            this.character.GetBuffController().HandleDodge(attacker, dmg);
        }

        /// <summary>
        /// Bypasses dodge, armor, resistances, block, the 1-damage minimum and all buff handling.
        /// Only the hit sound, ApplyDamage and stopping the attacker's AI on a kill remain.
        /// </summary>
        public bool TakeUnmodifiedDamage(Damage dmg, GameObject attacker = null, bool playOnHit = true, bool playAttackerWeaponSound = false) {
            if(this == null || this.character == null) {
                return false;
            }

            if(this.Hitpoints == 0 || PlayerExtension.GetPlayerObject(this) == null) {
                return true;
            }

            if(!QualityManager.postProcessingEnabled) {
                this.ShowDamageDisplay();
            }

            if(this.soundScript != null) {
                if(attacker != null && dmg.value > 0f) {
                    this.soundScript.PlayGetHitSound(dmg.type, playAttackerWeaponSound ? attacker : null);
                }
            }

            if(this.ApplyDamage(dmg, attacker, playOnHit)) {
                if(attacker != null) {
                    BaseAI attackerAI = attacker.GetComponent<BaseAI>();
                    if(attackerAI != null) {
                        attackerAI.StopAttack();
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true when the target is dead after the hit or was already at 0 hitpoints.
        /// Returns false on a dodge, on a survived hit, or when this object or its character is
        /// gone. The Damage object is changed in place, so callers see dodged, blocked and the
        /// final value.
        /// </summary>
        public override bool TakeDamage(Damage dmg, GameObject attacker = null, bool playOnHit = true, bool playAttackerWeaponSound = false) {
            if(this == null || this.character == null) {
                return false;
            }

            if(this.Hitpoints == 0 || PlayerExtension.GetPlayerObject(this) == null) {
                return true;
            }

            if(!QualityManager.postProcessingEnabled) {
                this.ShowDamageDisplay();
            }
            //dodge
            if(RandomUtil.Chance(this.DodgeChance)) {
                dmg.dodged = true;
                this.Dodge(attacker, dmg);
                return false;
            }

            //Calculate the damage reduction
            dmg = this.ReduceDamage(dmg);

            //check if attack was blocked
            if(dmg.blockable) {
                // Block comes after reduction, so BlockValue is subtracted from the already
                // reduced amount. The minimum that follows then lifts the value to at least 1.
                // Example: 30 reduced damage with BlockValue 50 becomes -20, then 1.
                if(RandomUtil.Chance(this.BlockChance)) {
                    dmg.value -= this.BlockValue;
                    dmg.blocked = true;
                    this.character.GetBuffController().HandleBlock(attacker, dmg);
                    if(this.soundScript != null) {
                        this.soundScript.PlayBlockedSound();
                    }
                }
            }

            //make sure the atack deals damage
            dmg.value = Mathf.Max(1, dmg.value);

            //Calculates reduction and enables debuffs, i.e. Anti Magic.
            if(attacker != null) {
                // The attacker's buffs may still change the value after the minimum of 1 was
                // applied.
                CharController attackControl = attacker.GetComponent<CharController>();
                if(attackControl != null) {
                    dmg = attackControl.GetBuffController().HandleAttack(this.gameObject, dmg);
                }

                CombatController attackCombatController = attacker.GetComponent<CombatController>();
                if(attackCombatController != null) {
                    // The attacker gains ManaOnHit and HealthOnHit here, before the stay-alive
                    // check, so it keeps them even if the hit is then turned into a dodge.
                    attackCombatController.DamageDealt(dmg.value);
                }
            }

            //stay alive check
            if(this.stayAlive) {
                // Example: MaxHitpoints 200 gives a floor of 50. At 80 hitpoints a 40-damage hit
                // would leave 40, so it is treated as dodged.
                if(this.Hitpoints - dmg.value < this.MaxHitpoints * 0.25f) {
                    dmg.dodged = true;
                    this.Dodge(attacker, dmg);
                    return false;
                }
            }

            // The defender's buffs see the value after block and after the attacker's buffs.
            dmg = this.character.GetBuffController().HandleDamage(attacker, dmg);

            //blocked text
            if(dmg.blocked) {
                if(!QualityManager.postProcessingEnabled) {
                    if(this.damageDisplay != null) {
                        this.damageDisplay.ShowBlocked();
                    }
                }
            }

            if(this.soundScript != null) {
                if(attacker != null && dmg.value > 0f) {
                    this.soundScript.PlayGetHitSound(dmg.type, playAttackerWeaponSound ? attacker : null);
                }
            }

            // On a kill, the attacker's AI, if it has one, is told to stop attacking.
            if(this.ApplyDamage(dmg, attacker, playOnHit)) {
                if(attacker != null) {
                    BaseAI attackerAI = attacker.GetComponent<BaseAI>();
                    if(attackerAI != null) {
                        attackerAI.StopAttack();
                    }
                }
                return true;
            }
            return false;
        }

        //method used to modify damage that the object deals
        public virtual void ModifyDamage(Damage dmg) {
            // Example: a multiplier of 1.5 turns 40 outgoing damage into 60. The Damage object is
            // changed in place.
            dmg.value *= this.DamageOutMultiplier;
        }

        //method used to modify the damage done to the object
        protected virtual Damage ReduceDamage(Damage dmg) {
            //calculate armor and resistance damage reduction
            dmg.value *= (1 - (0.0006f * this.Armor / (1 + 0.0006f * this.Armor))); // https://wiki.heroesofnewerth.com/Armor
            // Armor has just scaled damage by 1 - 0.0006A/(1 + 0.0006A); with Armor 10 that is
            // about 0.994, so 100 becomes about 99.4. A resistance R then keeps 0.2 to the power
            // |R|/100 of the damage: R 50 keeps about 44.7% and R 100 keeps 20%.
            float resistance = this.resistances[(int)dmg.type];
            float reduction = 0;
            if(Mathf.Abs(resistance) > 0) {
                reduction = 1 - Mathf.Pow(0.2f, (Mathf.Abs(resistance)) / 100); // resistances work the same.
            }

            // A negative resistance flips the reduction into a bonus. Example: R -50 gives a
            // reduction of -0.553, so damage is multiplied by about 1.553.
            if(resistance < 0) {
                reduction = -reduction;
            }
            dmg.value *= (1 - reduction);

            // DamageInMultiplier is applied last, on top of armor and resistance.
            dmg.value *= this.DamageInMultiplier;
            return dmg;
        }

        /// <summary>
        /// Grants the on-hit mana and health gains; the damage amount itself isn't used.
        /// </summary>
        private void DamageDealt(float dmg) {
            this.AddMana(this.ManaOnHit);
            this.AddHealth(this.HealthOnHit);
        }
    }
}
