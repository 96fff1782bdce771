using UnityEngine;
using Common.Item;
using Common.ObjectManager;
using Common.Util;

namespace Village.TimedChests
{
	/// <summary>
	/// A wallet amount on the reward screen that counts to the amount held once the rewards are
	/// collected (StartCount), over duration seconds.
	/// </summary>
	public class GenericRewardCountDown : MonoBehaviour
	{
		public CURRENCY_IDs currency;
		public UILabel label;
		public float duration = 1f;

		private int from;
		private int to;
		private float elapsed = -1f;

		private void Start()
		{
			to = ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(currency);
			label.text = TextUtil.FormatInteger(to);
		}

		public void StartCount()
		{
			from = to;
			to = ObjectManagerHub.Instance.InventoryManager.GetCurrencies().GetAmount(currency);
			elapsed = 0f;
		}

		private void Update()
		{
			if (elapsed < 0f)
				return;
			elapsed = Mathf.Min(elapsed + Time.unscaledDeltaTime, duration);
			label.text = TextUtil.FormatInteger(Mathf.RoundToInt(Mathf.Lerp(from, to, elapsed / duration)));
			if (elapsed >= duration)
				elapsed = -1f;
		}
	}
}
