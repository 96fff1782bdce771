using UnityEngine;
using Village.Familytree;

namespace Common.UI.Manager
{
	/// <summary>
	/// Hands the family tree dialog the family tree it shows.
	/// </summary>
	public class FamilyTreeData : MonoBehaviour, IData<FamilyTree>
	{
		public FamilyTree data;

		public void SetData(FamilyTree data)
		{
			this.data = data;
		}

		public FamilyTree GetData()
		{
			return data;
		}
	}
}
