/*
 * Four voice members numbered 0 to 3: Happy, Neutral, Angry, Derpy.
 */
namespace Common.Hero
{
	public enum HeroVoice
	{
		Happy,
		Neutral,
		Angry,
		Derpy
	}
}
