namespace Common.UI.Elements
{
	/// <summary>
	/// Whether a quantity meter shows while a dialog is on top.
	/// </summary>
	public enum QuantityLayout
	{
		Hidden,
		Shown
	}

	/// <summary>
	/// Which quantity meters each dialog shows: gold and souls everywhere but the login and the
	/// loading screen; the imbuing, fates and equipment meters only in the dialog that spends them.
	/// </summary>
	public static class QuantitiesViewHelper
	{
		/// <summary>No dialog: the meters keep their layout.</summary>
		public static bool IsInvalid(DIALOG_TYPE dialog)
		{
			return dialog == DIALOG_TYPE.NONE;
		}

		public static QuantityLayout GetGoldLayout(DIALOG_TYPE dialog)
		{
			return ShowsCurrencies(dialog) ? QuantityLayout.Shown : QuantityLayout.Hidden;
		}

		public static QuantityLayout GetSoulsLayout(DIALOG_TYPE dialog)
		{
			return ShowsCurrencies(dialog) ? QuantityLayout.Shown : QuantityLayout.Hidden;
		}

		public static QuantityLayout GetImbuingLayout(DIALOG_TYPE dialog)
		{
			return dialog == DIALOG_TYPE.ALCHEMY_DIALOG ? QuantityLayout.Shown : QuantityLayout.Hidden;
		}

		public static QuantityLayout GetFatesLayout(DIALOG_TYPE dialog)
		{
			return dialog == DIALOG_TYPE.FAMILYTREE_DIALOG ? QuantityLayout.Shown : QuantityLayout.Hidden;
		}

		public static QuantityLayout GetEquipLayout(DIALOG_TYPE dialog)
		{
			return dialog == DIALOG_TYPE.EQUIPMENT_DIALOG ? QuantityLayout.Shown : QuantityLayout.Hidden;
		}

		private static bool ShowsCurrencies(DIALOG_TYPE dialog)
		{
			return dialog != DIALOG_TYPE.LOGIN && dialog != DIALOG_TYPE.PRELOADER;
		}
	}
}
