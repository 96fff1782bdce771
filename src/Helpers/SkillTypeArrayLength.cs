/*
 * Returns the SkillType array length as UIntPtr; a null array throws.
 */
namespace Helpers {
    internal sealed class SkillTypeArrayLength {
        internal static System.UIntPtr GetLength(Game.Skill.SkillType[] array) {
            return new System.UIntPtr((uint)array.Length);
        }
    }
}
