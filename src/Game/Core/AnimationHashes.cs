/*
 * Precomputes Animator parameter hashes once, so that animation code can pass int IDs instead of
 * hashing parameter names on every call. Other code reads them through
 * CharController.animationHashes, for example when BaseAttack sets attack speed and type or when
 * AnimationListener reads the attack hand. The setters are private, so the values are fixed once
 * the constructor has run.
 */
namespace Game.Core
{
    using UnityEngine;
    
    public class AnimationHashes
    {
        /// <summary>
        /// Each property holds the Animator.StringToHash value of one parameter name.
        /// </summary>
        public int Attack {get;private set;}
        public int AttackComboIndex {get;private set;}
        public int AttackSpeed {get;private set;}
        public int IsDashing {get;private set;}
        public int AttackHand {get;private set;}
        public int MovementSpeed {get;private set;}
        public int IsBlocking {get;private set;}
        public int Dash {get;private set;}
        public int AttackType {get;private set;}
        public int Dead {get;private set;}
        public int DualWielding {get;private set;}
        public int EndAttack {get;private set;}
        public int GetHit {get;private set;}
        public int PercentageOfMaxMoveSpeed {get;private set;}
        public int StartMovement {get;private set;}
        public int animSpeedHash {get;private set;}
        
        /// <summary>
        /// Every name here has to match a parameter in the Animator controller exactly. A hash with
        /// no matching parameter leaves the Animator getters and setters that use it acting on
        /// nothing.
        /// </summary>
        public AnimationHashes()
        {
            Attack = Animator.StringToHash("attack");
            AttackComboIndex = Animator.StringToHash("attackComboIndex");
            AttackType = Animator.StringToHash("attackType");
            AttackSpeed = Animator.StringToHash("attackSpeed");
            IsDashing = Animator.StringToHash("isDashing");
            // The name of this one parameter comes from the string table rather than a literal.
            AttackHand = Animator.StringToHash(Helpers.StringTable.GetString2(63246));
            MovementSpeed = Animator.StringToHash("movementSpeed");
            IsBlocking = Animator.StringToHash("isBlocking");
            Dead = Animator.StringToHash("dead");
            Dash = Animator.StringToHash("dash");            
            DualWielding = Animator.StringToHash("dualWielding");
            EndAttack = Animator.StringToHash("endAttack");
            GetHit = Animator.StringToHash("getHit");
            PercentageOfMaxMoveSpeed = Animator.StringToHash("percentageOfMaxMoveSpeed");
            StartMovement = Animator.StringToHash("startMovement");
            animSpeedHash = Animator.StringToHash("animSpeed");
        }
        
    }
}
