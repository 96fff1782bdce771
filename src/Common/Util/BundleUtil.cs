using Common.Material;
using Common.ObjectManager;
using Common.UI.Dialogs;
using UnityEngine;

namespace Common.Util
{
	/// <summary>
	/// Shows received loot: the bundle pickup dialog, or the generic pickup screen.
	/// </summary>
	public static class BundleUtil
	{
		/// <summary>
		/// The bundle pickup dialog with the loot; nothing of it is left over. With showTorches,
		/// its custom rewards (dungeon keys) are listed too.
		/// </summary>
		public static GameObject ShowBundlePickupForLoot(Loot loot, string header, string category, bool showTorches, BundlePickupData.RequestMesh primaryMesh, BundlePickupData.RequestMesh fallbackMesh)
		{
			BundlePickupData data = new BundlePickupData();
			data.Loot = loot;
			data.Inventory = new Loot();
			data.HeaderText = header;
			data.CategoryText = category;
			data.PrimaryMeshRequest = primaryMesh;
			data.FallbackMeshRequest = fallbackMesh;
			GameObject dialog = ObjectManagerHub.Instance.DialogManager.ShowDialog<BundlePickupDataRef, BundlePickupData>(DIALOG_TYPE.BUNDLE_PICKUP_DIALOG, data, null, string.Empty, false);
			BundleScrollView list = dialog != null ? dialog.GetComponentInChildren<BundleScrollView>(true) : null;
			if (list != null)
			{
				list.showTorches = showTorches;
			}
			return dialog;
		}

		/// <summary>
		/// The generic pickup screen: its texts, the reward's emblem (mirrored with flip) and the
		/// loot.
		/// </summary>
		public static GameObject ShowGenericPickup(string primaryText, string secondaryText, GameObject emblem, Loot loot, bool flip)
		{
			if (emblem != null && flip)
			{
				Vector3 scale = emblem.transform.localScale;
				emblem.transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
			}
			GenericPickupData data = new GenericPickupData();
			data.loot = loot;
			data.primaryText = primaryText;
			data.secondaryText = secondaryText;
			data.rewardObject = emblem;
			return ObjectManagerHub.Instance.DialogManager.ShowDialog<GenericPickupComponent, GenericPickupData>(DIALOG_TYPE.GENERIC_PICKUP_UI, data, null, string.Empty, false);
		}
	}
}
