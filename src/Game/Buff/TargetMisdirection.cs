using Game.AI;
using Game.Core;

namespace Game.Buff
{
	/// <summary>
	/// A monster in smoke (SmokebombMissile) loses sight of its target: its AI drops the target
	/// and stands confused for values[0] seconds.
	/// </summary>
	public class TargetMisdirection : BaseBuff
	{
		public TargetMisdirection(params float[] values)
		{
			duration = values[0];
		}

		public override void OnApply(CharController owner)
		{
			BaseAI ai = owner.GetComponent<BaseAI>();
			if (ai != null)
			{
				ai.StopAttack();
				ai.Pause(true);
			}
		}

		public override void OnExit(CharController owner)
		{
			BaseAI ai = owner.GetComponent<BaseAI>();
			if (ai != null)
			{
				ai.Pause(false);
			}
		}
	}
}
