using System.Collections.Generic;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Translates the named UI places (the meters, the inventory and mail buttons) to the
	/// transforms registered for them, so effects can fly to them.
	/// </summary>
	public class UIPositions : MonoBehaviour
	{
		public enum Positions
		{
			GOLD,
			SKULLS,
			SOULS,
			ACHIEVEMENTS,
			INVENTORY,
			MAIL
		}

		private Dictionary<Positions, Transform> positions = new Dictionary<Positions, Transform>();

		/// <summary>
		/// A later registration of the same place replaces the earlier one.
		/// </summary>
		public void RegisterPosition(Positions pos, Transform trans)
		{
			positions[pos] = trans;
		}

		/// <summary>
		/// The registered transform, or this object's own when nothing is registered for the place.
		/// </summary>
		public Transform GetPosition(Positions pos)
		{
			Transform trans;
			if (positions.TryGetValue(pos, out trans) && trans != null)
				return trans;
			return transform;
		}
	}
}
