using Common.UI.Manager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// Lets HighscoreViewModel fetch its HighscoreData through GetComponent.
	/// </summary>
	public class HighscoreDataComponent : MonoBehaviour, IData<HighscoreData>
	{
		public HighscoreData data;

		public void SetData(HighscoreData data)
		{
			this.data = data;
		}

		public HighscoreData GetData()
		{
			return data;
		}
	}
}
