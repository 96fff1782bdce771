namespace Common.UI.FSM
{
	/// <summary>
	/// Puts a tween at its start while its state holds (isFinished as UITweener.Sample takes it).
	/// </summary>
	public class TweenSetToStartModifier : StateModifier
	{
		private readonly UITweener tween;

		private readonly bool isFinished;

		public TweenSetToStartModifier(UITweener tween, bool isFinished)
		{
			this.tween = tween;
			this.isFinished = isFinished;
		}

		public void ApplyModifier()
		{
			tween.enabled = false;
			tween.tweenFactor = 0f;
			tween.Sample(0f, isFinished);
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
