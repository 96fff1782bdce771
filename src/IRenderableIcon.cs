/// <summary>
/// Requires implementers to supply a display name for an icon.
/// </summary>
public interface IRenderableIcon
{
	string GetDisplayName();
}
