namespace Common.UI.Elements
{
	/// <summary>
	/// The colours a skill card keeps for one of its sprites.
	/// </summary>
	public class SpriteColorState
	{
	}
}
