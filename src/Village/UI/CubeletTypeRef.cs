/*
 * Entry in the cube vault's type grid. SetData stores a cubelet id, and UpdateData shows its
 * localized name, its sprite and a half-transparent background in the type's primary color.
 * CubeVaultViewModel reads the id back through GetId when the entry is centered.
 */
using UnityEngine;
using Common.EventManagement;
using Common.ObjectManager;
using Common.Item;
using Common.Util;
using Common.UI.Manager;

namespace Village.UI {
	public class CubeletTypeRef : MonoBehaviour {

		public UILabel tier;
		public UISprite icon;
		public UISprite bg;

		private CUBELET_IDs id;

		public void SetData(CUBELET_IDs id) {
			this.id = id;
			UpdateData ();
		}

		public void UpdateData() {
			tier.text = LocaUtil.GetText(CubeletsUtil.BuildCubeletKeyName (id));
			icon.spriteName = CubeletsUtil.GetCubeletSpritePath (id);
			bg.color = CubeletsUtil.GetPrimaryColor (id);
			bg.alpha = 0.5f;
		}

		public CUBELET_IDs GetId() {
			return id;
		}

	}
}
