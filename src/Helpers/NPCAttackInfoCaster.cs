/*
 * Casts an object to NPCAttackInfo; other types throw InvalidCastException.
 */
namespace Helpers {
    internal sealed class NPCAttackInfoCaster {
        internal static Game.NPC.NPCAttackInfo Cast(object value) {
            return (Game.NPC.NPCAttackInfo)value;
        }
    }
}
