using System;
using System.Collections.Generic;

namespace Game.Skill
{
	/// <summary>
	/// The skill effects by name: a name is a SkillEffectBase class in Game.Skill, made once and
	/// shared. Null for an unknown name.
	/// </summary>
	public static class SkillEffectCache
	{
		private static Dictionary<string, SkillEffectBase> effects = new Dictionary<string, SkillEffectBase>();

		public static SkillEffectBase FromString(string effectName)
		{
			SkillEffectBase effect;
			if (!effects.TryGetValue(effectName, out effect))
			{
				Type type = Type.GetType("Game.Skill." + effectName);
				if (type != null && typeof(SkillEffectBase).IsAssignableFrom(type) && !type.IsAbstract)
				{
					effect = (SkillEffectBase)Activator.CreateInstance(type);
					effects[effectName] = effect;
				}
			}
			return effect;
		}
	}
}
