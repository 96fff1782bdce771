namespace Common.Util
{
	/// <summary>
	/// An attribute line that AttributeUtil builds for a hero, an item or a skill.
	/// </summary>
	public class FormattedAttribute : FormattedAttributeBase
	{
	}
}
