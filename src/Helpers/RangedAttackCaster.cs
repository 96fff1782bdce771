/*
 * Casts an object to RangedAttack; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class RangedAttackCaster {
        internal static Game.Core.Attacks.RangedAttack Cast(object value) {
            return (Game.Core.Attacks.RangedAttack)value;
        }
    }
}
