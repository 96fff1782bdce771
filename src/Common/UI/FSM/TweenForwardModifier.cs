namespace Common.UI.FSM
{
	/// <summary>
	/// Plays a tween forward when its state begins, from its start when fromStart is set; with
	/// finishOnRemove, leaving the state puts the tween at its end.
	/// </summary>
	public class TweenForwardModifier : StateModifier
	{
		private readonly UITweener tween;

		private readonly bool fromStart;

		private readonly bool finishOnRemove;

		public TweenForwardModifier(UITweener tween, bool fromStart, bool finishOnRemove)
		{
			this.tween = tween;
			this.fromStart = fromStart;
			this.finishOnRemove = finishOnRemove;
		}

		public void ApplyModifier()
		{
			if (fromStart)
				tween.ResetToBeginning();
			tween.PlayForward();
		}

		public void RemoveModifier()
		{
			if (finishOnRemove)
			{
				tween.enabled = false;
				tween.tweenFactor = 1f;
				tween.Sample(1f, true);
			}
		}

		public void RefreshModifier()
		{
		}
	}
}
