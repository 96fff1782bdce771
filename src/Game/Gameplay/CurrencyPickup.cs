using UnityEngine;
using Common.Item;
using Common.ObjectManager;
using Common.Util;

namespace Game.Gameplay
{
	/// <summary>
	/// A pickup of an amount of one currency (set by the subclass in InitData). Its model is the
	/// first of modelRefs whose amount reaches the pickup's, the last one for more. Collected, the
	/// amount goes into the wallet; it does not fit while the wallet is capped for the currency.
	/// </summary>
	public abstract class CurrencyPickup : Pickup
	{
		[System.Serializable]
		public struct ModelRef
		{
			public int amount;
			public GameObject prefab;
		}

		public ModelRef[] modelRefs = new ModelRef[0];

		protected CURRENCY_IDs currency;

		/// <summary>The text key the currency's amount is shown with.</summary>
		protected string amountTextKey;

		protected int amount;

		protected override void Awake()
		{
			base.Awake();
			InitData();
		}

		protected abstract void InitData();

		protected void InitData(CURRENCY_IDs currency, string amountTextKey)
		{
			this.currency = currency;
			this.amountTextKey = amountTextKey;
		}

		public void SetAmount(int amount)
		{
			this.amount = amount;
			GameObjectUtil.DestroyChildren(itemMesh.gameObject);
			ModelRef selected = modelRefs[modelRefs.Length - 1];
			foreach (ModelRef mr in modelRefs)
			{
				if (amount <= mr.amount)
				{
					selected = mr;
					break;
				}
			}
			GameObject model = (GameObject)Instantiate(selected.prefab);
			model.transform.parent = itemMesh;
			model.transform.localPosition = Vector3.zero;
		}

		public override void CopyMaterialValues(GameObject go)
		{
			go.GetComponent<CurrencyPickup>().SetAmount(amount);
		}

		protected override bool FitsInventory()
		{
			return !ObjectManagerHub.Instance.InventoryManager.GetCurrencies().IsCapped(currency);
		}

		public override void OnCollectedTriggered()
		{
			AddCurrencyToInventory(currency, amount);
		}
	}
}
