using Common.ObjectManager;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// Registers its object as the named UI place with the UI manager.
	/// </summary>
	public class UIPosition : MonoBehaviour
	{
		public UIPositions.Positions position;

		private void Start()
		{
			ObjectManagerHub.Instance.DialogManager.RegisterPosition(position, transform);
		}
	}
}
