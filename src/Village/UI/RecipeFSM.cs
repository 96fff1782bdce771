/*
 * Two-state machine over a RecipeReference. Entering Selected shows the recipe's name label, and
 * entering Unselected hides it.
 */
using UnityEngine;
using Common.Util;
using Common.UI.Dialogs;
using Common.Item;
using Common.FiniteStateMachine;
namespace Village.UI
{
	public class RecipeFSM : FiniteStateMachine<RecipeReference, RecipeState>
	{
		public RecipeFSM(RecipeReference recipeReference):base(recipeReference)
		{
		}
	}

	public class Base : FSMState<RecipeReference, RecipeState>
	{
		protected void SetNameVisible(bool visible)
		{
			// Toggles the GameObject of the recipeName widget on the key, which is the
			// RecipeReference this state works on.
			GameObjectUtil.SetActive(visible, new GameObject[] { ((UnityEngine.Component)key.recipeName).gameObject });
		}
	}

	public class Selected : Base
	{
		public override RecipeState StateId
		{
			get { return RecipeState.Selected; }
		}

		public override void OnEnter()
		{
			base.SetNameVisible(true);
		}
	}

	public class Unselected : Base
	{
		public override RecipeState StateId
		{
			get { return RecipeState.Unselected; }
		}

		public override void OnEnter()
		{
			base.SetNameVisible(false);
		}
	}

	public enum RecipeState
	{
		Selected = 0,
		Unselected = 1,
	}
}
