namespace Common.UI.FSM
{
	/// <summary>
	/// Plays a tween backwards when its state begins; with finishOnRemove, leaving the state puts
	/// the tween at its start.
	/// </summary>
	public class TweenReverseModifier : StateModifier
	{
		private readonly UITweener tween;

		private readonly bool finishOnRemove;

		public TweenReverseModifier(UITweener tween, bool finishOnRemove)
		{
			this.tween = tween;
			this.finishOnRemove = finishOnRemove;
		}

		public void ApplyModifier()
		{
			tween.PlayReverse();
		}

		public void RemoveModifier()
		{
			if (finishOnRemove)
			{
				tween.enabled = false;
				tween.tweenFactor = 0f;
				tween.Sample(0f, true);
			}
		}

		public void RefreshModifier()
		{
		}
	}
}
