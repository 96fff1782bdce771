using UIManagement;
using UnityEngine;

namespace Common.UI.Elements
{
	/// <summary>
	/// The quantity meters on the unscaled UI root (gold, skulls, xp and the like). Its config
	/// follows the UI manager's dialogs and lays the meters out for the top dialog; skulls and xp
	/// follow gold's layout.
	/// </summary>
	public class QuantitiesView : MonoBehaviour
	{
		public QuantityMeter gold;
		public QuantityMeter imbuing;
		public QuantityMeter fates;
		public QuantityMeter souls;
		public QuantityMeter equip;
		public QuantityMeter skulls;
		public QuantityMeter xp;

		private QuantitiesConfig config;

		/// <summary>
		/// Gives the meters their quantities (a view can't hold one) and starts following the
		/// manager's dialogs.
		/// </summary>
		public void InitConfig(UIManager manager)
		{
			Bind(gold, QuantityFacade.Type.Gold);
			Bind(skulls, QuantityFacade.Type.Skulls);
			Bind(xp, QuantityFacade.Type.Xp);
			config = new QuantitiesConfig(this, manager);
		}

		/// <summary>
		/// Lays the meters out again for the top dialog.
		/// </summary>
		public void UpdateLayout()
		{
			if (config != null)
				config.RefreshDialogLayout();
		}

		/// <summary>
		/// Shows or hides each meter.
		/// </summary>
		public void SetLayout(QuantityLayout goldLayout, QuantityLayout imbuingLayout, QuantityLayout fatesLayout, QuantityLayout soulsLayout, QuantityLayout equipLayout)
		{
			Show(gold, goldLayout);
			Show(imbuing, imbuingLayout);
			Show(fates, fatesLayout);
			Show(souls, soulsLayout);
			Show(equip, equipLayout);
			Show(skulls, goldLayout);
			Show(xp, goldLayout);
			Common.EventManagement.Events.Instance.Dispatch(new Common.EventManagement.QuantitiesViewEvent(Common.EventManagement.QuantitiesViewEventType.NewElementsCreated, this));
		}

		/// <summary>
		/// The shown meter of the quantity, or null.
		/// </summary>
		public QuantityMeter GetMeter(QuantityFacade.Type type)
		{
			foreach (QuantityMeter meter in Meters)
			{
				if (meter != null && meter.gameObject.activeSelf && meter.quantity != null && meter.quantity.Kind == type)
					return meter;
			}
			return null;
		}

		/// <summary>
		/// Each meter with a quantity shows its amount again, as its quantity holds it now.
		/// </summary>
		public void RefreshValues()
		{
			foreach (QuantityMeter meter in Meters)
			{
				if (meter != null && meter.quantity != null)
					meter.RefreshValues();
			}
		}

		private QuantityMeter[] Meters
		{
			get { return new QuantityMeter[] { gold, imbuing, fates, souls, equip, skulls, xp }; }
		}

		/// <summary>
		/// Hides the whole view (a dialog that covers it); the meters keep their layout.
		/// </summary>
		public void Hide()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows the view again after Hide, with the meters as they were.
		/// </summary>
		public void Restore()
		{
			gameObject.SetActive(true);
		}

		private static void Bind(QuantityMeter meter, QuantityFacade.Type kind)
		{
			if (meter != null)
			{
				meter.quantity = new QuantityFacade(kind);
				meter.SetDefaultLookForQuantity();
			}
		}

		private static void Show(QuantityMeter meter, QuantityLayout layout)
		{
			if (meter != null)
				meter.gameObject.SetActive(layout == QuantityLayout.Shown);
		}

		/// <summary>
		/// Stops following the dialogs.
		/// </summary>
		public void Shutdown()
		{
			if (config != null)
				config.Release();
			config = null;
		}
	}
}
