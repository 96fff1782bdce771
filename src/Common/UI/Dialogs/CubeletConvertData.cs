/*
 * Holds one CubeletItem set by SetData and handed back unchanged by GetData, meeting the IData
 * contract.
 */
using UnityEngine;
using Common.Item;
using Common.UI.Manager;

namespace Common.UI.Dialogs
{
	public class CubeletConvertData : MonoBehaviour, IData<CubeletItem>
	{
		private CubeletItem data;

		public void SetData(CubeletItem cubelet)
		{
			data = cubelet;
		}

		public CubeletItem GetData()
		{
			return data;
		}
	}
}
