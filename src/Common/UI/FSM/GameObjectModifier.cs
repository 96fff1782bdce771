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

		public GameObjectModifier(GameObject target, bool active)
		{
			this.target = target;
			this.active = active;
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
			ApplyModifier();
		}
	}
}
