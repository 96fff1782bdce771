using System;

namespace Tutorial
{
	/// <summary>
	/// A condition that must hold while actionKey is active; onFailString is logged when it fails.
	/// </summary>
	[Serializable]
	public class TutorialActionValidation
	{
		public ActionKey actionKey;
		public TutorialCondition condition;
		public string onFailString;
	}
}
