using UnityEngine;

/// <summary>
/// Moves a material's texture along by speed (texture widths per second), e.g. flowing ground.
/// </summary>
public class MaterialScroll : MonoBehaviour
{
	public Material material;

	public Vector2 speed;

	void Update()
	{
		if (material != null)
		{
			material.mainTextureOffset += speed * Time.deltaTime;
		}
	}
}
