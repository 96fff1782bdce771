namespace Game.Core
{
	/// <summary>
	/// The layers the quality settings switch on the game camera, as culling mask bits.
	/// </summary>
	public enum UnityLayer
	{
		Hud = 1 << 9,
		Particles = 1 << 10
	}
}
