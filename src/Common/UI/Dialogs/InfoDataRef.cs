using Common.UI.Manager;
using UnityEngine;

namespace Common.UI.Dialogs
{
	/// <summary>
	/// Holds the texts the info popup shows.
	/// </summary>
	public class InfoDataRef : MonoBehaviour, IData<InfoData>
	{
		private InfoData data;

		public void SetData(InfoData data)
		{
			this.data = data;
		}

		public InfoData GetData()
		{
			return data;
		}
	}
}
