namespace Game.Core
{
	/// <summary>
	/// Character animations.
	/// </summary>
	public enum CharacterAnimations
	{
		/// <summary>
		/// The whirlwind skill.
		/// </summary>
		WHIRLWIND,
		/// <summary>
		/// The battleleap skill.
		/// </summary>
		BATTLELEAP,
		/// <summary>
		/// The stomp skill.
		/// </summary>
		STOMP,
		/// <summary>
		/// The directional cast skill.
		/// </summary>
		DIRECTIONAL_CAST,
		/// <summary>
		/// The cast1 skill.
		/// </summary>
		CAST1,
		/// <summary>
		/// The cast2 skill.
		/// </summary>
		CAST2,
		/// <summary>
		/// The powerstrike skill.
		/// </summary>
		POWERSTRIKE,
		/// <summary>
		/// The dragon breath skill.
		/// </summary>
		DRAGON_BREATH,
		/// <summary>
		/// The whirl (for animation).
		/// </summary>
		WHIRL,
		/// <summary>
		/// The lay trap skill.
		/// </summary>
		LAY_TRAP,
		/// <summary>
		/// The end skill.
		/// </summary>
		END_SKILL,
		/// <summary>
		/// The dodge roll skill.
		/// </summary>
		DODGE_ROLL,
		/// <summary>
		/// The get hit animation.
		/// </summary>
		GET_HIT,
		/// <summary>
		/// The dodge animation.
		/// </summary>
		DODGE,
		/// <summary>
		/// The block animation.
		/// </summary>
		BLOCK,
		/// <summary>
		/// The engage animation.
		/// </summary>
		ENGAGE,
		/// <summary>
		/// The taunt animation.
		/// </summary>
		TAUNT
	}
}
