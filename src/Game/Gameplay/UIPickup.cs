using UnityEngine;
using Common.ObjectManager;
using Common.UI.Elements;

namespace Game.Gameplay
{
	/// <summary>
	/// The copy of a collected pickup that flies from where it was picked up to the HUD position
	/// it is counted at; there it makes the target glow, tells the copy it arrived
	/// (OnCollectedTriggered) and goes.
	/// </summary>
	public class UIPickup : MonoBehaviour
	{
		private const float FlightSecs = 0.5f;

		private Pickup pickup;
		private Transform target;
		private IGlowableUIElement glowTarget;
		private Vector3 start;
		private float startTime;

		/// <summary>
		/// Copies the pickup (with its item, CopyMaterialValues) and sends the copy to the HUD
		/// position; returns the copy's pickup.
		/// </summary>
		public static Pickup Create(GameObject source, UIPositions.Positions position, IGlowableUIElement glowTarget)
		{
			GameObject copy = (GameObject)Instantiate(source, source.transform.position, source.transform.rotation);
			Pickup pickup = copy.GetComponent<Pickup>();
			source.GetComponent<Pickup>().CopyMaterialValues(copy);

			UIPickup flight = copy.AddComponent<UIPickup>();
			flight.pickup = pickup;
			flight.target = ObjectManagerHub.Instance.DialogManager.GetPosition(position);
			flight.glowTarget = glowTarget;
			flight.start = copy.transform.position;
			flight.startTime = Time.time;
			return pickup;
		}

		void Update()
		{
			float t = Mathf.Clamp01((Time.time - startTime) / FlightSecs);
			if (target != null)
			{
				transform.position = Vector3.Lerp(start, target.position, t);
			}
			if (t >= 1f)
			{
				if (glowTarget != null)
				{
					glowTarget.IncreaseGlowTo(1f);
				}
				pickup.OnCollectedTriggered();
				Destroy(gameObject);
			}
		}
	}
}
