using System;
using Newtonsoft.Json.Linq;

namespace Tutorial
{
	public partial class TutorialValues
	{
		/// <summary>
		/// Starts every value from its saved copy in PlayerPrefs (0 when none is saved).
		/// </summary>
		private void setDefaultValues()
		{
			tutorialStates = new JObject();
			foreach (TutorialValue type in Enum.GetValues(typeof(TutorialValue)))
			{
				SetValue(type, getValueFromPlayerPrefs(type), false);
			}
		}
	}
}
