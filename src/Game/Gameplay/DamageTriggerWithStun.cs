using Game.Core;
using UnityEngine;

namespace Game.Gameplay
{
	/// <summary>
	/// A damage trigger whose hits also stun the character hit for stunTime seconds, shake the
	/// camera by screenShakeIntensity and show effectPrefab on it.
	/// </summary>
	public class DamageTriggerWithStun : DamageTrigger
	{
		public float stunTime;
		public float screenShakeIntensity;
		public GameObject effectPrefab;

		protected override void Hit(Hitable hitable)
		{
			base.Hit(hitable);
			CharController character = hitable.GetComponent<CharController>();
			if (character == null)
			{
				return;
			}
			character.GetBuffController().AddBuff("Stun", stunTime);
			if (effectPrefab != null)
			{
				Instantiate(effectPrefab, character.transform.position, character.transform.rotation);
			}
			CameraControl camera = PlayerExtension.GetCameraControl(this);
			if (camera != null && screenShakeIntensity > 0)
			{
				camera.CameraShake(stunTime, screenShakeIntensity);
			}
		}
	}
}
