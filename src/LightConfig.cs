using UnityEngine;

/// <summary>
/// The spot light a village viewpoint is lit with while the camera looks at it (see
/// VillageCamera.ZoomTo).
/// </summary>
public class LightConfig : MonoBehaviour
{
	public float angle;
	public float intensity;
	public Color color;
	public float range;
}
