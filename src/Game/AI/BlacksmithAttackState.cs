/*
 * Runs the blacksmith boss's combat as a cycle of three attacks. Entering the state queues the
 * power melee, and every update adds to a shared special cooldown. The switch on the current
 * attack then decides how the boss moves, turns and fires. Once the cooldown reaches
 * carpetBombTriggerTime and no attack is active, the boss walks to the bomb's target center and
 * bombs. When the bombing ends, it moves on to the chainsaw in phase 2 or later, otherwise back to
 * power melee. The chainsaw hands back to power melee once its cooldown ends.
 */
using Common.FiniteStateMachine;
using Game.Gameplay;
using Game.Core.Attacks;
using UnityEngine;

namespace Game.AI
{
    public class BlacksmithAttackState : AttackState
    {
        /// <summary>
        /// Values are cast to int to index CombatController.Attacks, so their order must match the
        /// array built in BlacksmithBoss.SetupAttacks: 0 power melee, 1 carpet bomb, 2 chainsaw.
        /// </summary>
        enum Attack
        {
            PowerMelee,
            CarpetBomb,
            Chainsaw
        }

        Attack _currentAttack;
        bool _attackStarted = false;
        /// <summary>
        /// Accumulated scaled time since the current attack was chosen; every StartAttack call
        /// resets it to zero.
        /// </summary>
        float _specialCooldown = 0;

        public float carpetBombTriggerTime = 7f;

        public override void OnEnter()
        {
            StartAttack(Attack.PowerMelee);
        }

        /// <summary>
        /// Only queues the attack, and only if none is active; the attack is actually fired later
        /// by AttackTarget, which also marks it as started.
        /// </summary>
        void StartAttack(Attack attack)
        {
            _specialCooldown = 0;
            _attackStarted = false;
            _currentAttack = attack;
            key.CombatController.QueueAttackIfNoneActive(key.CombatController.Attacks[(int)_currentAttack]);
        }

        void AttackTarget()
        {
            BaseAttack[] attacks = key.CombatController.Attacks;
            key.StartAttack(attacks[(int)_currentAttack]);
            _attackStarted = true;
        }

        public override void OnUpdate()
        {
            if (key.target == null)
            {
                stateMachine.RevertToPrevious();
                return;
            }

            // Example: deltaTime 0.02 times UpdateInterval 5 adds 0.1 per update, so with
            // carpetBombTriggerTime 7 the power melee lasts about 70 updates before the bomb can
            // be chosen.
            _specialCooldown += (Time.deltaTime * key.UpdateInterval);

            Vector3 targetPos = key.target.transform.position;
            Vector3 transformPos = key.transform.position;
            Vector3 diff = targetPos - transformPos;

            switch (_currentAttack)
            {
                case Attack.PowerMelee:
                    // Switching to the carpet bomb also waits until the current attack is no
                    // longer active.
                    if (_specialCooldown >= carpetBombTriggerTime &&
                        !key.CombatController.CurrentAttack.IsActive())
                    {
                        StartAttack(Attack.CarpetBomb);
                    }
                    else
                    {
                        // power melee is short range melee
                        if (diff.magnitude < key.CombatController.CurrentAttack.maxAttackRange)
                        {
                            key.StopMovement();
                            key.SetTurnTarget(diff);

                            if (key.CanAttack())
                            {
                                AttackTarget();
                            }
                        }
                        else if (!key.CombatController.CurrentAttack.IsActive() ||
                             key.CombatController.CurrentAttack.allowMovementWhileActive)
                        {
                            // move when not attacking; stop and attack when in range
                            // only repath to move when we're not actively moving, or the target has moved
                            // this is to avoid the completion/path rebuild loop jank
                            var targetHasMoved = key.TargetHasMoved();
                            if (targetHasMoved || !key.IsMoving())
                            {
                                key.Move(key.target.transform.position);
                            }
                        }
                    }
                    break;
                case Attack.CarpetBomb:
                    // The carpetBomb field is the same object placed at index 1 of Attacks, so its
                    // IsActive reflects the bomb fired by AttackTarget.
                    CarpetBombAttack bomb = (key as BlacksmithBoss).carpetBomb;
                    if (!_attackStarted)
                    {
                        // Move is issued every update until IsMoving reports false, so the bomb is
                        // fired only after the boss stops at the target center.
                        key.Move(bomb.targetCenter);

                        if (!key.IsMoving())
                        {
                            AttackTarget();
                        }
                    }
                    else if (!bomb.IsActive())
                    {
                        // in the second phase the bombing is followed by the chainsaw
                        if (((BlacksmithBoss)key).phase > 1)
                        {
                            StartAttack(Attack.Chainsaw);
                        }
                        else
                        {
                            StartAttack(Attack.PowerMelee);
                        }

                        // Fires the attack just chosen by StartAttack in the same update, skipping
                        // the range check that power melee otherwise uses.
                        AttackTarget();
                    }
                    break;
                case Attack.Chainsaw:
                    // The cast relies on the chainsaw having become the current attack through
                    // StartAttack(Chainsaw) and AttackTarget in the carpet bomb branch.
                    BlacksmithChainsawAttack chainsaw = (BlacksmithChainsawAttack)key.CombatController.CurrentAttack;

                    // Example: with damageRange 4, the boss keeps chasing while the target is more
                    // than 2 units away, then stops and faces it.
                    if (chainsaw.MovementActive && Vector3.Magnitude(diff) > chainsaw.damageRange * 0.5f)
                    {
                        // start heading towards player
                        key.Move(targetPos);
                    }
                    else
                    {
                        key.StopMovement();
                        key.SetTurnTarget(diff);
                    }

                    // When the chainsaw is no longer cooling down, the cycle restarts with power
                    // melee and a fresh cooldown.
                    if (!chainsaw.IsCoolingDown())
                    {
                        StartAttack(Attack.PowerMelee);
                    }
                    break;
            }
        }
    }
}
