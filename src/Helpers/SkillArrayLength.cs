/*
 * Returns the Skill array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class SkillArrayLength {
        internal static System.UIntPtr GetLength(Game.Skill.Skill[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
