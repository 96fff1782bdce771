/*
 * Points at one recipe entry in a scroll view relative to the player's current selection, and
 * hides the pointer while the list is dragged. On a selection event it finds the recipe whose
 * blueprint id equals TutorialUtil.RequiredHeroLevel and records its child index. Later selections
 * compare against that index to decide where the pointer goes. After scrolling stops, Show
 * re-enables the pointer only when the selection is not the target.
 */
using Common.EventManagement;
using UnityEngine;
using Village.UI;

namespace Tutorial
{
    public class SelectedItemPointer : MonoBehaviour
    {
        public UIScrollView scrollView;
        public GameObject pointerParent;
        public HintPointer pointer;

        public Transform target;

		private int originTargetIndex;
		private bool originTrigger;

		void OnEnable()
		{
            Events.Instance.AddListener<SelectedUIEvent>(OnSelected);
			scrollView.onDragStarted += Hide;
			scrollView.onStoppedMoving += Show;
		}

        void OnDisable()
        {
            Events.Instance.RemoveListener<SelectedUIEvent>(OnSelected);
			scrollView.onDragStarted -= Hide;
			scrollView.onStoppedMoving -= Show;
        }

        void OnSelected(SelectedUIEvent e)
        {
            if(target == null)
            {
                // The lookup runs only while target is null; once found, the target is kept for
                // later events.
                RecipeReference[] recipeReferences = scrollView.GetComponentsInChildren<RecipeReference>();
                foreach (RecipeReference recipeReference in recipeReferences)
                {
                    Village.Crafting.Recipe recipe = recipeReference.GetRecipe();
                    Village.Crafting.RecipeBlueprint blueprint = recipe.GetBlueprint();

                    if (blueprint.id == TutorialUtil.RequiredHeroLevel)
                    {
                        this.target = recipeReference.transform;
                        this.originTargetIndex = GetChildIndex(target.parent, target);
                        break;
                    }
                }
            }


            if (this.target == null)
                return;

			GameObject selectedObject = e.SelectedGameObject;
			RecipeReference selectedRecipeReference = selectedObject.GetComponent<RecipeReference>();
			// Selections that are not recipe entries leave the pointer as it is.
			if (selectedRecipeReference == null)
				return;

			Transform selectedTransform = selectedObject.transform;
			int selectedIndex = GetChildIndex(selectedTransform.parent, selectedTransform);

			// Example: with the target at index 7, selecting index 2 gives diff 5, so the pointer
			// aims at this component's transform. Selecting index 5 gives diff 2, so it aims at
			// the target. Selecting index 7 sets originTrigger.
			int diff = originTargetIndex - selectedIndex;

			if(diff != 0)
			{
				int absDiff = Mathf.Abs(diff);
				if(absDiff >= 4)
				{
                    pointer.SetTarget(this.transform);
				}
				else
				{
                    pointer.SetTarget(target);
                }
				// A false originTrigger lets Show reveal the pointer once scrolling stops.
				this.originTrigger = false;
			}
			else
			{
				this.originTrigger = true;
			}
        }

		int GetChildIndex(Transform parent, Transform child)
		{
			// Children are compared by reference; -1 means the child is not under this parent.
			for (int i = 0; i < parent.childCount; ++i)
			{
				if (ReferenceEquals(parent.GetChild(i), child))
				{
					return i;
				}
			}
			return -1;
		}
		
		void Show()
		{
			// When the selected entry is the target itself, the pointer stays hidden after
			// scrolling.
			if(originTrigger == false)
			{
				pointerParent.SetActive(true);
			}
		}

		void Hide()
		{
			pointerParent.SetActive(false);
		}
	}
}
