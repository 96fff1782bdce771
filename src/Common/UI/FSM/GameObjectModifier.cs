using System.Linq;
using UnityEngine;

namespace Common.UI.FSM
{
	/// <summary>
	/// Shows or hides one object while its state holds.
	/// </summary>
	public class GameObjectModifier : StateModifier
	{
		private readonly GameObject target;

		private readonly bool active;

		/// <summary>Changing to the state it holds already sets the object again.</summary>
		private readonly bool refresh;

		public GameObjectModifier(GameObject target, bool active, bool refresh = true)
		{
			this.target = target;
			this.active = active;
			this.refresh = refresh;
		}

		/// <summary>Shows the object while the state holds.</summary>
		public static GameObjectModifier Activate(GameObject target, bool refresh)
		{
			return new GameObjectModifier(target, true, refresh);
		}

		/// <summary>Hides the object while the state holds.</summary>
		public static GameObjectModifier Deactivate(GameObject target, bool refresh)
		{
			return new GameObjectModifier(target, false, refresh);
		}

		/// <summary>Shows each of the objects.</summary>
		public static GameObjectModifier[] Activate(params GameObject[] targets)
		{
			return targets.Select(target => Activate(target, false)).ToArray();
		}

		/// <summary>Shows the object (active) or hides it.</summary>
		public static GameObjectModifier Create(GameObject target, bool active = false)
		{
			return new GameObjectModifier(target, active);
		}

		/// <summary>Hides each of the objects.</summary>
		public static GameObjectModifier[] CreateFromArray(params GameObject[] targets)
		{
			GameObjectModifier[] modifiers = Helpers.GameObjectModifierArrayFactory.CreateArray(targets.Length);
			for (int i = 0; i < targets.Length; i++)
			{
				modifiers[i] = Create(targets[i]);
			}
			return modifiers;
		}

		public void ApplyModifier()
		{
			target.SetActive(active);
		}

		/// <summary>The object stays as it is; the next state sets what it needs.</summary>
		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
			if (refresh)
				ApplyModifier();
		}
	}
}
