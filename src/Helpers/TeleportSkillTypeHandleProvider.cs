/*
 * Returns TeleportSkill's runtime type handle, convertible back via Type.GetTypeFromHandle.
 */
namespace Helpers {
    internal sealed class TeleportSkillTypeHandleProvider {
        internal static System.RuntimeTypeHandle GetTypeHandle() {
            return typeof(Game.Skill.TeleportSkill).TypeHandle;
        }
    }
}
