using System.Collections;
using System.Collections.Generic;
using Common.ObjectManager;
using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// Helpers for the NGUI widgets of the dialogs.
	/// </summary>
	public static class UIUtil
	{
		/// <summary>
		/// Sets the text of the first label on the object or below it (a button's caption).
		/// </summary>
		public static void SetText(GameObject go, string text)
		{
			UILabel label = go.GetComponentInChildren<UILabel>();
			if (label != null)
				label.text = text;
		}

		/// <summary>
		/// Sets the sprite of the first sprite on the object or below it (a button's icon).
		/// </summary>
		public static void SetIcon(GameObject go, string spriteName)
		{
			UISprite sprite = go.GetComponentInChildren<UISprite>();
			if (sprite != null)
				sprite.spriteName = spriteName;
		}

		/// <summary>
		/// Shows the sprite on the object's UISprite at the depth, in full colour when selected,
		/// dimmed otherwise (a tab).
		/// </summary>
		public static void UpdateSprite(GameObject go, string spriteName, int depth, bool selected)
		{
			UISprite sprite = go.GetComponentInChildren<UISprite>();
			if (sprite != null)
			{
				sprite.spriteName = spriteName;
				sprite.depth = depth;
				sprite.alpha = selected ? 1f : 0.5f;
			}
		}

		/// <summary>
		/// Scrolls the grid's scroll view back to its start.
		/// </summary>
		public static void SetScrollViewOffsetToTop(UIGrid grid)
		{
			UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(grid.gameObject);
			if (scrollView != null)
			{
				scrollView.ResetPosition();
			}
		}

		/// <summary>
		/// Puts the button into the state; Disabled also stops it from taking clicks.
		/// </summary>
		public static void SetButtonState(UIButton button, UIButtonColor.State state)
		{
			button.isEnabled = state != UIButtonColor.State.Disabled;
			button.SetState(state, true);
		}

		/// <summary>
		/// Shows the price on the button: its currency display (CurrencyRef), shown or not, takes the cost.
		/// </summary>
		public static void ShowCost(GameObject go, Common.Material.Currency cost)
		{
			CurrencyRef price = go.GetComponentInChildren<CurrencyRef>(true);
			if (price != null)
				price.SetData(cost);
		}

		public static void SetButtonState(List<UIButton> buttons, UIButtonColor.State state)
		{
			foreach (UIButton button in buttons)
				SetButtonState(button, state);
		}

		/// <summary>
		/// Sizes the sprite to the width between min and max at t (clamped to 0-1), keeping its
		/// aspect to the width it had.
		/// </summary>
		public static void LerpClamped(float t, float currentWidth, float min, float max, UIWidget sprite)
		{
			float width = Mathf.Lerp(min, max, Mathf.Clamp01(t));
			float height = currentWidth > 0f ? sprite.height * width / currentWidth : sprite.height;
			sprite.SetDimensions(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
		}

		/// <summary>
		/// Sizes the clipped sprite along a glow: start size at intensity 0, full at 0.5, stop at 1;
		/// it is opaque at the middle of the glow and fades out towards both ends.
		/// </summary>
		public static void FadeClippedSprite(float intensity, float start, float full, float stop, UIClippedSprite sprite)
		{
			ScaleClippedSprite(intensity, start, full, stop, sprite);
			sprite.alpha = 1f - Mathf.Abs(2f * Mathf.Clamp01(intensity) - 1f);
		}

		/// <summary>
		/// Sizes the clipped sprite along a glow: start size at intensity 0, full at 0.5, stop at 1.
		/// </summary>
		public static void ScaleClippedSprite(float intensity, float start, float full, float stop, UIClippedSprite sprite)
		{
			float t = Mathf.Clamp01(intensity);
			int size = Mathf.RoundToInt(t < 0.5f ? Mathf.Lerp(start, full, t * 2f) : Mathf.Lerp(full, stop, t * 2f - 1f));
			sprite.SetDimensions(size, size);
		}

		/// <summary>
		/// Whether the top dialog is one the player is busy with: anything but the in-game HUD and
		/// the connection dialog.
		/// </summary>
		public static bool IsShowingDialogButCommunicationSettings()
		{
			switch (ObjectManagerHub.Instance.DialogManager.GetTopDialogType())
			{
				case DIALOG_TYPE.NONE:
				case DIALOG_TYPE.GAME_UI:
				case DIALOG_TYPE.HERO_HUD:
				case DIALOG_TYPE.RETRY_CONNECTION:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Lays the grid out again at the end of the frame, once rows added this frame have started;
		/// with resetPosition the scroll view (if any) goes back to its start.
		/// </summary>
		public static void ScheduleRepositionWithCoroutine(UIGrid grid, UIScrollView scrollView, bool resetPosition)
		{
			grid.StartCoroutine(RepositionAtEndOfFrame(grid, scrollView, resetPosition));
		}

		/// <summary>
		/// Shows or hides the button; hidden, the table or grid that holds it lays its rows out
		/// again, so that no gap stays where it stood.
		/// </summary>
		public static void SetActiveAndRecalculateSizeOnDeactivation(Component button, bool active)
		{
			NGUITools.SetActive(button.gameObject, active);
			if (!active && button.transform.parent != null)
			{
				UITable table = button.transform.parent.GetComponent<UITable>();
				UIGrid grid = button.transform.parent.GetComponent<UIGrid>();
				if (table != null)
					table.Reposition();
				if (grid != null)
					grid.Reposition();
			}
		}

		/// <summary>
		/// Switched off, the button takes no taps while a tutorial step leads elsewhere; switched
		/// back, it takes them again.
		/// </summary>
		public static void SwitchInteractableButton(UIButton button, bool switchedOff)
		{
			button.isEnabled = !switchedOff;
		}

		private static IEnumerator RepositionAtEndOfFrame(UIGrid grid, UIScrollView scrollView, bool resetPosition)
		{
			yield return new WaitForEndOfFrame();
			grid.Reposition();
			if (scrollView != null && resetPosition)
				scrollView.ResetPosition();
		}
	}
}
