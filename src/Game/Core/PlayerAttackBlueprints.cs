/*
 * Holds serialized per-weapon attack combo data and looks it up by weapon type. PlayerWeaponData
 * owns an inspector-set array of PlayerAttackComboData. Each entry pairs a weapon type with
 * main-hand and off-hand sequences of PlayerAttackData. GetCombos picks the entry for a weapon,
 * and GetAverageDamagePerSwing reduces one of its sequences to a single damage-per-speed figure.
 */
using Blueprint.Factory;
using Common.Item;
using Common.Util;
using UnityEngine;

namespace Game.Core {
    [System.Serializable]
    public class PlayerAttackComboData : BlueprintBase {
        public WEAPON_TYPE weaponType;

        public bool repeatLastCombo;
        public PlayerAttackData[] attacks;
        public PlayerAttackData[] offhandAttacks;

        public float GetAverageDamagePerSwing(bool isRightDominant) {
            // Sums damageScale divided by attackSpeed over the chosen sequence, then divides by
            // its length; e.g. a bow with three attacks, each at damageScale 1 and attackSpeed 1,
            // gives (1+2+3)/3 = 2.
            var attacksToUse = (isRightDominant) ? attacks : offhandAttacks;
            var avgAttackSpeed = 0f;
            for (var i = 0; i < attacksToUse.Length; i++) {
                var attackSpeedThisAttack = attacksToUse[i].damageScale;
                if (weaponType == WEAPON_TYPE.SWORD || weaponType == WEAPON_TYPE.GREATSWORD) {
                    // Only the fourth main-hand attack of a sword or greatsword counts triple;
                    // off-hand sequences get no boost.
                    if (isRightDominant && i == 3)
                        attackSpeedThisAttack *= 3f;
                }
                if (weaponType == WEAPON_TYPE.BOW) { // bows have linear multipliers to damage
                    attackSpeedThisAttack *= i + 1;
                }
                var attackSpeedForAttack = attackSpeedThisAttack / attacksToUse[i].attackSpeed;
                avgAttackSpeed += attackSpeedForAttack;
            }
            avgAttackSpeed /= (int)attacksToUse.Length;
            return avgAttackSpeed;
        }
    }

    [System.Serializable]
    public class PlayerAttackData {
        public AttackClass attackClass;
        public int characterAnimationIndex;

        public float damageScale = 1.0f;
        public float attackSpeed = 1.0f;
        public float attackConeIfMelee = 60f;
        public float rangeIfMelee = 4.5f;
        public float pushBackStrength = 10.0f;
        public float pushBackProbability = 1.0f;
        public float[] _projectileSpawnPoint = new float[] { 0.0f, 2.0f, 0.0f };

        /// <summary>
        /// Rebuilt from the float array on every read; JsonIgnore keeps it out of JSON so only the
        /// array is stored, and that array must hold at least three values.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public Vector3 spawnPointIfRanged { get { return new Vector3(_projectileSpawnPoint[0], _projectileSpawnPoint[1], _projectileSpawnPoint[2]); } }
    }

    public class PlayerWeaponData : MonoBehaviour {
        [SerializeField]
        private PlayerAttackComboData[] _weaponCombos;

        /// <summary>
        /// Linear search that returns the first entry whose weaponType matches; a weapon with no
        /// entry throws rather than returning null.
        /// </summary>
        public PlayerAttackComboData GetCombos(WEAPON_TYPE weaponType) {
            PlayerAttackComboData combo;
            foreach (var weaponCombo in _weaponCombos) {
                combo = weaponCombo;
                if (combo.weaponType == weaponType)
                    return combo;
            }

            throw new System.Exception("Failed to find PlayerAttackComboData for weapon: " + weaponType);
        }
    }
}
