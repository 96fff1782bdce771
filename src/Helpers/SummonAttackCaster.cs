/*
 * Casts an object to SummonAttack; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class SummonAttackCaster {
        internal static Game.Core.Attacks.SummonAttack Cast(object value) {
            return (Game.Core.Attacks.SummonAttack)value;
        }
    }
}
