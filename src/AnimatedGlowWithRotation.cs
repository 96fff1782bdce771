/*
 * Spins the glow each frame, after the base update's camera facing, tint and tiling.
 */
using UnityEngine;

public class AnimatedGlowWithRotation : AnimatedGlow
{
  public Vector3 rotationPerSecond = new Vector3(0f, 360.0f, 0f);
  public bool rotationIsLocal;

  public override void Update()
  {
    base.Update();

    cachedTransform.Rotate(rotationPerSecond*Time.deltaTime, rotationIsLocal ? Space.Self : Space.World);
  }
}
