using Common.UI.Manager;
using Game.Skill;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// Holds the build the skill screen edits (the hero overview hands it over).
	/// </summary>
	public class BuildData : MonoBehaviour, IData<Build>
	{
		private Build build;

		public void SetData(Build data)
		{
			build = data;
		}

		public Build GetData()
		{
			return build;
		}
	}
}
