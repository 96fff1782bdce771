/*
 * Casts an object to BombAttack; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class BombAttackCaster {
        internal static Game.Core.Attacks.BombAttack Cast(object value) {
            return (Game.Core.Attacks.BombAttack)value;
        }
    }
}
