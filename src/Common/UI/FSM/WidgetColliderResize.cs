namespace Common.UI.FSM
{
	/// <summary>
	/// Fits a widget's collider to the widget when its state begins.
	/// </summary>
	public class WidgetColliderResize : StateModifier
	{
		private readonly UIWidget widget;

		public WidgetColliderResize(UIWidget widget)
		{
			this.widget = widget;
		}

		public void ApplyModifier()
		{
			widget.ResizeCollider();
		}

		public void RemoveModifier()
		{
		}

		public void RefreshModifier()
		{
			ApplyModifier();
		}
	}
}
