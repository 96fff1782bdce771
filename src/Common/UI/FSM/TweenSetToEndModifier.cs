namespace Common.UI.FSM
{
	/// <summary>
	/// Puts a tween at its end while its state holds (isFinished as UITweener.Sample takes it).
	/// </summary>
	public class TweenSetToEndModifier : StateModifier
	{
		private readonly UITweener tween;

		private readonly bool isFinished;

		public TweenSetToEndModifier(UITweener tween, bool isFinished)
		{
			this.tween = tween;
			this.isFinished = isFinished;
		}

		public void ApplyModifier()
		{
			tween.enabled = false;
			tween.tweenFactor = 1f;
			tween.Sample(1f, isFinished);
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
